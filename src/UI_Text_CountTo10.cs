/*
 * Volume control shown as a number from 0 to 10. A left click steps it up, and the right mouse
 * button while hovering steps it down, both wrapping around. Every change writes counter times 0.1
 * into the volume chosen by m_soundType.
 */
using UnityEngine;

public class UI_Text_CountTo10 : MonoBehaviour {

	public enum SOUND_TYPE {
		MUSIC,
		SFX,
		AMBIENT
	}
	
	public bool controllerDisableThis = false;
    public SOUND_TYPE m_soundType;
	
	/// <summary>
	/// Start replaces this with a value read from the current volume.
	/// </summary>
	public int counter = 10;
	

	// Use this for initialization
	private void Start () {
		
		InitText();
	}
	
	
	private void OnMouseOver()
    {
        if (controllerDisableThis) return;

        if (MasterInput.GetMouseButtonDown(1))
		{
			// Stepping down wraps 0 to 10; stepping up, below, wraps 10 to 0.
			if(counter == 0)
				counter = 10;
			else
				counter--;
			
			SetVolumeVariable();
		}
	}
	
	private void OnMouseDown()
	{
        if (controllerDisableThis) return;

		if(counter == 10)
			counter = 0;
		else
			counter++;
		
		SetVolumeVariable();
	}

	public void OnCursorOver()
	{
		if (MasterInput.GetButtonDown("Mouse1")) OnCursorDown();
	}

	public void OnCursorExit()
	{
	}

	private void OnCursorDown()
	{
		if(counter == 10)
			counter = 0;
		else
			counter++;
		
		SetVolumeVariable();

	}
	
	// Update is called once per frame
	private void Update () {
		
		// The text is rebuilt every frame from counter.
		GetComponent<TextMesh>().text = counter + string.Empty;
	}
	
	private void InitText() {
		
		switch( m_soundType ) {
		case SOUND_TYPE.MUSIC:
			// Floor rounds down, so a volume of 0.75 shows as 7.
			counter = (int)Mathf.Floor( Grid.MusicVolume * 10);
			break;
			
		case SOUND_TYPE.SFX:
			counter = (int)Mathf.Floor( Grid.SFXVolume * 10);
			break;
			
		case SOUND_TYPE.AMBIENT:
			counter = (int)Mathf.Floor( Grid.AmbientVolume * 10);	
			break;
		}
	}

	private void SetVolumeVariable() {
	

		switch( m_soundType ) {
		case SOUND_TYPE.MUSIC:
			// Counter 7 gives 0.7. Music and ambient also raise a change flag; SFX sets only the
			// volume.
			Grid.MusicVolume = counter * 0.1f;
			Grid.m_musicChange = true;
			
			break;
			
		case SOUND_TYPE.SFX:
			Grid.SFXVolume = counter * 0.1f;
			
			break;
		 
		case SOUND_TYPE.AMBIENT:
			Grid.AmbientVolume = counter * 0.1f;
			Grid.m_ambientChange = true;
			
			break;
		}
	}
}
