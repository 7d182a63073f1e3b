/*
 * Persistent singleton holding one Font, set in the Inspector or replaced at runtime through
 * SetFont, for text components to read.
 */
namespace jp.co.Fentatro.CQCommon.Common {
	using UnityEngine;
	using jp.co.Fentatro.CQCommon.Common;

	/// <summary>
	/// FontHolderに登録したフォントを使用するクラス
	/// </summary>
	public class LocalizeFontHolder : SingletonDontDestroyOnLoadMonoBehaviour<LocalizeFontHolder> {
		[SerializeField]
		private Font font;

		public Font GetFont() {
			return font;
		}
		
		public void SetFont(Font font) {
			this.font = font;
		}
	}
}
