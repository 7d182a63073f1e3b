/*
 * Splits story text on the delimiters "##" and ":", dropping empty pieces. It can also rejoin the
 * "##" pieces with newlines so the text reads as separate lines.
 */
using System;

namespace jp.co.Fentatro.Momotaro.Common
{
	/// <summary>
	/// 文字列ユーティリティ
	/// </summary>
	public class StringUtils
	{
        /// <summary>
        /// フォーマットを使用せずにデータを処理を記述するための区切り文字
        /// </summary>
        private static readonly string indexDelimiter = ":";

        /// <summary>
        /// フォーマットを使用せずにデータを処理を記述するための区切り文字
        /// </summary>
        private static readonly string storyDelimiter = "##";

        /// <summary>
        /// さばよみ文字列から配列を取得する。
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static string[] SplitStory(string target)
        {
            string[] spritters        = { storyDelimiter };
            // RemoveEmptyEntries drops pieces from leading, trailing or doubled delimiters, so
            // "A####B##" gives ["A","B"]. Text with no delimiter comes back as one element, and an
            // empty string as an empty array.
            string[] descriptionArray = target.Split(spritters, 
                StringSplitOptions.RemoveEmptyEntries);
            return descriptionArray;
        }

        /// <summary>
        /// さばよみ文字列を分解する。
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static string[] SplitIndex(string target)
        {
            string[] spritters        = { indexDelimiter };
            // Same rule with ":", so "3:10" gives ["3","10"].
            string[] descriptionArray = target.Split(spritters, StringSplitOptions.RemoveEmptyEntries);
            return descriptionArray;
        }

        /// <summary>
        /// テキストを順番に変更することができる文字列に変更する。
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string ConvertSpritText(string text)
        {
            string[] words = { storyDelimiter };
            string[] splitText = text.Split(words, StringSplitOptions.RemoveEmptyEntries);
            // For example, "Hi##There" becomes "Hi\nThere"; the joined text has no trailing
            // newline.
            string joinText = string.Join("\n", splitText);
            return joinText;
        }
    }
}
