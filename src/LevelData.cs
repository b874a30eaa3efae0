/*
 * Keeps the player's progress in SaveGame keys and turns a world and level pair into the scene to
 * load. Start reads the saved world, level and chapter values into fields. Get_Next_Level,
 * Get_Previous_Level and Get_Level change and save those fields, then World_Selector sends the
 * pair to one method per world, and that method calls LoadLevel. LoadLevel either switches scene
 * at once or, when asyncLoad is set, preloads it in a coroutine that waits for ActivateLevel. A
 * non-zero Chapter World or Chapter Level marks a chapter replay, and it sends each world's
 * completion step to "Menu" instead of saving progress.
 */
using UnityEngine;
using System.Collections;

public class LevelData : MonoBehaviour {
	
	/// <summary>
	/// Static, so the value outlives scene loads and is shared by every LevelData instance; -1 is
	/// the starting value.
	/// </summary>
	private static int ms_queuedLevel= -1;
	
	public static int QueuedLevel
	{
		get { return ms_queuedLevel;}
		set { ms_queuedLevel = value;}
	}
	
	/// <summary>
	/// The value 1 holds only until Start, which overwrites it from "Player World", and that key
	/// reads 0 when it is absent.
	/// </summary>
	public int Player_World = 1;
	public int Player_level;
	/// <summary>
	/// Chooses how LoadLevel switches scenes, and whether Start moves straight on to the next
	/// level.
	/// </summary>
	public bool asyncLoad;
 	/// <summary>
 	/// Set only by PreloadLevel. ActivateLevel and IsLoaded read it whenever asyncLoad is true, so
 	/// a load has to be started first.
 	/// </summary>
 	private AsyncOperation async ;
	private string m_asyncLevelName ;
	/// <summary>
	/// Copies of the "Chapter Level" and "Chapter World" keys. If either is non-zero, the level-ten
	/// and Asgard completion branches load "Menu" and leave world state alone.
	/// </summary>
	private int ChapterLevel;
	private int ChapterWorld;
	
	void Start () {
		Player_level = Get_Saved_Level();
		Player_World = Get_Saved_World();
		ChapterLevel = Get_ChapterLevel();
		ChapterWorld = Get_ChapterWorld();
		
		if(GetComponent<UI_WorldTree>()!= null)
		{
		}
		LanguageManager.CurrentLanguage = GetLanguage();
		
		// In async mode, Start at once advances the saved level and begins preloading that scene,
		// which stays inactive until ActivateLevel.
		if(asyncLoad) Get_Next_Level();
		
		CheckLevelsCompleted();
				
	}
	
