/*
 * Reads the sound master data asset and registers every row with SoundManager and AudioManager.
 * SFX rows create their group on demand, load a clip once per clip name and map the row id to that
 * clip name. BGM and voice rows append their clip to the group's SoundConnection, and the
 * connection is rebuilt and re-registered row by row.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Game;

namespace jp.co.Fentatro.Momotaro.Game
{
    public class AudioSettings : MonoBehaviour, IAudioSettings
    {
        public virtual void Init()
        {
            Debug.Log("AudioDataMaster Init.");
           
            // The as-cast yields null if the asset is missing or of another type, and json.sheets
            // then throws. Only the first sheet is read.
            Entity_audio json = Resources.Load("MasterData/Sounds") as Entity_audio;

            foreach (Entity_audio.Param e in json.sheets[0].list)
            {
                if (e.type == AudioManager.TYPE_SFX)
                {
                    // SE
                    if (!SoundManager.GroupNameIsValid(e.group))
                    {
                        SoundManager.CreateSFXGroup(e.group);
                    }
                    if (!SoundManager.ClipNameIsValid(e.clipname))
                    {
                        AudioClip ac = SoundManager.Load(e.clipname, e.path);
                        // The clip is loaded and stored only for a clip name not yet known, so
                        // rows that share a clip name reuse the first load.
                        SoundManager.SaveSFX(SoundManager.Load(e.clipname, e.path), e.group);
                    }
                    // Runs for every SFX row, even when the clip was already registered, so
                    // several ids can point at one clip.
                    AudioManager.Instance.AddSFX(e.id, e.clipname);
                }
                else if (e.type == AudioManager.TYPE_SOUND)
                {
                    // サウンド（BGM、VOICE）
                    AudioClip clip = SoundManager.Load(e.clipname, e.path);
                    // Gives the existing connection for this group, or null when the group has
                    // none yet.
                    SoundConnection sc = SoundManager.GetSoundConnectionForThisLevel(e.group);
                    AudioClip[] clips = null;
                    if (sc == null)
                    {
                        clips = new AudioClip[1];
                        clips[0] = clip;
                    }
                    else
                    {
                        // Existing clips are copied first and the new clip goes last. For example,
                        // a group holding 2 clips gets a 3-slot array with this row's clip at
                        // index 2, so play order follows row order.
                        clips = new AudioClip[sc.soundsToPlay.Count + 1];
                        sc.soundsToPlay.CopyTo(clips);
                        clips[sc.soundsToPlay.Count] = clip;
                    }
                    sc = new SoundConnection(e.group, clips);

                    // The old connection and the AudioManager entry are removed before the rebuilt
                    // one is added, so each group is registered once.
                    int already = SoundManager.SoundConnectionsContainsThisLevel(e.group);
                    if (already != -1)
                    {
                        SoundManager.RemoveSoundConnectionForLevel(e.group);
                        AudioManager.Instance.RemoveSound(e.group);
                    }
                    SoundManager.AddSoundConnection(sc);

                    AudioManager.Instance.AddSound(e.group);
                }
            }
        }
    }
}
