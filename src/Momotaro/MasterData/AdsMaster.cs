using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.MasterData;
using jp.co.Fentatro.Momotaro.Game;
using UnityEngine;

namespace jp.co.Fentatro.Momotaro.MasterData
{
	public class AdsMaster : BaseAdsMaster {
		
		public override void Init() {
			Entity_Ads ads = Resources.Load("MasterData/Ads") as Entity_Ads;

			{
				_dic.Add("googleanalytics", new IdSet("xxxx", "xxxx"));
			}
			foreach (Entity_Ads.Param param in ads.sheets[0].list) {
				#if UNITY_ANDROID
				if (Version.IsProd()) {
					_dic.Add(param.key, new IdSet(param.and_android_id, param.and_android_id));
				}
				else {
					_dic.Add(param.key, new IdSet(param.and_android_id, param.and_android_id));
				}
				#elif UNITY_IOS
				if (Version.IsProd()) {
					_dic.Add(param.key, new IdSet(param.ios_iphone_id, param.ios_ipad_id));
				}
				else {
					_dic.Add(param.key, new IdSet(param.and_android_id, param.and_android_id));
				}
				#endif
			}
		}
	}
}
