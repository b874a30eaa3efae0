/*
 * Exercises the language screen, localised text and language-dependent options. Choosing a
 * language saves it and later skips the screen, and the switch steps forward on a left click and
 * back on a right click. It also covers a refresh button that re-reads texts, a yes/no option that
 * toggles a saved preference, the message screen routing by saved language, and an unknown token
 * shown as it stands. Objects are built by hand under a main camera at z −100, and clicks go
 * through GameTest.Click.
 */
using UnityEngine;
using Xunit;

public class LanguageTests : GameTest
{

	public LanguageTests()
	{
		SaveGame.DeleteAll();
		LanguageManager.CurrentLanguage = null;
	}

	static void MainCamera()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0f, 0f, -100f);
	}

	static GameObject Localized(string token)
	{
		GameObject go = new GameObject(token);
		go.AddComponent<TextMesh>();
		go.AddComponent<LocalizedText>().m_tokenId = token;
		return go;
	}

	static string Text(GameObject go) { return go.GetComponent<TextMesh>().text; }

	// the language screen: camera, selection ink, the menu with its fader and one highlighted entry per language
	[Theory]
	[InlineData(-1, "Menu")]
	[InlineData(5, "Midgard")]
	public void LanguageScreenSavesTheClickedLanguageThenIsSkipped(int queuedLevel, string next)
	{
		// A queued level sends the screen to Midgard instead of Menu and is cleared to −1 after
		// use.
		LevelData.QueuedLevel = queuedLevel;
		Host.StartScene("Language");
		Host.Frames(60);
		// Clicking one entry disables the other entries' colliders, and the scene stays for the
		// 70-frame fade before leaving.
		Click(GameObject.Find("german"), 0);
		Assert.False(GameObject.Find("french").collider.enabled);
		Assert.Equal("Language", Application.loadedLevelName);
		Host.Frames(70);
		Assert.Equal(next, Application.loadedLevelName);
		Assert.Equal("german", SaveGame.GetString("Language", ""));
		Assert.Equal("german", LanguageManager.CurrentLanguage);
		Assert.Equal(-1, LevelData.QueuedLevel);

		// Reloading Language with a saved choice passes straight on to Menu.
		Application.LoadLevel("Language");
		Host.Frames(2);
		Assert.Equal(new[] { "Language", "Menu" }, Host.LoadedScenes.GetRange(Host.LoadedScenes.Count - 2, 2));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LanguageSwitchStepsBothWaysSavesAndRefreshesTheTexts()
	{
		MainCamera();
		GameObject yes = Localized("yes");
		GameObject button = new GameObject("Languages");
		button.AddComponent<TextMesh>();
		button.AddComponent<BoxCollider>();
		button.AddComponent<UI_Text_Languages>().languageName = Program.Languages;
		Host.Frame();
		Assert.Equal("English", Text(button));
		Assert.Equal("Yes", Text(yes));

		// A left click steps from English to French. Two right clicks step back past English to
		// Russian, so the list wraps at its start.
		Click(button, 0);
		Assert.Equal("french", SaveGame.GetString("Language", ""));
		Assert.Equal("Français", Text(button));
		Assert.Equal("Oui", Text(yes));

		Click(button, 1);
		Click(button, 1);
		Assert.Equal("Russian", LanguageManager.CurrentLanguage);
		Assert.Equal("русский", Text(button));
		Assert.Equal("Да", Text(yes));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RefreshButtonShowsTheTextsInTheCurrentLanguage()
	{
		MainCamera();
		GameObject no = Localized("no");
		GameObject button = new GameObject("Refresh");
		button.AddComponent<BoxCollider>();
		button.AddComponent<UI_Text_RefreshLocalization>();
		LanguageManager.CurrentLanguage = "german";
		Host.Frame();
		// Changing the language alone leaves the text in German until the refresh button is
		// clicked.
		LanguageManager.CurrentLanguage = "Portuguese";
		Host.Frame();
		Assert.Equal("Nein", Text(no));
		Click(button, 0);
		Assert.Equal("Não", Text(no));
	}

	[Fact]
	public void YesNoTogglesItsSavedPreferenceAndShowsTheWord()
	{
		MainCamera();
		LanguageManager.CurrentLanguage = "spanish";
		GameObject option = new GameObject("VSync");
		// Kept inactive so the preference key is set before Awake.
		option.SetActive(false);
		option.AddComponent<TextMesh>();
		option.AddComponent<BoxCollider>();
		UI_Text_YesNo yesNo = option.AddComponent<UI_Text_YesNo>();
		yesNo.m_playerPreferenceString = "VSync";
		option.SetActive(true);
		Host.Frame();
		Assert.False(yesNo.YesIsTrue);

		Click(option, 0);
		Assert.Equal("yes", SaveGame.GetString("VSync", ""));
		Assert.Equal("Sí", Text(option));
		Assert.True(yesNo.YesIsTrue);

		// A second click toggles back, so the preference reads no and the word follows.
		Click(option, 0);
		Assert.Equal("no", yesNo.GetPreferenceValue());
		Assert.Equal("No", Text(option));
		Assert.False(yesNo.YesIsTrue);
	}

	[Theory]
	[InlineData("", false, "Language")]
	[InlineData("french", false, "PoemINTRO")]
	[InlineData("french", true, "Menu")]
	public void MessageGoesToLanguageUntilOneIsChosen(string saved, bool customLevel, string next)
	{
		// An empty saved language routes to Language. With one saved, the screen goes to the poem,
		// or to CustomLevelName when CustomLevel is set.
		SaveGame.SetString("Language", saved);
		Host.StartScene("Splash");
		GameObject screen = new GameObject("Message");
		screen.AddComponent<UI_Fader>();
		UI_Message message = screen.AddComponent<UI_Message>();
		message.fadeOutDuration = 1f;
		message.CustomLevel = customLevel;
		message.CustomLevelName = "Menu";
		Host.Frames(90);
		Assert.Equal("Splash", Application.loadedLevelName);
		Host.SetKey("space", true);
		Host.Frames(70);
		Assert.Equal(next, Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TokenMissingFromTheDataShowsItself()
	{
		// A token without an entry in the data is displayed as the token itself.
		GameObject text = Localized("world_Yggdrasil");
		Host.Frame();
		Assert.Equal("world_Yggdrasil", Text(text));
	}
}
