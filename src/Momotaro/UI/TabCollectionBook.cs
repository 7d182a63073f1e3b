/*
 * Shows one tab of a collection book at a time by toggling four parallel lists of objects. For the
 * chosen index, its tab, background and on-button are shown and its off-button is hidden; every
 * other index gets the reverse. Start opens tab 0, and a tab click plays a sound before switching.
 */
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.CQCommon.Game;
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.Fentatro.Momotaro.UI
{
    public class TabCollectionBook : PopUpViewManager
    {
        // タブリスト
        [SerializeField]
        public List<GameObject> tabList;

        // 背景リスト
        [SerializeField]
        public List<GameObject> backgroundList;

        // タブ有効ボタンリスト
        [SerializeField]
        public List<GameObject> tabButtonList;

        // タブ無効ボタンリスト
        [SerializeField]
        public List<GameObject> tabButtonOffList;

        void Start()
        {
            Change(0);
        }

        void Update()
        {
        }

        /// <summary>
        /// タブクリック処理
        /// </summary>
        /// <param name="index">インデックス</param> 
        public void OnTabClick(int index)
        {
            AudioManager.PlaySFX(105);
            Change(index);
        }

        /// <summary>
        /// 切り替え
        /// </summary>
        /// <param name="index">インデックス</param> 
        protected void Change(int index)
        {
            // An empty tabList leaves every object untouched.
            if (tabList.Count > 0)
            {
                // backgroundList, tabButtonList and tabButtonOffList are indexed by the same i, so
                // each needs at least as many entries as tabList.
                for (int i = 0; i < tabList.Count; i++)
                {
                    // An index outside 0 to Count - 1 matches no entry, so every tab is hidden and
                    // every off-button shown; for example, Change(-1) deselects all tabs.
                    if (i == index)
                    {
                        tabList[i].SetActive(true);
                        backgroundList[i].SetActive(true);
                        tabButtonList[i].SetActive(true);
                        tabButtonOffList[i].SetActive(false);
                    }
                    else
                    {
                        tabList[i].SetActive(false);
                        backgroundList[i].SetActive(false);
                        tabButtonList[i].SetActive(false);
                        tabButtonOffList[i].SetActive(true);
                    }
                }
            }
        }
    }
}
