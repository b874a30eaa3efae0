/*
 * Static holder of the saved keys and values. Set with noSaving false saves at once; Save writes
 * every key and value to bytes and hands them to the delegate (SteamUnity writes them to the Steam
 * cloud); Load puts back the bytes that SteamUnity read.
 */
using System.Collections.Generic;
using System.IO;

public static class SaveGame
{
	public delegate void SavegameDelegate(byte[] data);

	private static Dictionary<string, object> m_values = new Dictionary<string, object>();
	private static SavegameDelegate m_savegameDelegate;

	public static void SetSavegameDelegate(SavegameDelegate d)
	{
		m_savegameDelegate = d;
	}

	public static int GetInt(string key, int defaultValue)
	{
		object value;
		return m_values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
	}

	public static float GetFloat(string key, float defaultValue)
	{
		object value;
		return m_values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
	}

	public static string GetString(string key, string defaultValue)
	{
		object value;
		return m_values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
	}

	public static void SetInt(string key, int value, bool noSaving)
	{
		Set(key, value, noSaving);
	}

	public static void SetFloat(string key, float value, bool noSaving)
	{
		Set(key, value, noSaving);
	}

	public static void SetString(string key, string value, bool noSaving = false)
	{
		Set(key, value, noSaving);
	}

	private static void Set(string key, object value, bool noSaving)
	{
		m_values[key] = value;
		if (!noSaving)
		{
			Save();
		}
	}

	public static void DeleteKey(string key)
	{
		m_values.Remove(key);
	}

	public static void DeleteAll()
	{
		m_values.Clear();
	}

	public static void Save()
	{
		if (m_savegameDelegate == null)
		{
			return;
		}
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(m_values.Count);
		foreach (KeyValuePair<string, object> pair in m_values)
		{
			writer.Write(pair.Key);
			if (pair.Value is int)
			{
				writer.Write('i');
				writer.Write((int)pair.Value);
			}
			else if (pair.Value is float)
			{
				writer.Write('f');
				writer.Write((float)pair.Value);
			}
			else
			{
				writer.Write('s');
				writer.Write((string)pair.Value);
			}
		}
		m_savegameDelegate(stream.ToArray());
	}

	// Replaces every key and value with those of a saved game; bytes past the saved ones are ignored
	public static void Load(byte[] data)
	{
		m_values.Clear();
		BinaryReader reader = new BinaryReader(new MemoryStream(data));
		for (int count = reader.ReadInt32(); count > 0; count--)
		{
			string key = reader.ReadString();
			char type = reader.ReadChar();
			if (type == 'i')
			{
				m_values[key] = reader.ReadInt32();
			}
			else if (type == 'f')
			{
				m_values[key] = reader.ReadSingle();
			}
			else
			{
				m_values[key] = reader.ReadString();
			}
		}
	}
}
