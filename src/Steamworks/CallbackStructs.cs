/*
 * Declares structs whose sequential, 4-byte-packed layout matches Steam's native callback data, so
 * marshaled payloads can be read into them. Each callback struct carries its identifier both in
 * CallbackIdentity and in k_iCallback. CallbackMsg_t is the envelope: m_iCallback selects the
 * struct, and m_pubParam points at m_cubParam payload bytes.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Steamworks
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [CallbackIdentity(1013)]
    public struct AppProofOfPurchaseKeyResponse_t
    {
        public const int k_iCallback = 1013;
        public EResult m_eResult;
        public uint m_nAppID;
        /// <summary>
        /// Marshaled as a fixed inline buffer of 64 characters, so the string holds at most 63
        /// before the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string m_rgchKey;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [CallbackIdentity(210)]
    public struct AssociateWithClanResult_t
    {
        public const int k_iCallback = 210;
        public EResult m_eResult;
    }

    /// <summary>
    /// Values follow declaration order, starting at 0 for AudioPlayback_Undefined.
    /// </summary>
    public enum AudioPlayback_Status
    {
        AudioPlayback_Undefined,
        AudioPlayback_Playing,
        AudioPlayback_Paused,
        AudioPlayback_Idle
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [CallbackIdentity(334)]
    public struct AvatarImageLoaded_t
    {
        public const int k_iCallback = 334;
        public CSteamID m_steamID;
        public int m_iImage;
        public int m_iWide;
        public int m_iTall;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct CallbackMsg_t
    {
        public int m_hSteamUser;
        public int m_iCallback;
        public IntPtr m_pubParam;
        public int m_cubParam;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [CallbackIdentity(705)]
    public struct CheckFileSignature_t
    {
        public const int k_iCallback = 705;
        public ECheckFileSignature m_eCheckFileSignature;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [CallbackIdentity(335)]
    public struct ClanOfficerListResponse_t
    {
        public const int k_iCallback = 335;
        public CSteamID m_steamIDClan;
        public int m_cOfficers;
        /// <summary>
        /// Held as a byte so the field stays one byte wide; a C# bool would marshal as four bytes.
        /// </summary>
        public byte m_bSuccess;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [CallbackIdentity(113)]
    public struct ClientGameServerDeny_t
    {
        public const int k_iCallback = 113;
        public uint m_uAppID;
        public uint m_unGameServerIP;
        public ushort m_usGameServerPort;
        /// <summary>
        /// Kept as a 16-bit integer, so the field width stays fixed at two bytes.
        /// </summary>
        public ushort m_bSecure;
        public uint m_uReason;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [CallbackIdentity(211)]
    public struct ComputeNewPlayerCompatibilityResult_t
    {
        public const int k_iCallback = 211;
        public EResult m_eResult;
        public int m_cPlayersThatDontLikeCandidate;
        public int m_cPlayersThatCandidateDoesntLike;
        public int m_cClanPlayersThatDontLikeCandidate;
        public CSteamID m_SteamIDCandidate;
    }
}
