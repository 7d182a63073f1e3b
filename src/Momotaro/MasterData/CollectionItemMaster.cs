/*
 * Loads the collection item sheet into a two-level lookup keyed by level and then by route. It
 * builds one CollectionItem per row and counts the rows it keeps.
 */
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.MasterData;
using System.Collections.Generic;
using UnityEngine;
using jp.co.Fentatro.Momotaro.Game;

namespace jp.co.Fentatro.Momotaro.MasterData
{
	public class CollectionItemMaster : BaseCollectionItemMaster {
		public override void Init() {
			Entity_CollectionItem master = Resources.Load("MasterData/CollectionItem") as Entity_CollectionItem;

			items = new Dictionary<int, Dictionary<StoryRouteManager.Route, BaseCollectionItem>>();
			foreach (Entity_CollectionItem.Param param in master.sheets[0].list) {
				if (!items.ContainsKey(param.Level)) {
					items[param.Level] = new Dictionary<StoryRouteManager.Route, BaseCollectionItem>();
				}

				// The sheet's integer Route is cast straight to the enum.
				StoryRouteManager.Route route = (StoryRouteManager.Route)param.Route;
				BaseCollectionItem item = new CollectionItem(param);
				// A second row for the same level and route is logged and skipped, so the first
				// row wins and count is not raised.
				if (items[param.Level].ContainsKey(route)) {
					Debug.LogError("collection master load error. level[" + param.Level + "] route[" + route + "] is exist.");
				}
				else {
					items[param.Level].Add(route, item);
					count++;
				}
			}
		}

	}
}
