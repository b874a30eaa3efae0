// Stand-in for the Steam client API, not the real thing: remote files live in Application.persistentDataPath.
using System;
using System.IO;
using UnityEngine;

namespace Steamworks
{
	public static class SteamRemoteStorage
	{
		public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			using (FileStream stream = File.Create(Path.Combine(Application.persistentDataPath, pchFile)))
			{
				stream.Write(pvData, 0, cubData);
			}
			return true;
		}

		// Returns the number of bytes read, 0 when the file does not exist
		public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead)
		{
			string path = Path.Combine(Application.persistentDataPath, pchFile);
			if (!File.Exists(path))
			{
				return 0;
			}
			byte[] data = File.ReadAllBytes(path);
			int count = Math.Min(data.Length, cubDataToRead);
			Array.Copy(data, pvData, count);
			return count;
		}
	}
}
