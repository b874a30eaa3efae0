/*
 * Binds keys to named actions and pushes their presses into MasterInput as a scene-persistent
 * singleton. Awake registers the instance, initialises SteamUnity, then loads saved bindings.
 * Update and FixedUpdate both poll the keys. Bindings are stored through SaveGame under
 * "KeyInput_" plus the action name.
 */
using UnityEngine;

public class KeyInput : MonoBehaviour
{
	private static KeyInput m_instance = null;
	public static KeyInput Instance
	{
		get
		{
			return m_instance;
		}
	}

	public KeyButton[] m_keyButtonList;

	void Awake ()
	{
		m_instance = this;
		DontDestroyOnLoad(m_instance.gameObject);
		SteamUnity.Init();
		LoadKeymap();
	}
	
	void Update ()
	{
		InternalUpdate(false);
	}

	void FixedUpdate()
	{
		InternalUpdate(true);
	}

	void InternalUpdate(bool fixedUpdate)
	{
		foreach(KeyButton keyButton in m_keyButtonList)
		{
			if(MasterInput.GetKey(keyButton.m_key))
			{
				// Continuous actions are set from both loops; one-shot actions only from Update,
				// so the physics loop never adds a second button-down.
				if(keyButton.m_continuousInput)
				{
					MasterInput.SetButton(keyButton.m_action);
				}

				else if(!keyButton.m_continuousInput && !fixedUpdate)
				{
					MasterInput.SetButtonDown(keyButton.m_action);
				}
			}
		}
	}

	public string GetKey(string action)
	{
		foreach(KeyButton keyButton in m_keyButtonList)
		{
			if(keyButton.m_action.Equals(action))
			{
				return keyButton.m_key;
			}
		}

		// Empty string means no binding has this action.
		return string.Empty;
	}

	public void SetKey(string action, string key)
	{
		foreach(KeyButton keyButton in m_keyButtonList)
		{
			if(keyButton.m_action.Equals(action))
			{
				// Every binding with this action changes, not just the first.
				keyButton.m_key = key;
			}
		}
	}

	public bool IsKeyUsed(string key)
	{
		foreach(KeyButton keyButton in m_keyButtonList)
		{
			if(keyButton.m_key.Equals(key))
			{
				return true;
			}
		}

		return false;
	}

	public void LoadKeymap()
	{
		foreach(KeyButton keyButton in m_keyButtonList)
		{
			string key = SaveGame.GetString("KeyInput_" + keyButton.m_action, keyButton.m_key);
			// The saved value falls back to the current key, and is normalised before use.
			keyButton.m_key = ResolveKey(key);
		}
	}

	public void SaveKeymap()
	{
		foreach(KeyButton keyButton in m_keyButtonList)
		{
			SaveGame.SetString("KeyInput_" + keyButton.m_action, keyButton.m_key, false);
		}
	}

	public static string ResolveKey(string key)
	{
		// Turns typed characters into key names, e.g. " " becomes "space"; other strings pass
		// through unchanged.
		switch(key)
		{
		case " ":
			key = "space";
			break;

		case "\b":
			key = "backspace";
			break;

		case "\r":
		case "\n":
			key = "enter";
			break;

		}

		return key;
	}

	[System.Serializable]
	public class KeyButton
	{
		public string m_action;
		public string m_key;
		public bool m_continuousInput;
	}
}
