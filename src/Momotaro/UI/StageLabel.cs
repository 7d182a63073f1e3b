/*
 * Rewrites its Text every frame with the current stage number, or with a clear label once the
 * level reaches the maximum.
 */
using UnityEngine;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.MasterData;
using jp.co.Fentatro.Momotaro.Game;

namespace jp.co.Fentatro.Momotaro.UI
{
    public class StageLabel : MonoBehaviour
    {

        void Start()
        {


        }

		void Update ()
		{
			Text label = GetComponent<Text>();
			int current = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;
			if ( current < SingletonMonoBehaviour<GameLevelManager>.Instance.MaxLevel )
			{

				if ( SingletonMonoBehaviour<StoryDataManager>.Instance.CheckUsedAnItem )
				{
					// When CheckUsedAnItem is set, the shown number is one lower, so level 5 shows
					// Stage:4.
					current--;
				}

				label.text = "Stage:" + current;

			}
			else
			{
				label.text = "Stage:Clear";

			}


		}

	}

}
