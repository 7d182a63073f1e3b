/*
 * Spawns one model per collection entry onto the bookshelf at Start, numbering them 0, 1, 2 and so
 * on in the order CollectionItems is enumerated. It keeps static maps from that number to the
 * spawned object and from level and route to the number. Every model after the first is moved
 * vertically so its bounds center matches the first one's. Static methods let other code switch a
 * model between its normal and zombie appearance, or start a looping spin, by number or by level
 * and route. Because the maps are static and cleared only in Start, they describe whichever
 * instance ran Start last.
 */
using UnityEngine;
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;

namespace jp.co.Fentatro.CQCommon.Game
{
	public class CollectionBookCharacter : MonoBehaviour
	{
		[SerializeField]
		TargetSpowner targetSpowner;

        // 本棚にいるキャラ一覧
        private static Dictionary<int, GameObject> _bookCharaList = new Dictionary<int, GameObject>();

        // 当該画像をどの本棚にいるものとするか
        // level -> ルート 
        private static Dictionary<int, Dictionary<StoryRouteManager.Route, int>> _noMap = new Dictionary<int, Dictionary<StoryRouteManager.Route, int>>();

		void Start()
		{
            // Clearing first keeps Dictionary.Add from throwing on keys left by an earlier Start.
            _bookCharaList.Clear();
            _noMap.Clear();
            int no = 0;
            float headY = 0;
            foreach (var collection in CollectItemManager.Instance.CollectionItems)
            {
                foreach (var item in collection.Value.Values)
                {
                    GameObject obj = targetSpowner.CollectionBookSpown(item, no);
                    // Example: if the first model's bounds center is at y 1.2 and a later one's is
                    // at 0.9, the later one is moved up by 0.3.
                    Vector3 bounds = obj.GetMeshHierarchyBounds().center;
                    if (no == 0)
                    {
                        headY = bounds.y;
                    }
                    else
                    {
                        // 高さの差異をなくす
                        obj.transform.position += new Vector3(0, headY - bounds.y, 0);
                    }

                    _bookCharaList.Add(no, obj);
                    if (!_noMap.ContainsKey(item.Level))
                    {
                        _noMap[item.Level] = new Dictionary<StoryRouteManager.Route, int>();
                    }
                    // Add throws if the same level and route pair appears twice.
                    _noMap[item.Level].Add(item.Route, no); // Dict:Level -> Dict:Route -> No

                    ++no;
                }
            }
        }

        /// <summary>
        /// 本上のキャラクターのインデックスを取得
        /// </summary>
        /// <param name="level"></param>
        /// <param name="route"></param>
        /// <returns>存在しない場合は-1</returns>
        public static int GetNo(int level, StoryRouteManager.Route route)
        {
            // Both the level and the route must be mapped; otherwise the error is logged and -1 is
            // returned.
            if (!(_noMap.ContainsKey(level) && _noMap[level].ContainsKey(route)))
            {
                Debug.LogError("invalid level or route. level=" + level + " route=" + route);
                return -1;
            }

            return _noMap[level][route];
        }

        public static void SetTexture(int level, StoryRouteManager.Route route, bool isNormal)
        {
            // Resolves the shelf number through GetNo and then uses the number overload.
            int no = GetNo(level, route);
            SetTexture(no, isNormal);
        }

        public static void SetTexture(int no, bool isNormal)
        {
            // Expects the spawned object to carry a TargetController, whose SetNormal or SetZombie
            // picks the look.
            var obj = _bookCharaList[no];
            var targetController = obj.GetComponent<TargetController>();
            if (isNormal) {
                targetController.SetNormal();
            }
            else {
                targetController.SetZombie();
            }
        }
        
        /// <summary>
        /// キャラ回転のアニメーションを再生する
        /// </summary>
        /// <param name="no"></param>
        public static void CharaRotationStart(int no)
        {
			if(_bookCharaList.ContainsKey(no)) {
				GameObject target = _bookCharaList[no];
				// Resets the yaw to 330 degrees, then adds an endlessly looping linear 360-degree
				// turn every 10 seconds, so each spin starts from the same angle.
				target.transform.rotation = Quaternion.Euler(0, 330, 0);
				iTween.RotateAdd(target, iTween.Hash("y", 360, "time", 10f, "looptype", iTween.LoopType.loop, "easeType", "linear"));	
			}
        }
	}
}
