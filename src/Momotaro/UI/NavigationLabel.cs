/*
 * Shows navigation text one line at a time. Assigning Navigations shows the first line, and each
 * OnNextNavigation call shows the next one. Once the list runs out, the object is hidden, and
 * IsProcess tells callers whether navigation is still running. In auto-deactivate mode, touches on
 * the panel are blocked and Update hides the object after four seconds; otherwise Update plays a
 * sound effect once for each line shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.Momotaro.Common;

namespace jp.co.Fentatro.Momotaro.UI{
	public class NavigationLabel : MonoBehaviour {

        // ナビゲーションを出現させて、ユーザの操作を受け付ける。操作回数は"1"である。終了時はSetActiveをfalseにする。
        // このクラス自体のゲームオブジェクトはSetActive = Trueになっていれば動作中。
        // 管理をやや複雑にしているのはページが２ページあるため。

        [SerializeField]
        public Text navi;
        [SerializeField]
        private GameObject panel;
        private List<string> navigations;
        // ５行文の行数
        private int index;

        // AutoDeactive時用
        private float current;
        /// <summary>
        /// Seconds before an auto-deactivating label hides itself; compared against current, which
        /// accumulates Time.deltaTime.
        /// </summary>
        private float delay = 4;

        private bool isAutoDeactive;// 終了処理系時にONにして自動終了する。ONの時は操作ブロック
        private bool isFirstPlaySFX;

        // ５行文のDataListを受け取る。
        public List<string> Navigations
        {
            get { return navigations; }
            set
            {
                // Resets to the first line and leaves index at 1, pointing at the next line to
                // show.
                navigations = value;
                index = 0;
                navi.text = navigations[index++];
            }
        }

        public bool IsProcess
        {
            get
            {
                if (IsAutoDeactive)
                {
                    return true;
                }
                else if(navigations == null)
                {
                    return false;
                }else if((navigations != null) && index > navigations.Count)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        // ５行文ではないNaviで終了処理で使用される。
        public bool IsAutoDeactive
        {
            get { return isAutoDeactive; }
            set
            {
                if(panel != null)
                {
                    if (value)
                    {
                        // With raycastTarget false the panel image stops catching touches, which
                        // is what blocks input while auto-deactivating.
                        panel.GetComponent<Image>().raycastTarget = false;
                    }
                    else
                    {
                        panel.GetComponent<Image>().raycastTarget = true;
                    }
                }
                isAutoDeactive = value;
            }
        }
        // Activeになった際に音を鳴らすかの判断を行う。
        public bool PlaySFX
        {
            get;set;
        }

        // Use this for initialization
        void Start () {
            if (IsAutoDeactive) {
                current = 0;
            }else
            {
                isFirstPlaySFX = false;
            }
        }
	    
		// Update is called once per frame
		void Update () {
			if(IsAutoDeactive)
            {
                current += Time.deltaTime;
                // Once more than 4 seconds have passed, the mode is switched off (re-enabling
                // touches), the object is hidden and the timer is cleared for the next use.
                if (delay < current)
                {
                    IsAutoDeactive = false;
                    this.gameObject.SetActive(false);
                    current = 0;
                }
            }
            else if(PlaySFX && !isFirstPlaySFX)
            {
                isFirstPlaySFX = true;
                AudioManager.SetVolumeSFX(StoryDataManager.Instance.Volume);
                AudioManager.PlaySFX(107);
            }
        }
        
        // ナビゲーションの進行。一行ごとナビゲーションを進める。
        public void OnNextNavigation()
        {
            // Advancing is ignored while the scene's FlasherProcess is true or auto-deactivate is
            // on.
            if(((InGameSceneManager)BaseInGameSceneManager.Instance).FlasherProcess)
            {
                return;
            }
            if (IsAutoDeactive)
            {
                return;
            }
            else
            {
                if (index < navigations.Count)
                {
                    this.gameObject.SetActive(true);
                    navi.text = navigations[index];

                }
                else
                {
                    this.gameObject.SetActive(false);
                }
                // index moves on even when the object is hidden, which is what lets IsProcess turn
                // false.
                index++;
                isFirstPlaySFX = false;
                PlaySFX = true;
            }
        }
    }

}
