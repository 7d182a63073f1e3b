using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TitleProgressReachesFullThenTapToStartFadesIntoInGame()
	{
		using (var game = new GameRun())
		{
			Assert.Null(GameRun.Active("TapToStart"));
			game.Do("wait 3");
			Assert.Contains("100%", game.Screen);
			Assert.NotNull(GameRun.Active("TapToStart"));
			Assert.Null(GameRun.Active("SplashImage"));
			game.Do("click TapToStart", "wait 0.3");
			Assert.Equal("Title", Application.loadedLevelName);
			game.Do("wait 2");
			Assert.Equal("InGame", Application.loadedLevelName);
		}
	}
}
