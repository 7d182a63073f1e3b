/*
 * Three enum values that separate a plain AudioClip from clips taken from SoundManager or a group.
 */
using UnityEngine;

namespace antilunchbox
{
    /// <summary>
    /// ClipType
    /// AudioClipの種類を列挙したENUM
    /// </summary>
    public enum ClipType
    {
        AudioClip,
        ClipFromSoundManager,
        ClipFromGroup
    }
}
