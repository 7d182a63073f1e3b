/*
 * Base for the language master: looks up localized strings by key in a table that subclasses fill,
 * and can split one string into pages at each "##".
 */
using System;
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.MasterData {
    /// <summary>
    /// 言語用マスター
    /// </summary>
    public abstract class BaseLanguageMaster : Master {
        /// <summary>
        /// 多言語マスターテーブル
        /// </summary>
        protected Dictionary<string, string> _dic = new Dictionary<string, string>();

        /// <summary>
        /// シートの中に含む区切り文字を指定する（現状は、"##"で統一）
        /// </summary>
        private static readonly string PageDelimiter = "##";

        /// <summary>
        /// keyに紐づく文字列を多言語マスターデータから取得する
        /// </summary>
        /// <returns>keyに紐づく文字列</returns>
        /// <param name="key">キー</param>
        public string getText(string key) {
            if (_dic.ContainsKey(key)) {
                return _dic[key];
            } else {
                // A missing key yields null instead of an exception, so callers get null text.
                return null;
            }
        }

        /// <summary>
        /// keyに紐づく文字列を区切り文字で分割したものを配列にして返却する
        /// </summary>
        /// <returns>keyに紐づく文字列の配列</returns>
        /// <param name="key">キー</param>
        public string[] getPagedText(string key) {
            var textList = getText(key);
            // The key must exist, because a null from getText cannot be split; empty pieces are
            // dropped, so "a##b####c" gives three pages: a, b and c.
            return textList.Split(new string[] { PageDelimiter }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
