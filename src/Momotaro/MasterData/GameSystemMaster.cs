/*
 * Loads the GameSystem sheet into a dictionary from key to row, then reads single settings from it
 * by name, taking each from the row's int_value column.
 */
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.MasterData;
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.Fentatro.Momotaro.MasterData
{
	public class GameSystemMaster : BaseGameSystemMaster {
		/// <summary> 広告動画取得チェック間隔 </summary>
		public int adMoviePlayInterval;		
		/// <summary> 広告動画取得チェックURL </summary>
		public string adMovieEnableCheckUrl;

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Init() {
			Entity_GameSystem master = Resources.Load("MasterData/GameSystem") as Entity_GameSystem;

			/// キー、対象文字を辞書化
			/// CAUTION: シート上に混在する型を吸収する為にキー値を直接指定
			Dictionary<string, Entity_GameSystem.Param> dic = new Dictionary<string, Entity_GameSystem.Param>();
			foreach (Entity_GameSystem.Param param in master.sheets[0].list) {
				// Keys must be unique, because Dictionary.Add throws on a repeated key.
				dic.Add(param.key, param);
			}
			
			// If a key is missing from the sheet, the indexer throws KeyNotFoundException.
			maxLevel = dic["maxLevel"].int_value;
			adMoviePlayInterval = dic["adMoviePlayInterval"].int_value;
		}
	}
}
