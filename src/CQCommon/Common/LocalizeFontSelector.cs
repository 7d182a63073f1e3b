/*
 * On Start, gives the Text on the same object the font LocalizeFontHolder holds at that moment;
 * later SetFont calls do not update it.
 */
namespace jp.co.Fentatro.CQCommon.Common {
	using UnityEngine;
	using UnityEngine.UI;
	using jp.co.Fentatro.CQCommon.Common;

	/// <summary>
	/// 必要な言語のフォントを使用するクラス
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class LocalizeFontSelector : MonoBehaviour {
		private void Start() {
			Text text = GetComponent<Text>();
			text.font = LocalizeFontHolder.Instance.GetFont();
		}
	}
}
