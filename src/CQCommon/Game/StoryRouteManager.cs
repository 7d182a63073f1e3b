/*
 * Keeps the player's story-route progress and persists it through the play-data store: the current
 * route, the routes already cleared, a clear counter and a flag for whether a route choice is
 * pending. LoadData and SaveData use the same four value names under a key built from the runtime
 * type's full name, so a subclass reads and writes its own entry. Start hooks level-up so that
 * reaching the multi-route start level raises the selection flag, and SetRoute lowers it.
 * TargetSpowner reads that flag to pause enemy spawning. Every mutating method (Clear, Reset,
 * SetRoute) saves immediately.
 */
using UnityEngine;
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.MasterData;
using jp.co.Fentatro.CQCommon.Analytics;

namespace jp.co.Fentatro.CQCommon.Game
{
    /// <summary>
    /// Holds route progress; the fields are public and are also read directly by other components.
    /// </summary>
    public class StoryRouteManager : SingletonMonoBehaviour<StoryRouteManager>, IPlayDataControl
    {

        /// <summary>
        /// Main is the default route; Route1 to Route3 pair with the three ending images checked in
        /// IsAllClear.
        /// </summary>
        public enum Route {
            Main = 0,
            Route1 = 1,
            Route2 = 2,
            Route3 = 3,
        }

        public Route storyRoute;
        /// <summary>
        /// Cleared routes, each stored at most once because Clear checks before adding.
        /// </summary>
        public List<Route> clearedRoute;
        public int clearCount;
        /// <summary>
        /// True while the player must pick a route; set on reaching the multi-route start level and
        /// cleared by SetRoute.
        /// </summary>
        public bool isRouteSelecting;

        protected override void Initialize()
        {
            base.Initialize();
        }

        public virtual void LoadData(PlayData data)
        {
            // The key must match the one SaveData builds, or saved values are never found and the
            // defaults below are used instead.
            var key = this.GetType().FullName;
            storyRoute = data.Load(key, "storyRoute", Route.Main);
            clearedRoute = data.Load(key, "clearedRoute", new List<Route>());
            clearCount = data.Load(key, "clearCount", 0);
            isRouteSelecting = data.Load(key, "isRouteSelecting", false);
        }

        public void Start()
        {
            // Each level-up re-checks the level; the flag is set and saved only when the
            // multi-route start level is reached.
            SingletonMonoBehaviour<GameLevelManager>.Instance.OnLevelUp.AddListener(() =>
            {
                if (SingletonMonoBehaviour<GameLevelManager>.Instance.IsMultiRouteStartLevel())
                {
                    SingletonMonoBehaviour<StoryRouteManager>.Instance.isRouteSelecting = true;
                    SaveData();
                }
            });
        }

        public virtual void SaveData()
        {
            var playDataManager = SingletonMonoBehaviour<PlayDataManager>.Instance;
            var key = this.GetType().FullName;

            playDataManager.Save(key, new Dictionary<string, object>()
            {
                {"storyRoute", storyRoute},
                {"clearedRoute", clearedRoute},
                {"clearCount", clearCount},
                {"isRouteSelecting", isRouteSelecting},
            });
        }

        /// <summary>
        /// Reports whether the given route is in the cleared list.
        /// </summary>
        public bool IsClear(StoryRouteManager.Route route)
        {
            return clearedRoute.Contains(route);
        }

        /// <summary>
        /// すべてのエンディングを見たかどうか
        /// </summary>
        public bool IsAllClear()
        {
            // An ending is required only when its image name in the game-system master is
            // non-empty, so with only endingImage1 set, clearing Route1 alone makes this true;
            // Main is never checked.
            bool result = true;
            if (!SingletonMonoBehaviour<MasterDataManager>.instance.GameSystem.endingImage1.Equals(string.Empty) &&
                !clearedRoute.Contains(StoryRouteManager.Route.Route1))
            {
                result = false;
            }

            if (!SingletonMonoBehaviour<MasterDataManager>.instance.GameSystem.endingImage2.Equals(string.Empty) &&
                !clearedRoute.Contains(StoryRouteManager.Route.Route2))
            {
                result = false;
            }

            if (!SingletonMonoBehaviour<MasterDataManager>.instance.GameSystem.endingImage3.Equals(string.Empty) &&
                !clearedRoute.Contains(StoryRouteManager.Route.Route3))
            {
                result = false;
            }
            return result;
        }

        public void Clear()
        {
            // Counts every clear, including repeat clears of the same route, and sends the new
            // count to analytics.
            clearCount++;
            SingletonMonoBehaviour<CGoogleAnalytics>.Instance.Tracking("clear", "all", "all", clearCount);
            // Guards against duplicates: clearing Route2 twice leaves one Route2 entry but raises
            // clearCount to 2.
            if (!IsClear(this.storyRoute))
            {
                clearedRoute.Add(this.storyRoute);
            }
            SaveData();
        }

        public void Reset()
        {
            // Returns to the main route without touching the cleared list or the clear count.
            this.storyRoute = Route.Main;
            SaveData();
        }

        public void SetRoute(Route route)
        {
            this.storyRoute = route;
            // Choosing a route ends the pending selection, which lets TargetSpowner resume
            // spawning.
            this.isRouteSelecting = false;
            SaveData();
        }
    }
}
