/*
 * Copies each Language sheet row's key and text into the inherited _dic lookup.
 */
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.MasterData;
using UnityEngine;

namespace jp.co.Fentatro.Momotaro.MasterData
{
	public class LanguageMaster : BaseLanguageMaster {
		public override void Init() {
			Entity_Language language = Resources.Load("MasterData/Language") as Entity_Language;

			foreach (Entity_Language.Param param in language.sheets[0].list) {
				_dic.Add(param.key, param.text);
			}
		}
	}
}
