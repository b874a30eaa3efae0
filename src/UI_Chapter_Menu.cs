/*
 * Drives a world-select panel in a menu: ten panel objects (nine worlds and a credits panel) are
 * found by name, and each frame the one matching selectedChapter fades in while every other one
 * fades out. Start resolves the scene objects, adds a LevelData component, may restore a saved
 * selection, zeroes every panel's alpha and styles each world as playable or locked from the
 * C1..C9 flags that UnlockWorlds fills. Update then steps the fades, moves the selection when the
 * Next or Previous arrow reports a click, tracks hover and click on this object, and once clicked
 * fades the screen out and passes the choice to LevelData. The Unity mouse callbacks and the
 * public cursor methods only set the MouseIsOver and MouseIsClick flags, and Update reads those
 * flags.
 */
using UnityEngine;

/// <summary>
/// Needs a renderer and a collider on its own GameObject. Start treats the renderer's alpha as a
/// hover highlight, and Update switches the collider on or off to allow or block a click on the
/// selected world.
/// </summary>
public class UI_Chapter_Menu : MonoBehaviour {
	
	/// <summary>
	/// When true, OnMouseOver, OnMouseExit and OnMouseDown return at once. The public OnCursorOver
	/// and OnCursorExit path does not check this flag, so a controller-driven pointer can still
	/// hover and click while it is set.
	/// </summary>
	public bool controllerDisableThis;
	// Variables
	public GameObject mycursor;
	/// <summary>
	/// Set by the hover callbacks and read by the hover-fade block near the end of Update.
	/// </summary>
	public bool MouseIsOver;
	/// <summary>
	/// Latched true by OnMouseDown or OnCursorDown and not cleared anywhere in this class. Once it
	/// is set, Update runs the fade-and-load sequence on every later frame and stops the hover
	/// fade-down branch.
	/// </summary>
	public bool MouseIsClick;
    /// <summary>
    /// Child transform named OVERLAY. Its alpha rises toward 0.5 while hovered and falls toward 0
    /// otherwise.
    /// </summary>
    private Transform Overlay;
	
	//Chapter ID and stuff
	public Color fadeTo = new Color(0.0f, 0.0f, 0.0f, 1.0f);
	/// <summary>
	/// Copied into Grid.m_fadeDuration at the moment a chapter is opened.
	/// </summary>
	public float fadeOutDuration = 1.0f;
    /// <summary>
    /// Not assigned in the Inspector. Start creates it with AddComponent and then uses it to read
    /// the saved chapter state and to write the chosen world.
    /// </summary>
    private LevelData Level_Data;
	/// <summary>
	/// Panel slot currently shown. Slot 0 is Credits, then 1 Midgard, 2 Jotun, 3 Nif, 4 Hel, 5
	/// Muspel, 6 Vana, 7 Alf, 8 Svartalf, 9 Asgard. Slots 3 and 4 differ from LevelData's world
	/// ids, which ChapterSelected and the Save_World calls convert in both directions.
	/// </summary>
	public int selectedChapter = 1;
	/// <summary>
	/// Alpha change per second for the panel fades. At 1.0 and 60 fps each frame adds or removes
	/// about 0.0167, so an unlocked panel takes about 0.8 s to go from 0 to its 0.8 target.
	/// </summary>
	public float ChapterFadeSpeed = 1.0f;
    /// <summary>
    /// Found by the exact name "MAIN CAMERA". It is used only when Start restores a saved selection
    /// and must then carry a UI_Main_Menu component.
    /// </summary>
    private GameObject MainCamera;
	
	//Holders
	private GameObject Midgard;
	private GameObject Jotun;
	private GameObject Muspel;
	private GameObject Hel;
	private GameObject Nif;
	private GameObject Vana;
	private GameObject Alf;
	private GameObject Svartalf;
	private GameObject Asgard;
	private GameObject Credits;
	
	//Texts
	private Transform MidgardTITLE;
	private Transform JotunTITLE;
	private Transform MuspelTITLE;
	private Transform HelTITLE;
	private Transform NifTITLE;
	private Transform VanaTITLE;
	private Transform AlfTITLE;
	private Transform SvartalfTITLE;
	private Transform AsgardTITLE;
	private Transform CreditsTITLE;
	
	//Arrow
	public GameObject Next;
	public GameObject Previous;
	
	//Locked World related
	public bool C1_Unlocked;
	public Texture MidgardPlayable;
	public bool C2_Unlocked;
	public Texture MuspelPlayable;
	public bool C3_Unlocked;
	public Texture JotunPlayable;
	public bool C4_Unlocked;
	public Texture HelPlayable;
	public bool C5_Unlocked;
	public Texture NifPlayable;
	public bool C6_Unlocked;
	public Texture VanaPlayable;
	public bool C7_Unlocked;
	public Texture AlfPlayable;
	public bool C8_Unlocked;
	public Texture SvartalfPlayable;
	public bool C9_Unlocked;
	public Texture AsgardPlayable;
	/// <summary>
	/// Inclusive upper bound of the UnlockWorlds loop. The loop runs v from 0 to 9, and v = 0
	/// matches no case.
	/// </summary>
	private int NumberOfWorlds = 9;

	// Startup, Do it
	void Start () {
		// Starts this object's own highlight fully transparent. The hover block in Update brings
		// it up to 1.
		renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 0);
		mycursor = GameObject.FindWithTag("MouseCursor");
		Overlay = transform.Find("OVERLAY");
		// GameObject.Find returns only active objects. If any of these holders is inactive or
		// renamed, the TITLE lookups below throw.
		Midgard = GameObject.Find("Midgard");
		Jotun = GameObject.Find("Jotun");
		Muspel = GameObject.Find("Muspel");
		Hel = GameObject.Find("Hel");
		Nif = GameObject.Find("Nif");
		Vana = GameObject.Find("Vana");
		Alf = GameObject.Find("Alf");
		Svartalf = GameObject.Find("Svartalf");
		Asgard = GameObject.Find("Asgard");
		Credits = GameObject.Find("CreditsFromMenu");
        MainCamera = GameObject.Find("MAIN CAMERA");
		
		// Every holder must have a direct child named TITLE. Update uses these transforms each
		// frame without null checks.
		MidgardTITLE = Midgard.transform.Find("TITLE");
		JotunTITLE = Jotun.transform.Find("TITLE");
		MuspelTITLE = Muspel.transform.Find("TITLE");
		HelTITLE = Hel.transform.Find("TITLE");
		NifTITLE = Nif.transform.Find("TITLE");
		VanaTITLE = Vana.transform.Find("TITLE");
		AlfTITLE = Alf.transform.Find("TITLE");
		SvartalfTITLE = Svartalf.transform.Find("TITLE");
		AsgardTITLE = Asgard.transform.Find("TITLE");
		CreditsTITLE = Credits.transform.Find("TITLE");

