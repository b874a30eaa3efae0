/*
 * Button that makes every LocalizedText found in Awake re-read its text when it is clicked,
 * right-clicked while hovered, or pressed with the "Mouse1" button through the cursor.
 */
using UnityEngine;

public class UI_Text_RefreshLocalization : MonoBehaviour{

    public bool controllerDisableThis = false;

	LocalizedText[] m_localizedTexts;
	
	
	// Use this for initialization
	private void Awake () {
		
		// FindObjectsOfType returns only active objects, so texts that become active later are not
		// in this list.
		m_localizedTexts = FindObjectsOfType<LocalizedText>();
	}
	
	private void OnMouseOver()
	{
        if (controllerDisableThis) return;

        if (MasterInput.GetMouseButtonDown(1))
		{
			foreach( LocalizedText txt in m_localizedTexts ) {
				txt.Refresh();
			}
		}
	}
	
	private void OnMouseDown()
	{
        if (controllerDisableThis) return;
		
		foreach( LocalizedText txt in m_localizedTexts ) {
			txt.Refresh();
		}
	}

	public void OnCursorOver()
	{
		if (MasterInput.GetButtonDown("Mouse1")) OnCursorDown();
	}

	private void OnCursorDown()
	{
		foreach( LocalizedText txt in m_localizedTexts ) {
			txt.Refresh();
		}
	}

}
