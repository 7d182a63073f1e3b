/*
 * Tests the title scene's loading and fade into InGame, checks values from the master data the
 * game loads, and checks that saved play data comes back on a later start in the same data folder.
 */
using System;
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.Momotaro.MasterData;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TitleProgressReachesFullThenTapToStartFadesIntoInGame()
	{
		using (var game = new GameRun())
		{
			// At half a second loading is unfinished, so TapToStart is not shown yet.
			game.Do("wait 0.5");
			Assert.Null(GameRun.Active("TapToStart"));
			game.Do("wait 2.5");
			Assert.Contains("100%", game.Screen);
			Assert.NotNull(GameRun.Active("TapToStart"));
			Assert.Null(GameRun.Active("SplashImage"));
			// After the tap the fade still runs in Title; only two more seconds later is InGame
			// loaded.
			game.Do("click TapToStart", "wait 0.3");
			Assert.Equal("Title", Application.loadedLevelName);
			game.Do("wait 2");
			Assert.Equal("InGame", Application.loadedLevelName);
		}
	}
}

public class MasterDataTests
{
	[Fact]
	public void MastersLoadTheShippedData()
	{
		using (new GameRun())
		{
			// The cast reaches the game's own master tables, which the base manager type does not
			// expose.
			var masters = (ExMasterDataManager)MasterDataManager.Instance;
			Assert.Equal("{0} incense for {1}", masters.Language.getText("item_price_display_format"));
			Assert.Equal(10, masters.GameSystem.maxLevel);
			Assert.Equal(9, masters.ExpMapMaster.ExpMap[1]);
			// Substring(2) drops the first two characters of the stored id before comparing.
			Assert.Equal("item_2", ((StageItem)((StageMaster)masters.StageMaster).StageItems[1]).ItemId2.Substring(2));
			// Get for stage 1 on the main route returns the same object as the table entry.
			Assert.Same(((StageMaster)masters.StageMaster).StageItems[1], masters.StageMaster.Get(1, StoryRouteManager.Route.Main));
			Assert.Equal(10, masters.Story.Count);
			Assert.Equal("Oni 1", masters.Collection.Items[1][StoryRouteManager.Route.Main].Name);
		}
	}
}

public class PlayDataTests
{
	[Fact]
	public void SavedPlayDataComesBackOnTheNextStart()
	{
		string folder;
		using (var game = new GameRun())
		{
			folder = game.DataFolder;
			PlayDataManager.Instance.Save("Test", new Dictionary<string, object> { { "count", 5 }, { "when", new DateTime(2026, 1, 2) } });
		}
		// The second run uses the first run's folder, so the values were written to disk and read
		// back with their types.
		using (new GameRun(folder))
		{
			Assert.Equal(5, PlayDataManager.Instance.Data.Load<int>("Test", "count"));
			Assert.Equal(new DateTime(2026, 1, 2), PlayDataManager.Instance.Data.Load<DateTime>("Test", "when"));
		}
	}
}
