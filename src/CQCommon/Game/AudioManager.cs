/*
 * Audio facade on a persistent object. On Awake it has the IAudioSettings component on the same
 * GameObject run Init. Static play and volume methods forward to SoundManager, and sound effects
 * are looked up by number in a table that AddSFX fills.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;
using System.Collections.Generic;

namespace jp.co.Fentatro.CQCommon.Game
{
  //SE、BGM、Voiceなどのマネージャー
  public class AudioManager : SingletonDontDestroyOnLoadMonoBehaviour<AudioManager>{

    public static readonly string TYPE_SFX = "SFX";
    public static readonly string TYPE_SOUND = "Sound";
    private Dictionary<int,string> _dicSFX = new Dictionary<int, string>();
    private List<string> _dicSound = new List<string>();

    void Awake(){
      IAudioSettings settings = (IAudioSettings)GetComponent ( typeof( IAudioSettings ) );
      settings.Init ();
    }

    //登録したIDでAudioDataからSEの名前を取得
    public string getSFX (int no)
    {
      Debug.Log("AudioData No."+no+" clipName:"+ _dicSFX[no]);
      // Dictionary indexing throws KeyNotFoundException for an unregistered number, and the
      // Debug.Log above does the same lookup first.
      return _dicSFX [ no ];
    }

    public static void PlaySFX ( int no ) {
      SoundManager.PlaySFX( SingletonMonoBehaviour<AudioManager>.Instance.getSFX(no) );
    }

    public static void PlaySound ( string level ) {
      SoundManager.PlayConnection( level );
    }

    //全体の音量調整
    public static void SetVolume(float vol)
    {
      SoundManager.SetVolume( vol );
    }

    //BGMの音量調整
    public static void SetVolumeMusic(float vol)
    {
      SoundManager.SetVolumeMusic( vol );
    }

    //SEの音量調整
    public static void SetVolumeSFX(float vol)
    {
      SoundManager.SetVolumeSFX( vol );
    }

    //AudioDataにSEを登録する
    public void AddSFX ( int num, string name ) {
      // Dictionary.Add throws if the number is already registered, so each effect number maps to
      // one clip name.
      _dicSFX.Add ( num, name );
    }

    //AudioDataに背景音を登録する
    public void AddSound ( string name ) {
      // A list, so the same name can be added more than once; RemoveSound drops only the first
      // match.
      _dicSound.Add ( name );
    }

    public void RemoveSound ( string name ) {
      _dicSound.Remove ( name );
    }
  }
}
