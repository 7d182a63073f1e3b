/*
 * Persistent singleton for app-wide state, here a first-boot flag and a GameTimer. Both are loaded
 * from and saved to PlayData under the class's full name through the IPlayDataControl cycle.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jp.co.Fentatro.CQCommon.Game
{
  using jp.co.Fentatro.CQCommon.Common;

  ///　ゲーム側で状態を管理したい場合のテスト用マネージャー
  ///　ゲーム中ユニークで保持したい情報をここで定義
  public class ApplicationStateManager : SingletonDontDestroyOnLoadMonoBehaviour<ApplicationStateManager>, IPlayDataControl {
    protected bool isFirstBoot;
    protected GameTimer gameTimer;

    public virtual void LoadData(PlayData data)
    {
      string name = GetType ().FullName;
      // Defaults to true, so a player with no saved entry is treated as booting for the first
      // time.
      isFirstBoot = data.Load (name, "isFirstBoot", true);
      gameTimer = data.Load (name, "gameTimer", new GameTimer ());
      //ここから下を新規追加を繰り返してけば良いはずです
    }

    public virtual void SaveData()
    {
      var dataManager = SingletonMonoBehaviour<PlayDataManager>.Instance;
      string name = GetType ().FullName;
      dataManager.Save (
        name,
        new Dictionary<string, object>() {
          {"isFirstBoot",isFirstBoot},
          {"gameTimer",gameTimer}
          //ここから下を新規追加を繰り返してけば良いはずです
        }
      );
    }

    public bool IsFirstBoot()
    {
      return isFirstBoot;
    }

    public void SetEndOfFirstBoot()
    {
      // Clears the flag, restarts the timer and saves right away, so the change outlives a
      // restart.
      isFirstBoot = false;
      gameTimer.ResetTimer ();
      SaveData ();
    }
  }
}
