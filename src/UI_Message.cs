/*
 * Shows a message as screen text while the next scene loads in the background with activation held
 * back. The scene is revealed only after a timeout or a key press, once the fade-out on the same
 * object's UI_Fader has finished.
 */
using UnityEngine;
using System.Collections;

public class UI_Message : MonoBehaviour
{
    public Color fadeTo = new Color(0f, 0f, 0f, 1f);
    public float timeDuration = 5f;
    public string message = "The following footage represents a game under early development";
    public float fadeOutDuration;
    private float timer = 0f;
    public TextAnchor m_textAnchor;
    public TextAlignment m_textAlignment;
    public Font m_font;
    public Color m_fontColor;
    public int m_fontSize;
    public FontStyle m_fontStyle;
    public float m_depth;
    public bool CustomLevel;
    public string CustomLevelName;
    public bool checkForLanguage;

    private AsyncOperation async;
    private UI_Fader m_fader;
    private bool m_keyWasPressed;

    // Use this for initialization
    void Start ()
    {
        // Creates a text object at the centre of the viewport, which is where GUIText positions
        // are expressed.
        Screen.showCursor = false;

        //initialize some values
        m_keyWasPressed = false;

        //generate GUI text
        GameObject myText = new GameObject("Text");
		myText.transform.position = new Vector3(0.5f, 0.5f, m_depth);
		myText.transform.localScale = Vector3.zero;
		myText.AddComponent<GUIText>();
		myText.guiText.text = message;
		myText.guiText.font = m_font;
		myText.guiText.fontSize = m_fontSize;
		myText.guiText.fontStyle = m_fontStyle;
		myText.guiText.color = m_fontColor;
		myText.guiText.alignment = m_textAlignment;
		myText.guiText.anchor = m_textAnchor;

        //start background coroutine
        m_fader = this.gameObject.GetComponent<UI_Fader>();
        // The coroutine is started after m_fader is assigned. Update relies on the fader from its
        // first frame onward.
        StartCoroutine("LoadLevel");
    }
    void Update()
    {
        // get mouse/key input
        timer += Time.deltaTime;
        // After the timeout or any key, StartFade is called again on every later frame, because
        // the condition stays true.
        if (timer >= timeDuration || MasterInput.anyKeyDown)
        {
            //start fade out
            m_fader.StartFade(fadeTo, fadeOutDuration);
            m_keyWasPressed = true;
        }

        // activate level loaded by coroutine above
        if (!m_fader.isFading && m_keyWasPressed)
        {
            ActivateLevel();
        }
    }

    IEnumerator LoadLevel()
    {
        // When LevelData.GetLanguage returns an empty string, the scene named Language loads.
        // Otherwise it loads the next build index, or CustomLevelName when CustomLevel is set.
        if (LevelData.GetLanguage() == string.Empty)
        {
			async = Application.LoadLevelAsync("Language");
        }
        else if (!CustomLevel)
        {
			async = Application.LoadLevelAsync(Application.loadedLevel + 1);
        }
        else
        {
			async = Application.LoadLevelAsync(CustomLevelName);
        }
		// Loading continues, but the scene stays inactive until ActivateLevel sets this flag to
		// true.
		async.allowSceneActivation = false;
        yield return async;
    }

    void ActivateLevel()
    {
		async.allowSceneActivation = true;
    }
}
