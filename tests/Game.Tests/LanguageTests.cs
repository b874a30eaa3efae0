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

	// a press and a release of a mouse button over the object
	static void Click(GameObject go, int button)
	{
		Host.MousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
		Host.SetMouseButton(button, true);
		Host.Frame();
		Host.SetMouseButton(button, false);
		Host.Frame();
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

		Click(option, 0);
		Assert.Equal("no", yesNo.GetPreferenceValue());
		Assert.Equal("No", Text(option));
		Assert.False(yesNo.YesIsTrue);
	}

	[Fact]
	public void TokenMissingFromTheDataShowsItself()
	{
		GameObject text = Localized("world_Yggdrasil");
		Host.Frame();
		Assert.Equal("world_Yggdrasil", Text(text));
	}
}
