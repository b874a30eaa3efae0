/*
 * Shows the key bound to one action and rebinds it on click. A click switches to capture mode,
 * shown as "...". The next Update that has typed input binds that text through KeyInput, saves the
 * keymap and shows the new key.
 */
using UnityEngine;

// UI_Text_Controls
public class UI_Text_Controls : MonoBehaviour {

    /// <summary>
    /// Overwritten every Update from MasterInput.UseController, so a value set in the inspector
    /// lasts only until the first frame.
    /// </summary>
    public bool controllerDisableThis = false;
	private GameObject mouseCursor;
	private TextMesh m_textMesh;
	/// <summary>
	/// False while the control waits for a key.
	/// </summary>
	public bool m_binded = true;
	
	public string m_action = string.Empty;
	private string m_key = string.Empty;

	// Use this for initialization
	private void Start () {
		mouseCursor = GameObject.FindGameObjectWithTag("MouseCursor");
		m_textMesh = GetComponent<TextMesh>();
		m_key = KeyInput.Instance.GetKey( m_action );
		
		m_textMesh.text = m_key;		
	}
	
	private void OnMouseDown() {
        if (controllerDisableThis) return;
		if( m_binded ) {
			CaptureKey();
		}
	}

	private void OnCursorDown()
	{
		if( m_binded ) {
			CaptureKey();
		}
	}

	public void OnCursorOver()
	{
		if (MasterInput.GetButtonDown("Mouse1")) OnCursorDown();
	}



	// Update is called once per frame
	private void Update () {

        if (MasterInput.UseController)
        {
            controllerDisableThis = true;
        }
        else
        {
            controllerDisableThis = false;
        }

		// Input.inputString holds the characters typed this frame, and the whole string is passed
		// on, not just its first character.
		if( !m_binded && Input.inputString.Length > 0 ) {
			BindKey( Input.inputString );
		}
	}
	
	private void CaptureKey() {
		m_key = string.Empty;
		m_textMesh.text = "...";
		m_binded = false;
	}
	
	private void BindKey( string key ) {
		key = KeyInput.ResolveKey(key);
		// A key already in use only logs a warning; it is bound anyway.
		if( KeyInput.Instance.IsKeyUsed(key) ) {
			Debug.LogWarning("Key '" + key + "' already in use.");
		}
		
		m_key = key;
		m_textMesh.text = m_key;
		m_binded = true;
		
		KeyInput.Instance.SetKey( m_action, m_key);
		KeyInput.Instance.SaveKeymap();
	}
}
