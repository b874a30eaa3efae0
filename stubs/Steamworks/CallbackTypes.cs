// Stand-in for the Steam client API (the types the callback structs name), not the real thing.
using System;

namespace Steamworks
{
	[AttributeUsage(AttributeTargets.Struct)]
	public class CallbackIdentityAttribute : Attribute
	{
		public CallbackIdentityAttribute(int callbackNum)
		{
		}
	}

	public enum EResult
	{
		k_EResultOK = 1
	}

	public enum ECheckFileSignature
	{
	}

	public struct CSteamID
	{
		public ulong m_SteamID;
	}
}
