// The language chosen for the texts; "" until one is chosen. The saved choice is read on first use.
public static class LanguageManager
{
	private static string ms_currentLanguage;

	public static string CurrentLanguage
	{
		get
		{
			if (ms_currentLanguage == null)
				ms_currentLanguage = SaveGame.GetString("Language", string.Empty);
			return ms_currentLanguage;
		}
		set { ms_currentLanguage = value; }
	}
}
