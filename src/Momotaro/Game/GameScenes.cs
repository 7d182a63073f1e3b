/*
 * Registers the game's scenes with the engine, as its build settings list them.
 */
using UnityEngine;

namespace jp.co.Fentatro.Momotaro.Game
{
	public static class GameScenes
	{
		public static void Register()
		{
			EngineLoop.RegisterScene("Title", TitleSceneSetup.Build);
			EngineLoop.RegisterScene("InGame", InGameSceneSetup.Build);
			InGameSceneSetup.RegisterCharacters();
		}
	}
}
