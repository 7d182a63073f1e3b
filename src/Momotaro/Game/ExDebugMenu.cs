/*
 * Debug actions for testing progression and resets. ForceMaxLevelUp feeds MaxExp until the top
 * level, adds nine stage clears, closes child popups, ends the tutorial, adds an item and unlocks
 * the menu. ForceLevelUp gives one MaxExp step, unlocks the menu and closes popups. DeleteData
 * wipes saved prefs and play data, then reloads and restarts the game.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.CQCommon.UI;
using UnityEngine.SceneManagement;

namespace jp.co.Fentatro.Momotaro.Game
{
    public class ExDebugMenu : MonoBehaviour
    {
        public void ForceMaxLevelUp()
        {
            GameLevelManager gl = SingletonMonoBehaviour<GameLevelManager>.Instance;
            int maxExp = SingletonMonoBehaviour<GameLevelManager>.Instance.MaxExp;
            // The loop ends only once AddExp brings Level to MaxLevel. maxExp was read before the
            // loop, so later changes to MaxExp are not seen. At max level nothing is added.
            while (gl.Level != gl.MaxLevel)
            {
                SingletonMonoBehaviour<GameLevelManager>.Instance.AddExp(maxExp);
                // The gauge target rises by the same amount, so the on-screen bar follows the
                // granted experience.
                SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.AddExpGaugeTargetExp(maxExp);
            }

            // Adds 9 to StageClearCount one step at a time through its setter.
            for (int i = 0; i < 9; i++) {
                SingletonMonoBehaviour<StoryDataManager>.Instance.StageClearCount += 1;
            }

            // Only PopUpViewManager components under this object are closed.
            var popups = this.GetComponentsInChildren<PopUpViewManager>();
            foreach (var popup in popups) {
                popup.Close();
            }

            SingletonMonoBehaviour<StoryDataManager>.Instance.IsTutorial = false;
            SingletonMonoBehaviour<StoryDataManager>.Instance.AddItem();
            ((InGameSceneManager)SingletonMonoBehaviour<BaseInGameSceneManager>.Instance).SetAllActiveMenu();
        }

        public void ForceLevelUp()
        {
            GameLevelManager gl = SingletonMonoBehaviour<GameLevelManager>.Instance;
            int maxExp = SingletonMonoBehaviour<GameLevelManager>.Instance.MaxExp;

            SingletonMonoBehaviour<GameLevelManager>.Instance.AddExp(maxExp);
            SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.AddExpGaugeTargetExp(maxExp);
            
            ((InGameSceneManager)SingletonMonoBehaviour<BaseInGameSceneManager>.Instance).SetAllActiveMenu();

            var popups = this.GetComponentsInChildren<PopUpViewManager>();
            foreach (var popup in popups)
            {
                popup.Close();
            }
        }

        public void DeleteData() {
            // Stored prefs are wiped first and in-memory data next. Load and RestartGame then
            // rebuild from the emptied state.
            PlayerPrefs.DeleteAll();
            Debug.Log("Delete All Data Of PlayerPrefs!!");
            PlayDataManager.Instance.Data.Clear();
            SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.Load();
            SingletonMonoBehaviour<BaseInGameSceneManager>.Instance.RestartGame();
        }
    }
}
