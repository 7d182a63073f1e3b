/*
 * Loads the Stage sheet into two views: items, keyed by level and then route, and StageItems,
 * keyed by level alone. Each row becomes a StageItem, and count tracks the rows accepted into
 * items.
 */
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.MasterData;
using System.Collections.Generic;
using UnityEngine;
using jp.co.Fentatro.Momotaro.Game;

namespace jp.co.Fentatro.Momotaro.MasterData
{
	public class StageMaster : BaseStageMaster {

		private Dictionary<int, BaseStageItem> stageItems = new Dictionary<int, BaseStageItem>();

		/// <summary>
		/// Returns the dictionary filled during Init; it stays empty until Init runs.
		/// </summary>
		public Dictionary<int, BaseStageItem> StageItems {
			get {
				return stageItems;
			}
		}

		public override void Init() {
			Entity_Stage master = Resources.Load("MasterData/Stage") as Entity_Stage;

			items = new Dictionary<int, Dictionary<StoryRouteManager.Route, BaseStageItem>>();
			foreach (Entity_Stage.Param param in master.sheets[0].list) {
				if (!items.ContainsKey(param.Level)) {
					items[param.Level] = new Dictionary<StoryRouteManager.Route, BaseStageItem>();
				}
				
				StoryRouteManager.Route route = (StoryRouteManager.Route)param.Route;
				BaseStageItem item = new StageItem(param);
				// A repeated level and route pair is logged and dropped. The first row is kept,
				// and count and StageItems are left unchanged.
				if (items[param.Level].ContainsKey(route)) {
					Debug.LogError("stage master load error. level[" + param.Level + "] route[" + route + "] is exist.");
				}
				else {
					items[param.Level].Add(route, item);
					// StageItems is looked up by level alone, so it keeps the first route listed for a level.
					if (!stageItems.ContainsKey(param.Level)) {
						stageItems.Add(param.Level, item);
					}
					count++;
				}
			}
		}

	}
}
