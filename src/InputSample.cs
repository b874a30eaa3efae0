/*
 * Every frame, checks each button named in m_listenButtons through MasterInput for down, up and
 * held states, and logs each hit to the console and to a GUIText added in Start.
 */
using UnityEngine;

public class InputSample : MonoBehaviour
{
	public string[] m_listenButtons;

	void Start ()
	{
		this.gameObject.AddComponent<GUIText>();
	}

	void Update ()
	{
		foreach(string buttonName in m_listenButtons)
		{
			if(MasterInput.GetButtonDown(buttonName))
			{
				Debug.Log("Button " + buttonName + " Down");
				this.guiText.text += "\nButton " + buttonName + " Down";
			}

			if(MasterInput.GetButtonUp(buttonName))
			{
				Debug.Log("Button " + buttonName + " Up");
				this.guiText.text += "\nButton " + buttonName + " UP";
			}

			if(MasterInput.GetButton(buttonName))
			{
				Debug.Log("Button " + buttonName + " Press");
				this.guiText.text += "\nButton " + buttonName + " Press";
			}
		}

		// Every append begins with a newline, so the text is wiped once it splits into more than
		// ten parts.
		if(guiText.text.Split('\n').Length > 10)
		{
			guiText.text = string.Empty;
		}
	}
}
