/*
 * Hover and click feedback for a text button. On hover it plays a hover sound once per entry,
 * switches to the highlight colour, marks the cursor object as highlighting, and moves a shared
 * "INK" object behind the text, optionally resized to the box collider. Exit undoes these, and a
 * click plays a sound and sets MouseIsClick. The OnCursor methods repeat the mouse handlers for
 * the custom cursor without the controllerDisableThis check. Sounds are skipped in the "Language"
 * scene.
 */
using UnityEngine;

public class UI_Text_Highlight : MonoBehaviour {

    public bool controllerDisableThis = false;

	// Setup color
	public Color Highlight = new Vector4(1, 1, 1, 1);
	public Color Normal = new Vector4(0, 0, 0, 1);

	// Mouse flags
	public bool MouseIsOver = false;
	/// <summary>
	/// Only ever set to true in this class.
	/// </summary>
	public bool MouseIsClick = false;
	
	// Selection ink setup
	public bool drawInk = true;

	public bool scaleInk = false;
	public int scaleAmtX = 100;
	public int scaleAmtY = 100;
	/// <summary>
	/// Kept so the ink can be returned to its own size after scaleInk changes it.
	/// </summary>
	private Vector3 originalInkScale;
	
	public GameObject SelectionInk;
	
	public GameObject mycursor;

	private bool playedSnd = false;

	private void Awake() {

        mycursor = GameObject.FindWithTag("MouseCursor");
		// One ink object, found by name, serves every text with this script; the text hovered last
		// positions it.
		SelectionInk = GameObject.Find("INK");
		originalInkScale = SelectionInk.transform.localScale;
		renderer.material.color = Normal;	
	}

	private void OnMouseDown() {

        if (controllerDisableThis) return;

        if (Application.loadedLevelName != "Language")
        {
            Grid.SFX.PlaySFX("Cursor_Click", null, true, null, 1.0f);
        }

		MouseIsClick = true;
		renderer.material.color = Normal;
	}

	private void OnMouseOver() {

        if (controllerDisableThis) return;

        // OnMouseOver fires every frame while hovered, so the flag limits the hover sound to one
        // per entry until OnMouseExit clears it.
        if (!playedSnd)
        {
            playedSnd = true;
            if (Application.loadedLevelName != "Language")
            {
                Grid.SFX.PlaySFX("Cursor_Hover", null, true, null, 1.0f);
            }
        }

		if (MasterInput.GetMouseButtonDown(1))
		{
            if (Application.loadedLevelName != "Language")
            {
                Grid.SFX.PlaySFX("Cursor_Click", null, true, null, 1.0f);
            }
		}

		MouseIsOver = true;

       if(mycursor)
		mycursor.GetComponent<Mouse_Pointer>().highlighted = true;
		renderer.material.color = Highlight;

		//Draw/Position ink at this text
		if(drawInk)
		{
			SelectionInk.renderer.enabled = true;
			// Only x and y follow the text; the ink keeps its own z.
			SelectionInk.transform.position = new Vector3(transform.position.x, transform.position.y, SelectionInk.transform.position.z);
		}

		//Draw/Position ink on top of collider
		if(scaleInk)
		{
            // Scale is the collider size divided by scaleAmt: a 200 by 50 collider with both
            // amounts at 100 gives 2 by 0.5.
            SelectionInk.transform.localScale = new Vector3(GetComponent<BoxCollider>().size.x / scaleAmtX, GetComponent<BoxCollider>().size.y / scaleAmtY, SelectionInk.transform.localScale.z);
            // Adds the collider's centre offset to the ink position set above.
            SelectionInk.transform.position = new Vector3(SelectionInk.transform.position.x + GetComponent<BoxCollider>().center.x, SelectionInk.transform.position.y + GetComponent<BoxCollider>().center.y, SelectionInk.transform.position.z + GetComponent<BoxCollider>().center.z);
		}
	}
	
	private void OnMouseExit() {

        if (controllerDisableThis) return;

        playedSnd = false;
		renderer.material.color = Normal;

		SelectionInk.renderer.enabled = false;

        MouseIsOver = false;

        if (mycursor)
		mycursor.GetComponent<Mouse_Pointer>().highlighted = false;

		if(scaleInk) SelectionInk.transform.localScale = originalInkScale;
		
	}

	public void OnCursorOver()
	{
		if (!playedSnd)
		{
			playedSnd = true;
			if (Application.loadedLevelName != "Language")
			{
				Grid.SFX.PlaySFX("Cursor_Hover", null, true, null, 1.0f);
			}
		}
		
		if (MasterInput.GetMouseButtonDown(1))
		{
			if (Application.loadedLevelName != "Language")
			{
				Grid.SFX.PlaySFX("Cursor_Click", null, true, null, 1.0f);
			}
		}
		
		MouseIsOver = true;
		
		if(mycursor)
			mycursor.GetComponent<Mouse_Pointer>().highlighted = true;
		renderer.material.color = Highlight;
		
		//Draw/Position ink at this text
		if(drawInk)
		{
			SelectionInk.renderer.enabled = true;
			SelectionInk.transform.position = new Vector3(transform.position.x, transform.position.y, SelectionInk.transform.position.z);
		}
		
		//Draw/Position ink on top of collider
		if(scaleInk)
		{
			SelectionInk.transform.localScale = new Vector3(GetComponent<BoxCollider>().size.x / scaleAmtX, GetComponent<BoxCollider>().size.y / scaleAmtY, SelectionInk.transform.localScale.z);
			SelectionInk.transform.position = new Vector3(SelectionInk.transform.position.x + GetComponent<BoxCollider>().center.x, SelectionInk.transform.position.y + GetComponent<BoxCollider>().center.y, SelectionInk.transform.position.z + GetComponent<BoxCollider>().center.z);
		}
		// Lets the "Mouse1" button act as a click through the cursor path.
		if (MasterInput.GetButtonDown("Mouse1")) OnCursorDown();
	}

	private void OnCursorDown()
	{

		if (Application.loadedLevelName != "Language")
		{
			Grid.SFX.PlaySFX("Cursor_Click", null, true, null, 1.0f);
		}
		
		MouseIsClick = true;
		renderer.material.color = Normal;
	}

	public void OnCursorExit()
	{
		playedSnd = false;
		renderer.material.color = Normal;
		
		SelectionInk.renderer.enabled = false;
		
		MouseIsOver = false;
		
		if(mycursor)
			mycursor.GetComponent<Mouse_Pointer>().highlighted = false;
		
		if(scaleInk) SelectionInk.transform.localScale = originalInkScale;
		
	}

	private void Update() {

	}

	/// <summary>
	/// Resets the colour when enabled again, since OnDisable leaves it unchanged, and looks up the
	/// cursor again if it is missing.
	/// </summary>
	private void OnEnable()
	{
		renderer.material.color = Normal;
		if( mycursor == null ) mycursor = GameObject.FindWithTag( "MouseCursor" );
	}
	
	private void OnDisable()
	{
		// The ink is shared, so it is hidden and set back to its own size when this text is
		// disabled.
		if( SelectionInk != null ) {
			SelectionInk.transform.localScale = originalInkScale;
			SelectionInk.renderer.enabled = false;
		}
	}
}
