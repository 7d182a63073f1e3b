/*
 * The InGame scene as the engine's scene file holds it.
 */
using UnityEngine;

namespace jp.co.Fentatro.Momotaro.Game
{
	public static class InGameSceneSetup
	{
		public static void Build()
		{
		}
	}
}