	/// <summary>
	/// A world key equal to 3 is the completed state written by the completion branches. This
	/// re-grants each finished world's achievement every time Start runs.
	/// </summary>
	public void CheckLevelsCompleted()
	{
		if(SaveGame.GetInt("Midgard",0) == 3)
		{
			Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_MID);
		}
		if(SaveGame.GetInt("Jotun",0) == 3)
		{
			Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_JOT);
		}
		if(SaveGame.GetInt("Hel",0) == 3)
		{
			Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_HEL);
		}
		if(SaveGame.GetInt("Nif",0) == 3)
		{
			Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_NIF);
		}
		if(SaveGame.GetInt("Muspel",0) == 3)
		{
			Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_MUS);
		}
		if(SaveGame.GetInt("Vana",0) == 3)
		{
			Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_VAN);
		}
		if(SaveGame.GetInt("Alf",0) == 3)
		{
			Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_ALF);
		}
		if(SaveGame.GetInt("Svartalf",0) == 3)
		{
			Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_SVA);
		}
		if(SaveGame.GetInt("Asgard",0) == 3)
		{
			Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_ASG);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public static void SetLanguage(string language)
	{
		LanguageManager.CurrentLanguage = language;
	}
	
	public static string GetLanguage()
	{
		return LanguageManager.CurrentLanguage;
	}
	
	public static void SetBloomFX(bool value)
	{
		// The value is deleted and then written again, as in the other setters here. Unlike the
		// Save_ methods, this does not call SaveGame.Save.
		SaveGame.DeleteKey("BloomFX");							
		SaveGame.SetInt("BloomFX", value ? 1 : 0, false); 
	}
	public static bool GetBloomFX(bool defaultValue = true)
	{
		// Only a stored 1 counts as on. For a missing key the default is mapped to 1 or 0 first,
		// and any other stored number, such as 2, reads as off.
		return SaveGame.GetInt("BloomFX", defaultValue ? 1 : 0) == 1;
	}
	public static void SetColorFX(bool value)
	{
		SaveGame.DeleteKey("ColorFX");							
		SaveGame.SetInt("ColorFX", value ? 1 : 0, false); 
	}
	public static bool GetColorFX(bool defaultValue = true)
	{
		return SaveGame.GetInt("ColorFX", defaultValue ? 1 : 0) == 1;
	}
	public static void SetPaintFX(bool value)
	{
		SaveGame.DeleteKey("PaintFX");							
		SaveGame.SetInt("PaintFX", value ? 1 : 0, false); 
	}
	public static bool GetPaintFX(bool defaultValue = true)
	{
		return SaveGame.GetInt("PaintFX", defaultValue ? 1 : 0) == 1;
	}
	
	public int Get_Saved_World(){

		return SaveGame.GetInt("Player World", 0);
	}
	
	public int Get_Saved_Level(){

		return SaveGame.GetInt("Player Level", 0);
	}
	
	public int Get_ChapterLevel(){
		
		return SaveGame.GetInt("Chapter Level", 0);
	}
	public int Get_ChapterWorld(){
		
		return SaveGame.GetInt("Chapter World", 0);
	}
	
	public int Get_CompletedGames(){
		
		return SaveGame.GetInt("Completed Games", 0);
	}
	
	/// <summary>
	/// Writes the total given by the caller, so Asgard's completion passes Get_CompletedGames() + 1
	/// to add one.
	/// </summary>
	public void Save_CompletedGames(int CompletedGames){
		
		SaveGame.DeleteKey("Completed Games");									
		SaveGame.SetInt("Completed Games", CompletedGames, false);
		SaveGame.Save();
	}
	
	/// <summary>
	/// Copies the current saved world and level into the chapter keys. For example, world 3 and
	/// level 5 become Chapter World 3 and Chapter Level 5, and UpdateProgression later turns them
	/// back into main progress. The fields are refreshed from SaveGame first, so unsaved field
	/// values are ignored.
	/// </summary>
	public void Save_ChaptersData(){
		
		Player_World = Get_Saved_World();
		Player_level = Get_Saved_Level();
		
		SaveGame.DeleteKey("Chapter World");									
		SaveGame.SetInt("Chapter World", Player_World, false);		
		
		SaveGame.DeleteKey("Chapter Level");									
		SaveGame.SetInt("Chapter Level", Player_level, false);
		
		SaveGame.Save();
	}
	
	
	public int Get_TreeState(){

		return SaveGame.GetInt("TreeState", 0);
	}

	/// <summary>
	/// The parameter hides the field, so unlike Save_World this changes only the stored key and not
	/// the Player_World field.
	/// </summary>
	public void Save_WorldState(int Player_World){
		SaveGame.DeleteKey("Player World");									
		SaveGame.SetInt("Player World", Player_World, false);
		SaveGame.Save();
	}
	public void Save_TreeState(int TreeState)
	{
		SaveGame.DeleteKey("TreeState");									
		SaveGame.SetInt("TreeState", TreeState, false);
		SaveGame.Save();
	}
	
	public void Save_World(int World){
		Player_World = World;
		SaveGame.DeleteKey("Player World");									
		SaveGame.SetInt("Player World", World, false);
		SaveGame.Save();
	}
	
	public int GetFeathersCount(){

		return SaveGame.GetInt("Feathers", 0);
	}
	
	/// <summary>
	/// The only setter here that writes without deleting the key first.
	/// </summary>
	public void Save_Feathers(int Feathers){
			
		SaveGame.SetInt("Feathers", Feathers, false);
		SaveGame.Save();
	}
	 
	public void Save_Level(int Level){
		Player_level = Level;
		SaveGame.DeleteKey("Player Level");										
		SaveGame.SetInt("Player Level", Level, false);
		SaveGame.Save();
	}
	
	/// <summary>
	/// Removes every SaveGame key, including the effect toggles and the completed-games count, not
	/// only progress.
	/// </summary>
	public static void ClearPreferences(){
		
		SaveGame.DeleteAll();
	}
	
	/// <summary>
	/// Resets progress for a new game. "Completed Games" and the effect toggles are kept. Per-world
	/// levels and states are set to 0 rather than deleted, and the chapter keys are removed.
	/// </summary>
	public void DeleteSaveGames(){
		
		SaveGame.DeleteKey("Player World");		
		SaveGame.DeleteKey("Player Level");
		SaveGame.DeleteKey("TreeState");						
		SaveGame.DeleteKey("Feathers");		
		
		DeleteWorldLevels();
		DeleteWorldStates();
		
		CleanChaptersData();
		SaveGame.Save();
	}
	
	/// <summary>
	/// Only worlds 2 to 8 have a per-world level key. World 1, world 9 and any other number return
	/// 0.
	/// </summary>
	public int GetWorldLevel(int World){
				
		switch (World){
		case 2:					
			return SaveGame.GetInt("Jot_Level", 0);
	
		case 3:				
			return SaveGame.GetInt("Hel_Level", 0);
	
		case 4:					
			return SaveGame.GetInt("Nif_Level", 0);
	
		case 5:					
			return SaveGame.GetInt("Mus_Level", 0);
	
		case 6:				
			return SaveGame.GetInt("Van_Level", 0);
	
		case 7:				
			return SaveGame.GetInt("Alf_Level", 0);
	
		case 8:				
			return SaveGame.GetInt("Svar_Level", 0);
							
		default:					
			return 0;
		}
	}
		
	/// <summary>
	/// An unknown world writes nothing and prints "Error", but SaveGame.Save still runs.
	/// </summary>
	public void SaveWorldLevel(int World, int Level){
		
		switch (World){
		case 2:					
			SaveGame.SetInt("Jot_Level", Level, false);
			break;
				
		case 3:				
			SaveGame.SetInt("Hel_Level", Level, false);
			break;
			
		case 4:					
			SaveGame.SetInt("Nif_Level", Level, false);
			break;
			
		case 5:					
			SaveGame.SetInt("Mus_Level", Level, false);
			break;
			
		case 6:				
			SaveGame.SetInt("Van_Level", Level, false);
			break;
			
		case 7:				
			SaveGame.SetInt("Alf_Level", Level, false);
			break;
			
		case 8:				
			SaveGame.SetInt("Svar_Level", Level, false);
			break;
						
		default:					
			print("Error");
			break;
		}
		SaveGame.Save();
	}
	
	/// <summary>
	/// Worlds unlock in groups: 2 opens 2, 3 and 4; 5 opens 5 and 6; 7 opens 7 and 8. Passing 3, 4,
	/// 6 or 8 falls to the default and unlocks nothing. Each SaveWorldState call saves on its own.
	/// </summary>
	public void GameWorld_Unlocker(int World){
		
		switch (World){
		case 1:					
			SaveWorldState(1,1);
			break;
				
		case 2:
			
			SaveWorldState(2,1);
			SaveWorldState(3,1);
			SaveWorldState(4,1);
			break;
			
		case 5:
			SaveWorldState(5,1);
			SaveWorldState(6,1);
			break;
			
		case 7:
		
			SaveWorldState(7,1);
			SaveWorldState(8,1);
			break;
			
		case 9:
		
			SaveWorldState(9,1);
			break;			
						
		default:					
			print("Error");
			break;
		}
	}
	public void DeleteWorldLevels(){

		// Runs over worlds 2 to 8, the same range that SaveWorldLevel has keys for.
		for(int i = 2; i < 9; i++){		
	
			SaveWorldLevel(i, 0);						
		}
	}	
		
	public void Get_Level(){
		// Any pending chapter replay has to be applied before World_Selector reads Player_World
		// and Player_level.
		UpdateProgression();				
		World_Selector();
	}
	
	/// <summary>
	/// Applies a pending chapter once. Chapter World 3 and Chapter Level 5 become Player World 3
	/// and Player Level 5, and the chapter keys are then deleted, so later completion branches act
	/// as normal play. With both at 0, it only reloads the saved pair.
	/// </summary>
	public void UpdateProgression()
	{
		ChapterLevel = Get_ChapterLevel();		
		ChapterWorld = Get_ChapterWorld();
		
		 if (ChapterLevel == 0 && ChapterWorld == 0)
		{		
			Player_level = Get_Saved_Level(); // check saved data
			Player_World = Get_Saved_World();					
		} 
		else 
		{
			// Save_Level and Save_World also update the fields that World_Selector reads next.
			Save_Level(ChapterLevel);
			Save_World(ChapterWorld);
		
			CleanChaptersData();						
		} 						
	}
	
	private void CleanChaptersData()
	{
		ChapterLevel = 0;
		ChapterWorld = 0;
		SaveGame.DeleteKey("Chapter World");									
		SaveGame.DeleteKey("Chapter Level");		
		SaveGame.Save();
	}
	
	/// <summary>
	/// Steps the level forward but never changes the world. The chapter fields are refreshed so the
	/// completion branch sees whether this is a replay.
	/// </summary>
	public void Get_Next_Level(){
	
		Player_World = Get_Saved_World();
		Player_level = Get_Saved_Level();
		ChapterLevel = Get_ChapterLevel();
		ChapterWorld = Get_ChapterWorld();

		// The cap keeps a finished world on its completion case. Level 9 becomes 10, and 10 stays
		// 10, so the completion branch runs again.
		if (Player_level < 10)
		{
			Player_level++;
		}
	
		Save_Level(Player_level);
		Save_World(Player_World);
		World_Selector();
		
	}
	
	/// <summary>
	/// Steps back one level and moves to the previous world when the level drops below 0.
	/// </summary>
	public void Get_Previous_Level(){
		Player_World = Get_Saved_World();
		Player_level = Get_Saved_Level();
		
			Player_level = Player_level - 1;
				
		// From world 2 level 0 this gives world 1 level 9. From world 1 level 0 it gives world 0,
		// which World_Selector sends to "Menu" while still saving world 0.
		if(Player_level < 0)
		{
			Player_World-- ;
			Player_level = 9; // the previous world's last level
		}	
	
		Save_Level(Player_level);
		Save_World(Player_World);		
		World_Selector();	
	}
	
	public void DeleteWorldStates(){

		for(int i = 1; i < 10; i++){		
	
			SaveWorldState(i, 0);						
		}
	}	
	
	/// <summary>
	/// Dispatches on the fields, not on SaveGame, so callers must set Player_World and Player_level
	/// first.
	/// </summary>
	public void World_Selector(){
		
   		switch (Player_World){
                case 1:
					Midgard(Player_level);		
											
                    break;
                case 2:
					Joten(Player_level);		
					
					
                    break;
                case 3:
					Hel(Player_level);
					
	
                    break;
                case 4:
					Niefel(Player_level);
					
										
                    break;
				case 5:
					Muspel(Player_level);	
					
                    break;
				case 6:
					Vana(Player_level);	
				
					
                    break;
				case 7:
					Alf(Player_level);
					
					
                    break;
				case 8:
					Svart(Player_level);
					
					
                    break;
				case 9:
					Asgard(Player_level);					
					
                    break;
                default:
					LoadLevel("Menu");
					
                    break;
            }
			// Runs after every branch, including the "Menu" fallback, so the world in use is
			// always written back.
			Save_World(Player_World);
	} 
	
	/// <summary>
	/// Level 0 is the world's own scene, 1 to 9 are its levels and 10 is completion. Any other
	/// value loads nothing. This world does its completion inline and, unlike SelectLevelTen, also
	/// sets TreeState to 1.
	/// </summary>
	private void Midgard(int Player_level){
			
		switch (Player_level){
					case 0:
						LoadLevel("Midgard");
						break;
	
					case 1:
						LoadLevel("M_L1");
										
						break;
					case 2:
						LoadLevel("M_L2");
											
						break;
					case 3:
						LoadLevel("M_L3");
									
						break;
					case 4:
						LoadLevel("M_L4");
										
						break;
					case 5:
						LoadLevel("M_L5");
											
						break;
					case 6:
						LoadLevel("M_L6");
									
						break;
					case 7:
						LoadLevel("M_L7");
										
						break;
					case 8:
						LoadLevel("M_L8");
									
						break;
					case 9:
						LoadLevel("M_L9");
										
						break;
					case 10:						
						Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_MID);
						if(ChapterLevel == 0 && ChapterWorld == 0)
						{
							SaveGame.SetInt("ShowMessage", Player_World, false);
							Save_TreeState(1);
							SaveWorldState(1,3);
							
							LoadLevel("WorldTree");
						}else{
							LoadLevel("Menu");
						}
						break;
		}
	}
	
	/// <summary>
	/// The states written in this code are 0 for reset, 1 for unlocked and 3 for completed. An
	/// unknown world writes nothing but still saves.
	/// </summary>
	public void SaveWorldState(int World, int State){
		switch(World){
		case 1:
				SaveGame.SetInt("Midgard", State, false);
			break;
		case 2:
				SaveGame.SetInt("Jotun", State, false);
			break;
		case 3:
				SaveGame.SetInt("Hel", State, false);
			break;
		case 4:
				SaveGame.SetInt("Nif", State, false);
			break;
		case 5:
				SaveGame.SetInt("Muspel", State, false);
			break;
		case 6:
				SaveGame.SetInt("Vana", State, false);
			break;
		case 7:
				SaveGame.SetInt("Alf", State, false);
			break;
		case 8:
				SaveGame.SetInt("Svartalf", State, false);
			break;
		case 9:
				SaveGame.SetInt("Asgard", State, false);
			break;
		}	
		SaveGame.Save();
	}
	
	
	/// <summary>
	/// Same layout as Midgard, with level 10 going through SelectLevelTen for world 5.
	/// </summary>
	private void Muspel(int Player_level){
			
		switch (Player_level){
					case 0:
						LoadLevel("Muspelheim");		
						
						break;
				
			
					case 1:
						LoadLevel("MP_L1");
										
						break;
					case 2:
						LoadLevel("MP_L2");
											
						break;
					case 3:
						LoadLevel("MP_L3_MOBILE");
									
						break;
					case 4:
						LoadLevel("MP_L4");
										
						break;
					case 5:
						LoadLevel("MP_L5_MOBILE");
											
						break;
					case 6:
						LoadLevel("MP_L6_MOBILE");
									
						break;
					case 7:
						LoadLevel("MP_L7_MOBILE");
										
						break;
					case 8:
						LoadLevel("MP_L8_MOBILE");
									
						break;
					case 9:
						LoadLevel("MP_L9_MOBILE");
										
						break;
					case 10:
						Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_MUS);
						SelectLevelTen(5, 3);
						break;
		}
	}

	private void Joten(int Player_level){
			
		switch (Player_level){
					case 0:
						LoadLevel("Jotunheim");					
						break;
	
					case 1:
						LoadLevel("J_L1");		
						
						break;
					case 2:
						LoadLevel("J_L2");	
						break;
					case 3:
						LoadLevel("J_L3");
						break;
					case 4:
						LoadLevel("J_L4");
						break;
					case 5:
						LoadLevel("J_L5");
						break;
					case 6:
						LoadLevel("J_L6");
						break;
					case 7:
						LoadLevel("J_L7");
						break;
					case 8:
						LoadLevel("J_L8");
						break;
					case 9:
						LoadLevel("J_L9");
						break;
					case 10:						
						Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_JOT);
						SelectLevelTen(2, 3);
						break;
		}
	}
	
	private void Hel(int Player_level){
			
		switch (Player_level){
					case 0:
						LoadLevel("Helgard");
						break;
	
					case 1:
						LoadLevel("H_L1");
						break;
					case 2:
						LoadLevel("H_L2");
						break;
					case 3:
						LoadLevel("H_L3");
						break;
					case 4:
						LoadLevel("H_L4");
						break;
					case 5:
						LoadLevel("H_L5");
						break;
					case 6:
						LoadLevel("H_L6");
						break;
					case 7:
						LoadLevel("H_L7");
						break;
					case 8:
						LoadLevel("H_L8");
						break;
					case 9:
						LoadLevel("H_L9");
						break;
					case 10:						
						Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_HEL);
						SelectLevelTen(3, 3);
						break;
		}
	}
	
	/// <summary>
	/// Level 8 is skipped. It is turned into 9 and saved before the switch, so case 8 is not
	/// reached from here. For example, Get_Next_Level from 7 gives 8, which is then saved as 9 and
	/// loads the level-9 scene, and the next call gives 10.
	/// </summary>
	private void Niefel(int Player_level){
		
		if(Player_level == 8)
		{
			Player_level = 9;
			Save_Level(Player_level);
		}
			
		switch (Player_level){
					case 0:
						LoadLevel("Niefelheim");
						break;
	
					case 1:
						LoadLevel("NF_L1");
						break;
					case 2:
						LoadLevel("NF_L2_MOBILE");
						break;
					case 3:
						LoadLevel("NF_L3_MOBILE");
						break;
					case 4:
						LoadLevel("NF_L4_MOBILE");
						break;
					case 5:
						LoadLevel("NF_L5_MOBILE");
						break;
					case 6:
						LoadLevel("NF_L6_MOBILE");
						break;
					case 7:
						LoadLevel("NF_L7_MOBILE");
						break;
					case 8:
						break;
					case 9:
						LoadLevel("NF_L9_MOBILE");						
						break;
					case 10:						
						Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_NIF);
						SelectLevelTen(4, 3);
						break;
		}
	}
	
	private void Vana(int Player_level){
			
		switch (Player_level){
					case 0:
						LoadLevel("Vanaheim");						
						break;
	
					case 1:
						LoadLevel("V_L1");						
						break;
					case 2:
						LoadLevel("V_L2");		
												
						break;
					case 3:
						LoadLevel("V_L3");		
								
						break;
					case 4:
						LoadLevel("V_L4");					
										
						break;
					case 5:
						LoadLevel("V_L5");		
											
						break;
					case 6:
						LoadLevel("V_L6");				
									
						break;
					case 7:
						LoadLevel("V_L7");				
										
						break;
					case 8:
						LoadLevel("V_L8");				
									
						break;
					case 9:
						LoadLevel("V_L9");		
											
						break;
					case 10:						
						Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_VAN);
						SelectLevelTen(6, 3);
					
						break;
		}
	}

	private void Alf(int Player_level){
			
		switch (Player_level){
					case 0:
						LoadLevel("Alfheim");						
						break;
	
					case 1:
						LoadLevel("AF_1");	
										
						break;
					case 2:
						LoadLevel("AF_2");							
						break;
					case 3:
						LoadLevel("AF_3");					
						break;
					case 4:
						LoadLevel("AF_4");					
						break;
					case 5:
						LoadLevel("AF_5");
						break;
					case 6:
						LoadLevel("AF_6");					
						break;
					case 7:
						LoadLevel("AF_7");						
						break;
					case 8:
						LoadLevel("AF_8");						
						break;
					case 9:
						LoadLevel("AF_9");						
						break;
					case 10:						
						Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_ALF);
						SelectLevelTen(7, 3);
						break;
		}
	}
	
	private void Svart(int Player_level){
			
		switch (Player_level){
					case 0:
						LoadLevel("Svartalfheim");						
						break;
	
					case 1:
						LoadLevel("S_L1");							
						break;
					case 2:
						LoadLevel("S_L2");							
						break;
					case 3:
						LoadLevel("S_L3");						
						break;
					case 4:
						LoadLevel("S_L4");					
						break;
					case 5:
						LoadLevel("S_L5");						
						break;
					case 6:
						LoadLevel("S_L6");						
						break;
					case 7:
						LoadLevel("S_L7");						
						break;
					case 8:
						LoadLevel("S_L8");					
						break;
					case 9:
						LoadLevel("S_L9");						
						break;
					case 10:						
						Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_SVA);
						SelectLevelTen(8, 3);
						break;
		}
	}
	
	/// <summary>
	/// Completion is at level 6, not 10. Level 5 followed by Get_Next_Level reaches it, and levels
	/// 7 to 10 load nothing.
	/// </summary>
	private void Asgard(int Player_level){
				
		switch (Player_level){
					case 0:
						LoadLevel("Asgard");						
						break;
	
					case 1:
						LoadLevel("AG_1");						
						break;
					case 2:
						LoadLevel("AG_2");		
												
						break;
					case 3:
						LoadLevel("AG_3");		
					
						break;
					case 4:
						LoadLevel("AG_4_MOBILE");		
						break;
					case 5:
						LoadLevel("AG_5");
						break;
					case 6:			
						Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_ASG);
						
						// Only normal play marks Asgard complete and adds one to "Completed
						// Games". A chapter replay just returns to "Menu".
						if(ChapterLevel == 0 && ChapterWorld == 0)
						{
							SaveGame.SetInt("ShowMessage", Player_World, false);
							SaveWorldState(9,3);
							Save_CompletedGames(Get_CompletedGames() + 1);
							LoadLevel("PoemOUTRO");
						}else 
						{
							LoadLevel("Menu");
						}
						break;
		}
	}
	
	/// <summary>
	/// "ShowMessage" gets Player_World, which equals World whenever this is reached through
	/// World_Selector.
	/// </summary>
	private void SelectLevelTen(int World, int State)
	{
		if(ChapterLevel == 0 && ChapterWorld == 0)
		{
			SaveGame.SetInt("ShowMessage", Player_World, false);
			SaveWorldState(World,State);
							
			LoadLevel("WorldTree");
		}else
		{
			LoadLevel("Menu");
		}
	}

	/// <summary>
	/// StartCoroutine by name passes no argument, so the scene name goes through m_asyncLevelName.
	/// A second call before the coroutine reads it replaces the name.
	/// </summary>
	private void LoadLevel(string levelName)
	{
		
		if(asyncLoad == true){
			m_asyncLevelName = levelName;
			StartCoroutine("PreloadLevel");
		}else{

			Application.LoadLevel(levelName);
		}
	}
	
	IEnumerator PreloadLevel()
	{
		// An empty current language sends the async load to the "Language" scene instead of the
		// level that was asked for.
		if(GetLanguage() == string.Empty)
		{
			async = Application.LoadLevelAsync("Language"); // Start loading the real level
		}else 
		{
			async = Application.LoadLevelAsync(m_asyncLevelName); // Start loading the real level
		}
		// With activation held back, Unity stops the load's progress at 0.9 until activation is
		// allowed. IsLoaded's 0.8 threshold depends on that.
		async.allowSceneActivation = false; // Prevent it from automatically activating when done
		// The coroutine stays suspended until the operation completes, which happens only after
		// ActivateLevel allows activation.
		yield return async;
	}
	
	/// <summary>
	/// In sync mode there is nothing preloaded to activate, so this advances to the next level and
	/// loads it at once.
	/// </summary>
	public void ActivateLevel()
	{
		if(asyncLoad == true){

			async.allowSceneActivation = true; // Activate the real level
		}else{
				Get_Next_Level();
		}
		
	}
	
	public bool IsLoaded()
	{

		// Always true in sync mode. In async mode, it becomes true once the held-back load has
		// passed 0.8.
		return !asyncLoad || async.progress > 0.8f;
	}
}