        // A new LevelData component is added to this object on each Start, not fetched from the
        // scene.
        Level_Data = gameObject.AddComponent<LevelData>();

        int ChapterWorld = Level_Data.Get_ChapterWorld();
        int SavedWorld = Level_Data.Get_Saved_World();

        // A non-zero chapter world from LevelData makes the menu open on this panel. The camera
        // jumps to (105, -60) and keeps its z, UI_Main_Menu's wheelDestination becomes -270, and
        // the saved world becomes the selected slot before progression is updated.
        if ( ChapterWorld != 0) {
            // IF apply it, slide the camera to the right position..
            MainCamera.transform.position = new Vector3(105, -60, MainCamera.transform.position.z);
            MainCamera.GetComponent<UI_Main_Menu>().wheelDestination = -270;
            //and also select the temporarily saved world!
            ChapterSelected(SavedWorld);
            Level_Data.UpdateProgression();
        }

		// All panels and the overlay start at alpha 0, so the first Update frames fade the
		// selected panel in from nothing, including a selection restored just above.
		Overlay.renderer.material.color = new Color(Overlay.renderer.material.color.r, Overlay.renderer.material.color.g, Overlay.renderer.material.color.b, 0);
		Midgard.renderer.material.color = new Color(Midgard.renderer.material.color.r, Midgard.renderer.material.color.g, Midgard.renderer.material.color.b, 0);
		Jotun.renderer.material.color = new Color(Jotun.renderer.material.color.r, Jotun.renderer.material.color.g, Jotun.renderer.material.color.b, 0);
		Muspel.renderer.material.color = new Color(Muspel.renderer.material.color.r, Muspel.renderer.material.color.g, Muspel.renderer.material.color.b, 0);
		Hel.renderer.material.color = new Color(Hel.renderer.material.color.r, Hel.renderer.material.color.g, Hel.renderer.material.color.b, 0);
		Nif.renderer.material.color = new Color(Nif.renderer.material.color.r, Nif.renderer.material.color.g, Nif.renderer.material.color.b, 0);
		Vana.renderer.material.color = new Color(Vana.renderer.material.color.r, Vana.renderer.material.color.g, Vana.renderer.material.color.b, 0);
		Alf.renderer.material.color = new Color(Alf.renderer.material.color.r, Alf.renderer.material.color.g, Alf.renderer.material.color.b, 0);
		Svartalf.renderer.material.color = new Color(Svartalf.renderer.material.color.r, Svartalf.renderer.material.color.g, Svartalf.renderer.material.color.b, 0);
		Asgard.renderer.material.color = new Color(Asgard.renderer.material.color.r, Asgard.renderer.material.color.g, Asgard.renderer.material.color.b, 0);
		Credits.renderer.material.color = new Color(Credits.renderer.material.color.r, Credits.renderer.material.color.g, Credits.renderer.material.color.b, 0);
		
		//Check for locked World..
		UnlockWorlds();
		
