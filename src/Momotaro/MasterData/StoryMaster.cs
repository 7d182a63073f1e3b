/*
 * Builds one StoryItem per row of the Story sheet and stores it by level, with count tracking how
 * many were added.
 */
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.MasterData;
using System.Collections.Generic;
using UnityEngine;
using jp.co.Fentatro.Momotaro.Game;

namespace jp.co.Fentatro.Momotaro.MasterData
{
	/// <summary>
	/// ストーリーマスターデータ
	/// </summary>
	public class StoryMaster : Master
	{		
		protected Dictionary<int, StoryItem> items;
		/// <summary>storyitemの数。</summary>
		protected int count;

		public Dictionary<int, StoryItem> Items {
			get {
				return items;
			}
		}

		public int Count {
			get {
				return count;
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Init() {
			Entity_Story master = Resources.Load("MasterData/Story") as Entity_Story;

			items = new Dictionary<int, StoryItem>();
			foreach (Entity_Story.Param param in master.sheets[0].list) {
				StoryItem item = new StoryItem(param);
				// Rows are keyed by Level, not Id. A repeated level makes Add throw
				// ArgumentException, and count is raised only after a successful add.
				items.Add(param.Level, item);
				count++;
			}
		}
	}
}
