// Stand-in for the engine's Resources (not the real engine): blank placeholders, text read from a Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal string m_text;
		public string text { get { return m_text; } }
	}

	public static class Resources
	{
		static Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
		static readonly string[] s_textExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv" };

		static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>
		/// Here only a text asset can come back null; Unity gives null for any path with no asset,
		/// but this stub makes a blank object of any other type whatever the path.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			string key = type.Name + ":" + path;
			Object asset;
			if (s_loaded.TryGetValue(key, out asset)) return asset;
			if (type == typeof(TextAsset))
			{
				foreach (string ext in s_textExtensions)
				{
					string file = Path.Combine(Folder, path + ext);
					if (File.Exists(file)) asset = new TextAsset { m_text = File.ReadAllText(file) };
				}
				if (asset == null) return null;
			}
			else if (type == typeof(GameObject)) asset = GameObject.Prefab();
			else asset = (Object)Activator.CreateInstance(type);
			asset.name = Path.GetFileName(path);
			s_loaded[key] = asset;
			return asset;
		}

		public static Object[] LoadAll(string path)
		{
			List<Object> assets = new List<Object>();
			string dir = Path.Combine(Folder, path);
			if (Directory.Exists(dir))
				foreach (string file in Directory.GetFiles(dir))
					assets.Add(new TextAsset { name = Path.GetFileNameWithoutExtension(file), m_text = File.ReadAllText(file) });
			return assets.ToArray();
		}
	}
}