		//APPLY LOCKED WORLDS
		if (C1_Unlocked)
		{
			// A playable world swaps the shader's _baseText texture for its Playable texture and
			// points its title's LocalizedText at the world's token. The same flag later sets the
			// fade target to 0.8 instead of 0.5.
			Midgard.renderer.material.SetTexture("_baseText", MidgardPlayable);
			MidgardTITLE.GetComponent<LocalizedText>().UpdateToken("world_Midgard");
		}
		else
		{
			// A locked world keeps its original texture and gets _Saturation 0.5 and _Bright 1.0
			// in the shader. In Update it fades only to alpha 0.5.
			Midgard.renderer.material.SetFloat("_Saturation", 0.5f);
			Midgard.renderer.material.SetFloat("_Bright", 1.0f);
		}
		if (C2_Unlocked)
		{
			Muspel.renderer.material.SetTexture("_baseText", MuspelPlayable);
			MuspelTITLE.GetComponent<LocalizedText>().UpdateToken("world_Muspel");
		}
		else
		{
			Muspel.renderer.material.SetFloat("_Saturation", 0.5f);
			Muspel.renderer.material.SetFloat("_Bright", 1.0f);
		}
		if (C3_Unlocked)
		{
			Jotun.renderer.material.SetTexture("_baseText", JotunPlayable);
			JotunTITLE.GetComponent<LocalizedText>().UpdateToken("world_Jotun");
		}
		else
		{
			Jotun.renderer.material.SetFloat("_Saturation", 0.5f);
			Jotun.renderer.material.SetFloat("_Bright", 1.0f);
		}
		if (C4_Unlocked)
		{
			Hel.renderer.material.SetTexture("_baseText", HelPlayable);
			HelTITLE.GetComponent<LocalizedText>().UpdateToken("world_Hel");
		}
		else
		{
			Hel.renderer.material.SetFloat("_Saturation", 0.5f);
			Hel.renderer.material.SetFloat("_Bright", 1.0f);
		}
		if (C5_Unlocked)
		{
			Nif.renderer.material.SetTexture("_baseText", NifPlayable);
			NifTITLE.GetComponent<LocalizedText>().UpdateToken("world_Nif");
		}
		else
		{
			Nif.renderer.material.SetFloat("_Saturation", 0.5f);
			Nif.renderer.material.SetFloat("_Bright", 1.0f);
		}
		if (C6_Unlocked)
		{
			Vana.renderer.material.SetTexture("_baseText", VanaPlayable);
			VanaTITLE.GetComponent<LocalizedText>().UpdateToken("world_Vana");
		}
		else
		{
			Vana.renderer.material.SetFloat("_Saturation", 0.5f);
			Vana.renderer.material.SetFloat("_Bright", 1.0f);
		}
		if (C7_Unlocked)
		{
			Alf.renderer.material.SetTexture("_baseText", AlfPlayable);
			AlfTITLE.GetComponent<LocalizedText>().UpdateToken("world_Alf");
		}
		else
		{
			Alf.renderer.material.SetFloat("_Saturation", 0.5f);
			Alf.renderer.material.SetFloat("_Bright", 1.0f);
		}
		if (C8_Unlocked)
		{
			Svartalf.renderer.material.SetTexture("_baseText", SvartalfPlayable);
			SvartalfTITLE.GetComponent<LocalizedText>().UpdateToken("world_Svartalf");
		}
		else
		{
			Svartalf.renderer.material.SetFloat("_Saturation", 0.5f);
			Svartalf.renderer.material.SetFloat("_Bright", 1.0f);
		}
		if (C9_Unlocked)
		{
			Asgard.renderer.material.SetTexture("_baseText", AsgardPlayable);
			AsgardTITLE.GetComponent<LocalizedText>().UpdateToken("world_Asgard");
		}
		else
		{
			Asgard.renderer.material.SetFloat("_Saturation", 0.5f);
			Asgard.renderer.material.SetFloat("_Bright", 1.0f);
		}
	}
	
	// Mouse Things
	void OnMouseOver() {
        // Lets a controller-driven mode stop the real mouse from changing hover or click state.
        if (controllerDisableThis == true)
            return;

		// Tells the shared pointer object to show its highlighted state while it is over this
		// panel.
		if (mycursor)
		{
	 		mycursor.GetComponent<Mouse_Pointer>().highlighted = true;
		}
		MouseIsOver = true;
	}
	
	/// <summary>
	/// Clears hover so the overlay and highlight fade back down, unless a click has already
	/// latched.
	/// </summary>
	void OnMouseExit() {
        if (controllerDisableThis == true)
            return;

		MouseIsOver = false;
		
		if (mycursor)
		{
			mycursor.GetComponent<Mouse_Pointer>().highlighted = false;
		}
	}
	
	/// <summary>
	/// Only latches the click. Update carries out the fade, save and level load on later frames.
	/// </summary>
	void OnMouseDown() {
        if (controllerDisableThis == true)
            return;

		MouseIsClick = true;
	}
	
	// Shared Mouse Things
	public void OnCursorOver() {
		if (mycursor)
		{
	 		mycursor.GetComponent<Mouse_Pointer>().highlighted = true;
		}
		MouseIsOver = true;
		if (MasterInput.GetButtonDown("Mouse1")) OnCursorDown();
	}
	
	/// <summary>
	/// Public counterpart of OnMouseExit. Unlike it, there is no controllerDisableThis guard.
	/// </summary>
	public void OnCursorExit() {
		MouseIsOver = false;
		
		if (mycursor)
		{
			mycursor.GetComponent<Mouse_Pointer>().highlighted = false;
		}
	}
	
	/// <summary>
	/// Private, so it is reached only through OnCursorOver.
	/// </summary>
	void OnCursorDown() {
		MouseIsClick = true;
	}
	
	
	// LETS CHECK FOR LOCK and save files!
	void UnlockWorlds () {

		// Save data is read only when the build mode is not REVIEW_DEBUG. A flag is set only when
		// its world's saved value equals 3, and a missing key reads as 0 and leaves the flag
		// unchanged.
		if (AppVersion.BUILD_MODE != AppVersion.DEBUG_MODE.REVIEW_DEBUG) {
			//FIRST OF ALL CHECK FOR TEMP UNLOCKED FILES..

			for(int v = 0; v <= NumberOfWorlds; ++v) {
				switch (v) {
					
				case 1: if (SaveGame.GetInt("Midgard", 0) == 3) {
						C1_Unlocked = true;
					}
					break;
				// The key "Jotun" sets C3 and the key "Muspel" sets C2, matching the pairing Start
				// and Update use for those two panels.
				case 2: if (SaveGame.GetInt("Jotun", 0) == 3) {
						C3_Unlocked = true;
					}
					break;
				case 3: if (SaveGame.GetInt("Muspel", 0) == 3) {
						C2_Unlocked = true;
					}
					break;
				case 4: if (SaveGame.GetInt("Hel", 0) == 3) {
						C4_Unlocked = true;
					}
					break;
				case 5: if (SaveGame.GetInt("Nif", 0) == 3) {
						C5_Unlocked = true;
					}
					break;
				case 6: if (SaveGame.GetInt("Vana", 0) == 3) {
						C6_Unlocked = true;
					}
					break;
				case 7: if (SaveGame.GetInt("Alf", 0) == 3) {
						C7_Unlocked = true;
					}
					break;
				case 8: if (SaveGame.GetInt("Svartalf", 0) == 3) {
						C8_Unlocked = true;
					}
					break;
				case 9: if (SaveGame.GetInt("Asgard", 0) == 3) {
						C9_Unlocked = true;
					}
					break;
				}
			}
		}
		// Whatever the build mode or save values, all nine flags end up true here. With them,
		// Start styles every world as playable and the lock checks in Update find nothing locked.
		C1_Unlocked = true;
		C2_Unlocked = true;
		C3_Unlocked = true;
		C4_Unlocked = true;
		C5_Unlocked = true;
		C6_Unlocked = true;
		C7_Unlocked = true;
		C8_Unlocked = true;
		C9_Unlocked = true;
	}

    /// <summary>
    /// Maps a LevelData world id to a panel slot. Ids 3 and 4 swap, giving slot 4 (Hel) and slot 3
    /// (Nif), and every other id in 1..9 maps to itself. The switch has no default, so 0 or an
    /// unknown id keeps the current selection. The Save_World calls in Update apply the inverse
    /// mapping.
    /// </summary>
    private void ChapterSelected(int World) {
        switch (World )
        {
            case 1:                                 //Midgard
                selectedChapter = 1;
                break;
            case 2:                                //Jotun
                selectedChapter = 2;
                break;
            // World id 3 is Hel, whose panel sits in slot 4.
            case 3:                                //Hel
                selectedChapter = 4;
                break;
            case 4:                                 //Nif
                selectedChapter = 3;
                break;
            case 5:                                 //Muspel
                selectedChapter = 5;
                break;
            case 6:                                 //Vana
                selectedChapter = 6;
                break;
            case 7:                                 //Alf
                selectedChapter = 7;
                break;
            case 8:                                 //Svartalf
                selectedChapter = 8;
                break;
            case 9:                                 //Asgard
                selectedChapter = 9;
                break;
        }
    }

	//Update how the World should Look like (Fade and shit)
	void Update () {
		// Each title copies its holder's alpha before this frame's fades run, so titles trail
		// their panels by one frame of fade.
		MidgardTITLE.renderer.material.color = new Color(MidgardTITLE.renderer.material.color.r, MidgardTITLE.renderer.material.color.g, MidgardTITLE.renderer.material.color.b, Midgard.renderer.material.color.a);
		JotunTITLE.renderer.material.color = new Color(JotunTITLE.renderer.material.color.r, JotunTITLE.renderer.material.color.g, JotunTITLE.renderer.material.color.b, Jotun.renderer.material.color.a);
		MuspelTITLE.renderer.material.color = new Color(MuspelTITLE.renderer.material.color.r, MuspelTITLE.renderer.material.color.g, MuspelTITLE.renderer.material.color.b, Muspel.renderer.material.color.a);
		HelTITLE.renderer.material.color = new Color(HelTITLE.renderer.material.color.r, HelTITLE.renderer.material.color.g, HelTITLE.renderer.material.color.b, Hel.renderer.material.color.a);
		NifTITLE.renderer.material.color = new Color(NifTITLE.renderer.material.color.r, NifTITLE.renderer.material.color.g, NifTITLE.renderer.material.color.b, Nif.renderer.material.color.a);
		VanaTITLE.renderer.material.color = new Color(VanaTITLE.renderer.material.color.r, VanaTITLE.renderer.material.color.g, VanaTITLE.renderer.material.color.b, Vana.renderer.material.color.a);
		AlfTITLE.renderer.material.color = new Color(AlfTITLE.renderer.material.color.r, AlfTITLE.renderer.material.color.g, AlfTITLE.renderer.material.color.b, Alf.renderer.material.color.a);
		SvartalfTITLE.renderer.material.color = new Color(SvartalfTITLE.renderer.material.color.r, SvartalfTITLE.renderer.material.color.g, SvartalfTITLE.renderer.material.color.b, Svartalf.renderer.material.color.a);
		AsgardTITLE.renderer.material.color = new Color(AsgardTITLE.renderer.material.color.r, AsgardTITLE.renderer.material.color.g, AsgardTITLE.renderer.material.color.b, Asgard.renderer.material.color.a);
		CreditsTITLE.renderer.material.color = new Color(CreditsTITLE.renderer.material.color.r, CreditsTITLE.renderer.material.color.g, CreditsTITLE.renderer.material.color.b, Credits.renderer.material.color.a);
		
		// Credits panel branch. It fades to 0.75 and has no locked variant, and every world panel
		// fades out meanwhile.
		if (selectedChapter == 0){ // Credits
			//Credits Visible
			if (Credits.renderer.material.color.a < 0.75f) {
				// Alpha grows by ChapterFadeSpeed times the frame time until it reaches 0.75. The
				// last step can push it slightly past 0.75, for example 0.74 + 0.0167 gives
				// 0.7567.
				Credits.renderer.material.color = new Color(Credits.renderer.material.color.r, Credits.renderer.material.color.g, Credits.renderer.material.color.b, Credits.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
			}
			else {
				// The arrows are enabled again only on frames when the selected panel has reached
				// its target. This ends the lockout started by an arrow click.
				Next.collider.enabled = true;
				Previous.collider.enabled = true;
			}
			//WOrlds NA 
			if (Midgard.renderer.material.color.a > 0) {
				Midgard.renderer.material.color = new Color(Midgard.renderer.material.color.r, Midgard.renderer.material.color.g, Midgard.renderer.material.color.b, Midgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Muspel.renderer.material.color.a > 0) {
				Muspel.renderer.material.color = new Color(Muspel.renderer.material.color.r, Muspel.renderer.material.color.g, Muspel.renderer.material.color.b, Muspel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Jotun.renderer.material.color.a > 0) {
				Jotun.renderer.material.color = new Color(Jotun.renderer.material.color.r, Jotun.renderer.material.color.g, Jotun.renderer.material.color.b, Jotun.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Hel.renderer.material.color.a > 0) {
				Hel.renderer.material.color = new Color(Hel.renderer.material.color.r, Hel.renderer.material.color.g, Hel.renderer.material.color.b, Hel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Nif.renderer.material.color.a > 0) {
				Nif.renderer.material.color = new Color(Nif.renderer.material.color.r, Nif.renderer.material.color.g, Nif.renderer.material.color.b, Nif.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Vana.renderer.material.color.a > 0) {
				Vana.renderer.material.color = new Color(Vana.renderer.material.color.r, Vana.renderer.material.color.g, Vana.renderer.material.color.b, Vana.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Alf.renderer.material.color.a > 0) {
				Alf.renderer.material.color = new Color(Alf.renderer.material.color.r, Alf.renderer.material.color.g, Alf.renderer.material.color.b, Alf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Svartalf.renderer.material.color.a > 0) {
				Svartalf.renderer.material.color = new Color(Svartalf.renderer.material.color.r, Svartalf.renderer.material.color.g, Svartalf.renderer.material.color.b, Svartalf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Asgard.renderer.material.color.a > 0) {
				Asgard.renderer.material.color = new Color(Asgard.renderer.material.color.r, Asgard.renderer.material.color.g, Asgard.renderer.material.color.b, Asgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
		}
		// Midgard branch. The target alpha is 0.8 if C1 is set, otherwise 0.5, and the arrows
		// unlock at whichever target applies.
		if (selectedChapter == 1){ // Midgard
			//Midgard Visible
			if (C1_Unlocked)
			{
				if (Midgard.renderer.material.color.a < 0.8f) {
					Midgard.renderer.material.color = new Color(Midgard.renderer.material.color.r, Midgard.renderer.material.color.g, Midgard.renderer.material.color.b, Midgard.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			else
			{
				// A locked panel stays dimmer at 0.5, which adds to the desaturated shader
				// settings from Start.
				if (Midgard.renderer.material.color.a < 0.5f) {
					Midgard.renderer.material.color = new Color(Midgard.renderer.material.color.r, Midgard.renderer.material.color.g, Midgard.renderer.material.color.b, Midgard.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			//Credits NA 
			if (Credits.renderer.material.color.a > 0) {
				// Credits fades out with the other worlds while a world panel is selected.
				Credits.renderer.material.color = new Color(Credits.renderer.material.color.r, Credits.renderer.material.color.g, Credits.renderer.material.color.b, Credits.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Muspel.renderer.material.color.a > 0) {
				Muspel.renderer.material.color = new Color(Muspel.renderer.material.color.r, Muspel.renderer.material.color.g, Muspel.renderer.material.color.b, Muspel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Jotun.renderer.material.color.a > 0) {
				Jotun.renderer.material.color = new Color(Jotun.renderer.material.color.r, Jotun.renderer.material.color.g, Jotun.renderer.material.color.b, Jotun.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Hel.renderer.material.color.a > 0) {
				Hel.renderer.material.color = new Color(Hel.renderer.material.color.r, Hel.renderer.material.color.g, Hel.renderer.material.color.b, Hel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Nif.renderer.material.color.a > 0) {
				Nif.renderer.material.color = new Color(Nif.renderer.material.color.r, Nif.renderer.material.color.g, Nif.renderer.material.color.b, Nif.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Vana.renderer.material.color.a > 0) {
				Vana.renderer.material.color = new Color(Vana.renderer.material.color.r, Vana.renderer.material.color.g, Vana.renderer.material.color.b, Vana.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Alf.renderer.material.color.a > 0) {
				Alf.renderer.material.color = new Color(Alf.renderer.material.color.r, Alf.renderer.material.color.g, Alf.renderer.material.color.b, Alf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Svartalf.renderer.material.color.a > 0) {
				Svartalf.renderer.material.color = new Color(Svartalf.renderer.material.color.r, Svartalf.renderer.material.color.g, Svartalf.renderer.material.color.b, Svartalf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Asgard.renderer.material.color.a > 0) {
				Asgard.renderer.material.color = new Color(Asgard.renderer.material.color.r, Asgard.renderer.material.color.g, Asgard.renderer.material.color.b, Asgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
		}
		// Slot 5 is Muspel, so its lock check uses C2 rather than C5.
		if (selectedChapter == 5){ // Muspel
			//Muspel Visible
			if (Midgard.renderer.material.color.a > 0) {
				Midgard.renderer.material.color = new Color(Midgard.renderer.material.color.r, Midgard.renderer.material.color.g, Midgard.renderer.material.color.b, Midgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			
			//Credits NA 
			if (Credits.renderer.material.color.a > 0) {
				Credits.renderer.material.color = new Color(Credits.renderer.material.color.r, Credits.renderer.material.color.g, Credits.renderer.material.color.b, Credits.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (C2_Unlocked)
			{
				if (Muspel.renderer.material.color.a < 0.8f) {
					Muspel.renderer.material.color = new Color(Muspel.renderer.material.color.r, Muspel.renderer.material.color.g, Muspel.renderer.material.color.b, Muspel.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			else
			{
				if (Muspel.renderer.material.color.a < 0.5f) {
					Muspel.renderer.material.color = new Color(Muspel.renderer.material.color.r, Muspel.renderer.material.color.g, Muspel.renderer.material.color.b, Muspel.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			
			if (Jotun.renderer.material.color.a > 0) {
				Jotun.renderer.material.color = new Color(Jotun.renderer.material.color.r, Jotun.renderer.material.color.g, Jotun.renderer.material.color.b, Jotun.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Hel.renderer.material.color.a > 0) {
				Hel.renderer.material.color = new Color(Hel.renderer.material.color.r, Hel.renderer.material.color.g, Hel.renderer.material.color.b, Hel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Nif.renderer.material.color.a > 0) {
				Nif.renderer.material.color = new Color(Nif.renderer.material.color.r, Nif.renderer.material.color.g, Nif.renderer.material.color.b, Nif.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Vana.renderer.material.color.a > 0) {
				Vana.renderer.material.color = new Color(Vana.renderer.material.color.r, Vana.renderer.material.color.g, Vana.renderer.material.color.b, Vana.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Alf.renderer.material.color.a > 0) {
				Alf.renderer.material.color = new Color(Alf.renderer.material.color.r, Alf.renderer.material.color.g, Alf.renderer.material.color.b, Alf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Svartalf.renderer.material.color.a > 0) {
				Svartalf.renderer.material.color = new Color(Svartalf.renderer.material.color.r, Svartalf.renderer.material.color.g, Svartalf.renderer.material.color.b, Svartalf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Asgard.renderer.material.color.a > 0) {
				Asgard.renderer.material.color = new Color(Asgard.renderer.material.color.r, Asgard.renderer.material.color.g, Asgard.renderer.material.color.b, Asgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
		}
		// Slot 2 is Jotun, so its lock check uses C3.
		if (selectedChapter == 2){ // Jotun
			//Jotun Visible
			if (Midgard.renderer.material.color.a > 0) {
				Midgard.renderer.material.color = new Color(Midgard.renderer.material.color.r, Midgard.renderer.material.color.g, Midgard.renderer.material.color.b, Midgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			
			//Credits NA 
			if (Credits.renderer.material.color.a > 0) {
				Credits.renderer.material.color = new Color(Credits.renderer.material.color.r, Credits.renderer.material.color.g, Credits.renderer.material.color.b, Credits.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Muspel.renderer.material.color.a > 0) {
				Muspel.renderer.material.color = new Color(Muspel.renderer.material.color.r, Muspel.renderer.material.color.g, Muspel.renderer.material.color.b, Muspel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (C3_Unlocked)
			{
				if (Jotun.renderer.material.color.a < 0.8f) {
					Jotun.renderer.material.color = new Color(Jotun.renderer.material.color.r, Jotun.renderer.material.color.g, Jotun.renderer.material.color.b, Jotun.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			else
			{
				if (Jotun.renderer.material.color.a < 0.5f) {
					Jotun.renderer.material.color = new Color(Jotun.renderer.material.color.r, Jotun.renderer.material.color.g, Jotun.renderer.material.color.b, Jotun.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			
			if (Hel.renderer.material.color.a > 0) {
				Hel.renderer.material.color = new Color(Hel.renderer.material.color.r, Hel.renderer.material.color.g, Hel.renderer.material.color.b, Hel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Nif.renderer.material.color.a > 0) {
				Nif.renderer.material.color = new Color(Nif.renderer.material.color.r, Nif.renderer.material.color.g, Nif.renderer.material.color.b, Nif.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Vana.renderer.material.color.a > 0) {
				Vana.renderer.material.color = new Color(Vana.renderer.material.color.r, Vana.renderer.material.color.g, Vana.renderer.material.color.b, Vana.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Alf.renderer.material.color.a > 0) {
				Alf.renderer.material.color = new Color(Alf.renderer.material.color.r, Alf.renderer.material.color.g, Alf.renderer.material.color.b, Alf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Svartalf.renderer.material.color.a > 0) {
				Svartalf.renderer.material.color = new Color(Svartalf.renderer.material.color.r, Svartalf.renderer.material.color.g, Svartalf.renderer.material.color.b, Svartalf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Asgard.renderer.material.color.a > 0) {
				Asgard.renderer.material.color = new Color(Asgard.renderer.material.color.r, Asgard.renderer.material.color.g, Asgard.renderer.material.color.b, Asgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
		}
		// Slot 4 is Hel, checked with C4.
		if (selectedChapter == 4){ // Hel
			//Hel Visible
			if (Midgard.renderer.material.color.a > 0) {
				Midgard.renderer.material.color = new Color(Midgard.renderer.material.color.r, Midgard.renderer.material.color.g, Midgard.renderer.material.color.b, Midgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			
			//Credits NA 
			if (Credits.renderer.material.color.a > 0) {
				Credits.renderer.material.color = new Color(Credits.renderer.material.color.r, Credits.renderer.material.color.g, Credits.renderer.material.color.b, Credits.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			
			if (Muspel.renderer.material.color.a > 0) {
				Muspel.renderer.material.color = new Color(Muspel.renderer.material.color.r, Muspel.renderer.material.color.g, Muspel.renderer.material.color.b, Muspel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Jotun.renderer.material.color.a > 0) {
				Jotun.renderer.material.color = new Color(Jotun.renderer.material.color.r, Jotun.renderer.material.color.g, Jotun.renderer.material.color.b, Jotun.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (C4_Unlocked)
			{
				if (Hel.renderer.material.color.a < 0.8f) {
					Hel.renderer.material.color = new Color(Hel.renderer.material.color.r, Hel.renderer.material.color.g, Hel.renderer.material.color.b, Hel.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			else
			{
				if (Hel.renderer.material.color.a < 0.5f) {
					Hel.renderer.material.color = new Color(Hel.renderer.material.color.r, Hel.renderer.material.color.g, Hel.renderer.material.color.b, Hel.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			if (Nif.renderer.material.color.a > 0) {
				Nif.renderer.material.color = new Color(Nif.renderer.material.color.r, Nif.renderer.material.color.g, Nif.renderer.material.color.b, Nif.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Vana.renderer.material.color.a > 0) {
				Vana.renderer.material.color = new Color(Vana.renderer.material.color.r, Vana.renderer.material.color.g, Vana.renderer.material.color.b, Vana.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Alf.renderer.material.color.a > 0) {
				Alf.renderer.material.color = new Color(Alf.renderer.material.color.r, Alf.renderer.material.color.g, Alf.renderer.material.color.b, Alf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Svartalf.renderer.material.color.a > 0) {
				Svartalf.renderer.material.color = new Color(Svartalf.renderer.material.color.r, Svartalf.renderer.material.color.g, Svartalf.renderer.material.color.b, Svartalf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Asgard.renderer.material.color.a > 0) {
				Asgard.renderer.material.color = new Color(Asgard.renderer.material.color.r, Asgard.renderer.material.color.g, Asgard.renderer.material.color.b, Asgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
		}
		// Slot 3 is Nif, checked with C5.
		if (selectedChapter == 3){ // Nif
			//Nif Visible
			if (Midgard.renderer.material.color.a > 0) {
				Midgard.renderer.material.color = new Color(Midgard.renderer.material.color.r, Midgard.renderer.material.color.g, Midgard.renderer.material.color.b, Midgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			
			//Credits NA 
			if (Credits.renderer.material.color.a > 0) {
				Credits.renderer.material.color = new Color(Credits.renderer.material.color.r, Credits.renderer.material.color.g, Credits.renderer.material.color.b, Credits.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			
			if (Muspel.renderer.material.color.a > 0) {
				Muspel.renderer.material.color = new Color(Muspel.renderer.material.color.r, Muspel.renderer.material.color.g, Muspel.renderer.material.color.b, Muspel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Jotun.renderer.material.color.a > 0) {
				Jotun.renderer.material.color = new Color(Jotun.renderer.material.color.r, Jotun.renderer.material.color.g, Jotun.renderer.material.color.b, Jotun.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Hel.renderer.material.color.a > 0) {
				Hel.renderer.material.color = new Color(Hel.renderer.material.color.r, Hel.renderer.material.color.g, Hel.renderer.material.color.b, Hel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (C5_Unlocked)
			{
				if (Nif.renderer.material.color.a < 0.8f) {
					Nif.renderer.material.color = new Color(Nif.renderer.material.color.r, Nif.renderer.material.color.g, Nif.renderer.material.color.b, Nif.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			else
			{
				if (Nif.renderer.material.color.a < 0.5f) {
					Nif.renderer.material.color = new Color(Nif.renderer.material.color.r, Nif.renderer.material.color.g, Nif.renderer.material.color.b, Nif.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			
			if (Vana.renderer.material.color.a > 0) {
				Vana.renderer.material.color = new Color(Vana.renderer.material.color.r, Vana.renderer.material.color.g, Vana.renderer.material.color.b, Vana.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Alf.renderer.material.color.a > 0) {
				Alf.renderer.material.color = new Color(Alf.renderer.material.color.r, Alf.renderer.material.color.g, Alf.renderer.material.color.b, Alf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Svartalf.renderer.material.color.a > 0) {
				Svartalf.renderer.material.color = new Color(Svartalf.renderer.material.color.r, Svartalf.renderer.material.color.g, Svartalf.renderer.material.color.b, Svartalf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Asgard.renderer.material.color.a > 0) {
				Asgard.renderer.material.color = new Color(Asgard.renderer.material.color.r, Asgard.renderer.material.color.g, Asgard.renderer.material.color.b, Asgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
		}
		// Slot 6 is Vana, checked with C6. The same pattern applies: fade in to 0.8 or 0.5 and
		// fade out the rest.
		if (selectedChapter == 6){ // Vana
			//Vana Visible
			if (Midgard.renderer.material.color.a > 0) {
				Midgard.renderer.material.color = new Color(Midgard.renderer.material.color.r, Midgard.renderer.material.color.g, Midgard.renderer.material.color.b, Midgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			
			//Credits NA 
			if (Credits.renderer.material.color.a > 0) {
				Credits.renderer.material.color = new Color(Credits.renderer.material.color.r, Credits.renderer.material.color.g, Credits.renderer.material.color.b, Credits.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			
			if (Muspel.renderer.material.color.a > 0) {
				Muspel.renderer.material.color = new Color(Muspel.renderer.material.color.r, Muspel.renderer.material.color.g, Muspel.renderer.material.color.b, Muspel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Jotun.renderer.material.color.a > 0) {
				Jotun.renderer.material.color = new Color(Jotun.renderer.material.color.r, Jotun.renderer.material.color.g, Jotun.renderer.material.color.b, Jotun.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Hel.renderer.material.color.a > 0) {
				Hel.renderer.material.color = new Color(Hel.renderer.material.color.r, Hel.renderer.material.color.g, Hel.renderer.material.color.b, Hel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Nif.renderer.material.color.a > 0) {
				Nif.renderer.material.color = new Color(Nif.renderer.material.color.r, Nif.renderer.material.color.g, Nif.renderer.material.color.b, Nif.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (C6_Unlocked)
			{
				if (Vana.renderer.material.color.a < 0.8f) {
					Vana.renderer.material.color = new Color(Vana.renderer.material.color.r, Vana.renderer.material.color.g, Vana.renderer.material.color.b, Vana.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			else
			{
				if (Vana.renderer.material.color.a < 0.5f) {
					Vana.renderer.material.color = new Color(Vana.renderer.material.color.r, Vana.renderer.material.color.g, Vana.renderer.material.color.b, Vana.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			if (Alf.renderer.material.color.a > 0) {
				Alf.renderer.material.color = new Color(Alf.renderer.material.color.r, Alf.renderer.material.color.g, Alf.renderer.material.color.b, Alf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Svartalf.renderer.material.color.a > 0) {
				Svartalf.renderer.material.color = new Color(Svartalf.renderer.material.color.r, Svartalf.renderer.material.color.g, Svartalf.renderer.material.color.b, Svartalf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Asgard.renderer.material.color.a > 0) {
				Asgard.renderer.material.color = new Color(Asgard.renderer.material.color.r, Asgard.renderer.material.color.g, Asgard.renderer.material.color.b, Asgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
		}
		// Slot 7 is Alf, checked with C7.
		if (selectedChapter == 7){ // Alf
			//Alf Visible
			if (Midgard.renderer.material.color.a > 0) {
				Midgard.renderer.material.color = new Color(Midgard.renderer.material.color.r, Midgard.renderer.material.color.g, Midgard.renderer.material.color.b, Midgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			
			//Credits NA 
			if (Credits.renderer.material.color.a > 0) {
				Credits.renderer.material.color = new Color(Credits.renderer.material.color.r, Credits.renderer.material.color.g, Credits.renderer.material.color.b, Credits.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			
			if (Muspel.renderer.material.color.a > 0) {
				Muspel.renderer.material.color = new Color(Muspel.renderer.material.color.r, Muspel.renderer.material.color.g, Muspel.renderer.material.color.b, Muspel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Jotun.renderer.material.color.a > 0) {
				Jotun.renderer.material.color = new Color(Jotun.renderer.material.color.r, Jotun.renderer.material.color.g, Jotun.renderer.material.color.b, Jotun.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Hel.renderer.material.color.a > 0) {
				Hel.renderer.material.color = new Color(Hel.renderer.material.color.r, Hel.renderer.material.color.g, Hel.renderer.material.color.b, Hel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Nif.renderer.material.color.a > 0) {
				Nif.renderer.material.color = new Color(Nif.renderer.material.color.r, Nif.renderer.material.color.g, Nif.renderer.material.color.b, Nif.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Vana.renderer.material.color.a > 0) {
				Vana.renderer.material.color = new Color(Vana.renderer.material.color.r, Vana.renderer.material.color.g, Vana.renderer.material.color.b, Vana.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (C7_Unlocked)
			{
				if (Alf.renderer.material.color.a < 0.8f) {
					Alf.renderer.material.color = new Color(Alf.renderer.material.color.r, Alf.renderer.material.color.g, Alf.renderer.material.color.b, Alf.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			else
			{
				if (Alf.renderer.material.color.a < 0.5f) {
					Alf.renderer.material.color = new Color(Alf.renderer.material.color.r, Alf.renderer.material.color.g, Alf.renderer.material.color.b, Alf.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			if (Svartalf.renderer.material.color.a > 0) {
				Svartalf.renderer.material.color = new Color(Svartalf.renderer.material.color.r, Svartalf.renderer.material.color.g, Svartalf.renderer.material.color.b, Svartalf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Asgard.renderer.material.color.a > 0) {
				Asgard.renderer.material.color = new Color(Asgard.renderer.material.color.r, Asgard.renderer.material.color.g, Asgard.renderer.material.color.b, Asgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
		}
		// Slot 8 is Svartalf, checked with C8.
		if (selectedChapter == 8){ // Svartalf
			//Svartalf Visible
			if (Midgard.renderer.material.color.a > 0) {
				Midgard.renderer.material.color = new Color(Midgard.renderer.material.color.r, Midgard.renderer.material.color.g, Midgard.renderer.material.color.b, Midgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			
			//Credits NA 
			if (Credits.renderer.material.color.a > 0) {
				Credits.renderer.material.color = new Color(Credits.renderer.material.color.r, Credits.renderer.material.color.g, Credits.renderer.material.color.b, Credits.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			
			if (Muspel.renderer.material.color.a > 0) {
				Muspel.renderer.material.color = new Color(Muspel.renderer.material.color.r, Muspel.renderer.material.color.g, Muspel.renderer.material.color.b, Muspel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Jotun.renderer.material.color.a > 0) {
				Jotun.renderer.material.color = new Color(Jotun.renderer.material.color.r, Jotun.renderer.material.color.g, Jotun.renderer.material.color.b, Jotun.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Hel.renderer.material.color.a > 0) {
				Hel.renderer.material.color = new Color(Hel.renderer.material.color.r, Hel.renderer.material.color.g, Hel.renderer.material.color.b, Hel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Nif.renderer.material.color.a > 0) {
				Nif.renderer.material.color = new Color(Nif.renderer.material.color.r, Nif.renderer.material.color.g, Nif.renderer.material.color.b, Nif.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Vana.renderer.material.color.a > 0) {
				Vana.renderer.material.color = new Color(Vana.renderer.material.color.r, Vana.renderer.material.color.g, Vana.renderer.material.color.b, Vana.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Alf.renderer.material.color.a > 0) {
				Alf.renderer.material.color = new Color(Alf.renderer.material.color.r, Alf.renderer.material.color.g, Alf.renderer.material.color.b, Alf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (C8_Unlocked)
			{
				if (Svartalf.renderer.material.color.a < 0.8f) {
					Svartalf.renderer.material.color = new Color(Svartalf.renderer.material.color.r, Svartalf.renderer.material.color.g, Svartalf.renderer.material.color.b, Svartalf.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			else
			{
				if (Svartalf.renderer.material.color.a < 0.5f) {
					Svartalf.renderer.material.color = new Color(Svartalf.renderer.material.color.r, Svartalf.renderer.material.color.g, Svartalf.renderer.material.color.b, Svartalf.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			if (Asgard.renderer.material.color.a > 0) {
				Asgard.renderer.material.color = new Color(Asgard.renderer.material.color.r, Asgard.renderer.material.color.g, Asgard.renderer.material.color.b, Asgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
		}
		// Slot 9 is Asgard, checked with C9. When unlocked its target is 0.75, not the 0.8 used by
		// the other worlds.
		if (selectedChapter == 9){ // Asgard
			//Asgard Visible
			if (Midgard.renderer.material.color.a > 0) {
				Midgard.renderer.material.color = new Color(Midgard.renderer.material.color.r, Midgard.renderer.material.color.g, Midgard.renderer.material.color.b, Midgard.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			
			//Credits NA 
			if (Credits.renderer.material.color.a > 0) {
				Credits.renderer.material.color = new Color(Credits.renderer.material.color.r, Credits.renderer.material.color.g, Credits.renderer.material.color.b, Credits.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			
			if (Muspel.renderer.material.color.a > 0) {
				Muspel.renderer.material.color = new Color(Muspel.renderer.material.color.r, Muspel.renderer.material.color.g, Muspel.renderer.material.color.b, Muspel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Jotun.renderer.material.color.a > 0) {
				Jotun.renderer.material.color = new Color(Jotun.renderer.material.color.r, Jotun.renderer.material.color.g, Jotun.renderer.material.color.b, Jotun.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Hel.renderer.material.color.a > 0) {
				Hel.renderer.material.color = new Color(Hel.renderer.material.color.r, Hel.renderer.material.color.g, Hel.renderer.material.color.b, Hel.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Nif.renderer.material.color.a > 0) {
				Nif.renderer.material.color = new Color(Nif.renderer.material.color.r, Nif.renderer.material.color.g, Nif.renderer.material.color.b, Nif.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Vana.renderer.material.color.a > 0) {
				Vana.renderer.material.color = new Color(Vana.renderer.material.color.r, Vana.renderer.material.color.g, Vana.renderer.material.color.b, Vana.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Alf.renderer.material.color.a > 0) {
				Alf.renderer.material.color = new Color(Alf.renderer.material.color.r, Alf.renderer.material.color.g, Alf.renderer.material.color.b, Alf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (Svartalf.renderer.material.color.a > 0) {
				Svartalf.renderer.material.color = new Color(Svartalf.renderer.material.color.r, Svartalf.renderer.material.color.g, Svartalf.renderer.material.color.b, Svartalf.renderer.material.color.a - ChapterFadeSpeed * Time.deltaTime);
			}
			if (C9_Unlocked)
			{
				if (Asgard.renderer.material.color.a < 0.75f) {
					Asgard.renderer.material.color = new Color(Asgard.renderer.material.color.r, Asgard.renderer.material.color.g, Asgard.renderer.material.color.b, Asgard.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
			else
			{
				if (Asgard.renderer.material.color.a < 0.5f) {
					Asgard.renderer.material.color = new Color(Asgard.renderer.material.color.r, Asgard.renderer.material.color.g, Asgard.renderer.material.color.b, Asgard.renderer.material.color.a + ChapterFadeSpeed * Time.deltaTime);
				}
				else {
					Next.collider.enabled = true;
					Previous.collider.enabled = true;
				}
			}
		}
		//Arrow Management
		if ( Next.GetComponent<UI_Text_Highlight>().MouseIsClick ) {
			Next.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
			Next.collider.enabled = false;
			Previous.collider.enabled = false;
			if (selectedChapter == 9){
				selectedChapter = 0;
			}
			else {
				selectedChapter++;
			}
		}
		// A Previous click wraps the other way, from 0 (Credits) back to 9 (Asgard), and disables
		// both arrows in the same way.
		if ( Previous.GetComponent<UI_Text_Highlight>().MouseIsClick ) {
			Previous.GetComponent<UI_Text_Highlight>().MouseIsClick = false;
			Next.collider.enabled = false;
			Previous.collider.enabled = false;
			if (selectedChapter == 0){
				selectedChapter = 9;
			}
			else {
				selectedChapter--;
			}
		}
		// IF LOCKED DONT SHOW IT
		if ((!C1_Unlocked && selectedChapter == 1) || (!C2_Unlocked && selectedChapter == 5) || (!C3_Unlocked && selectedChapter == 2) || (!C4_Unlocked && selectedChapter == 4) || (!C5_Unlocked && selectedChapter == 3) || (!C6_Unlocked && selectedChapter == 6) || (!C7_Unlocked && selectedChapter == 7) || (!C8_Unlocked && selectedChapter == 8) || (!C9_Unlocked && selectedChapter == 9))
		{
			// The collider turns off when the selected world's flag is false, so the panel cannot
			// be clicked to open a locked world. Credits (slot 0) always leaves it enabled.
			collider.enabled = false;
		}
		else
		{
			collider.enabled = true;
		}

		// Mouse Last stuff
		if (MouseIsOver == true) {
			// While hovered, the overlay rises at 1 alpha per second until it passes 0.5, and this
			// object's own highlight rises at 2 per second until it passes 1.
			if (Overlay.renderer.material.color.a<0.5f) {
				Overlay.renderer.material.color = new Color(Overlay.renderer.material.color.r, Overlay.renderer.material.color.g, Overlay.renderer.material.color.b, (Overlay.renderer.material.color.a+(1.0f* Time.deltaTime)));
			}
			if (renderer.material.color.a<1.0f) {
				renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, (renderer.material.color.a+(2.0f* Time.deltaTime)));
			}
		}
		else if (MouseIsClick == false) {
			// Runs only when neither hovering nor clicked. Once a click has latched, this
			// fade-down is skipped and the overlay keeps its alpha.
			if (Overlay.renderer.material.color.a>0.0f) {
				Overlay.renderer.material.color = new Color(Overlay.renderer.material.color.r, Overlay.renderer.material.color.g, Overlay.renderer.material.color.b, Overlay.renderer.material.color.a-(1.0f* Time.deltaTime));
			}
			if (renderer.material.color.a>0.0f) {
				renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, (renderer.material.color.a-(2.0f* Time.deltaTime)));
			}
		}
		
		// Chapters selected and screen faded.. open chapter and stuff
		if (MouseIsClick == true) {
			// After a click, this object's highlight drains at 3 alpha per second while the screen
			// fade runs.
			if (renderer.material.color.a>0.0f) {
				renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, (renderer.material.color.a-(3.0f* Time.deltaTime)));
			}
			if (mycursor != null) {
				mycursor.SetActive(false);
			}
			// Static Grid settings for the transition. The duration comes from fadeOutDuration and
			// the music is flagged to fade out.
			Grid.m_fadeDuration = fadeOutDuration;
			Grid.m_fadeOutTheMusic = true;
			// StartFade toward opaque black over 1.0 is called on every frame while the click
			// stays latched, not only once.
			Camera.main.GetComponent<UI_Fader>().StartFade(new Color(0.0f, 0.0f, 0.0f, 1.0f), 1.0f);
			
			// Nothing is loaded or saved until the main camera's UI_Fader reports isFading as
			// false.
			if (Camera.main.GetComponent<UI_Fader>().isFading == false) {
				if (selectedChapter == 0){
					// Slot 0 loads the CreditsFromMenu scene and skips all the saving below.
					Application.LoadLevel("CreditsFromMenu");
				}
				
				if (selectedChapter != 0)
				{
                    // For any world slot, chapter data is saved and the level is saved as 0 before
                    // the world id is written and World_Selector runs.
                    Level_Data.Save_ChaptersData();
					Level_Data.Save_Level(0);
				}
				
				if (selectedChapter == 1)
				{ 	// Save new World but dont save Level..
                    // The world id passed to LevelData equals the slot for every world except
                    // slots 3 and 4.
                    Level_Data.Save_World(1);
				}

                if (selectedChapter == 5) {
                    Level_Data.Save_World(5);
                }

                if (selectedChapter == 2) {
                    Level_Data.Save_World(2);
                }

                if (selectedChapter == 4) {
                    // Slot 4 (Hel) is saved as world 3, the inverse of ChapterSelected's mapping,
                    // so a restored selection returns to the same panel.
                    Level_Data.Save_World(3);
                }

                if (selectedChapter == 3) {
                    // Slot 3 (Nif) is saved as world 4.
                    Level_Data.Save_World(4);
                }

                if (selectedChapter == 6) {
                    Level_Data.Save_World(6);
                }

                if (selectedChapter == 7) {
                    Level_Data.Save_World(7);
                }

                if (selectedChapter == 8) {
                    Level_Data.Save_World(8);
                }

                if (selectedChapter == 9) {
                    Level_Data.Save_World(9);
                }
				// OPEN WORLD
                if (selectedChapter != 0)
                {
                    // Called only after the world id has been saved above, so it runs with the
                    // newly chosen world in LevelData.
                    Level_Data.World_Selector();
                }
			}
		}
	}
}
