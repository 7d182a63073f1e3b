/*
 * Holds the id, level, route and resource path shared by stage items; subclasses load the model.
 */
namespace jp.co.Fentatro.CQCommon.Game {
	using UnityEngine;
	public abstract class BaseStageItem {
		protected int id;
		protected int level;
		protected StoryRouteManager.Route route;
		protected string resourcePath;
		public abstract GameObject LoadModel();
	}
}
