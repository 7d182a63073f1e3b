/*
 * Notice popup with a single text. Awake blanks the text and Start fills it from the language
 * master's clear_infomation entry, so the label never shows its editor text between the two.
 * Closing and the other popup behaviour come from the base class.
 */
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.MasterData;
using UnityEngine;
using UnityEngine.UI;

namespace jp.co.Fentatro.CQCommon.UI {
    /// <summary>
    /// ユーザーの操作方法を確認する（お知らせパネル）ポップアップ
    /// </summary>
    public class ClearInfomation : PopUpViewManager {
        /// <summary>
        /// お知らせ部
        /// </summary>
        [SerializeField]
        private Text infomation;

        /// <summary>
        /// テキストを初期化する
        /// </summary>
        private void Awake() {
            infomation.text = string.Empty;
        }

        /// <summary>
        /// 各テキストに多国化情報を反映
        /// </summary>
        private void Start() {
            var _language = SingletonMonoBehaviour<MasterDataManager>.Instance.Language;
            infomation.text = _language.getText("clear_infomation");
        }
    }
}
