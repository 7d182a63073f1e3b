/*
 * Covers the main play screen: the opening story on a first play, oni spawning and its cap, defeat
 * and exp, stage clear, resuming a saved game, and sound and banner behaviour. Each test starts a
 * game through GameRun. Persistence checks dispose one run and start a second on the same data
 * folder. Some tests change StoryDataManager fields directly to avoid long waits, then let the
 * game react on the next input lines.
 */
using System;
using System.Linq;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InGameTests
{

	[Fact]
	public void FirstPlayShowsTheOpeningPagesThenTheTalkAndSavesTheCount()
	{
		string folder;
		using (var game = new GameRun().ToInGame())
		{
			folder = game.DataFolder;
			game.Do("wait 4");
			Assert.Contains("image StoryImage [story_1_1]", game.Screen);
			Assert.Contains("Chapter 1, page 1.", game.Screen);
			game.Do("click SkipButton", "wait 4");
			Assert.Null(GameRun.Active("StoryPanel(Clone)"));
			Assert.Contains("Stage:1", GameRun.TextOf("StageText"));
			game.Do("click TalkButton", "wait 2");
			Assert.Equal(1, StoryDataManager.Instance.StoryViewCount);
		}
		// The saved view count of 1 makes the second start skip the opening panel.
		using (var game = new GameRun(folder).ToInGame())
		{
			game.Do("wait 4");
			Assert.Equal(1, StoryDataManager.Instance.StoryViewCount);
			Assert.Null(GameRun.Active("StoryPanel(Clone)"));
		}
	}

	[Fact]
	public void OniComeBackOneEveryTwelveSecondsUpToTenAndAfterTimeAway()
	{
		using (var game = new GameRun().PastOpening())
		{
			Assert.Equal(10, GameRun.OniCount());
			game.DefeatOni().DefeatOni();
			Assert.Equal(8, StoryDataManager.Instance.CurrentCharacterCount);
			// One oni returns after each 12 seconds, so 8 becomes 9.
			game.Do("wait 12");
			Assert.Equal(9, GameRun.OniCount());
			game.Do("pause");
			// Moving the quit time 60 seconds back makes the resume count 60 seconds away, enough
			// for 5 returns, but the count stops at 10.
			StoryDataManager.Instance.QuitTime = DateTime.Now.AddSeconds(-60);
			game.Do("resume");
			Assert.Equal(10, GameRun.OniCount());
			Assert.Equal(10, StoryDataManager.Instance.CurrentCharacterCount);
			// At the cap of 10 no further oni appear even after the 12-second interval passes.
			game.Do("wait 13");
			Assert.Equal(10, GameRun.OniCount());
		}
	}

	[Fact]
	public void TwoTouchesDefeatAnOniForThreeExp()
	{
		using (var game = new GameRun().PastOpening())
		{
			// The first touch only hits; exp is given on the second touch.
			game.Do("touch oni(Clone)", "wait 2");
			Assert.Equal(0, GameLevelManager.Instance.CurrentExp);
			game.Do("touch oni(Clone)", "wait 3");
			Assert.Equal(3, GameLevelManager.Instance.CurrentExp);
			// Exp and the level's requirement are shown zero-padded to four digits.
			Assert.Equal("0003/0009", GameRun.TextOf("Value"));
			Assert.Equal(9, GameRun.OniCount());
		}
	}

	[Fact]
	public void AFullGaugeClearsTheStageAndStocksItsItem()
	{
		using (var game = new GameRun().PastOpening())
		{
			game.DefeatOni().DefeatOni().DefeatOni();
			Assert.Equal(2, GameLevelManager.Instance.Level);
			Assert.Contains("Oni 1", GameRun.TextOf("Message"));
			game.Do("click OkButton", "wait 3");
			Assert.Equal("Item 2 Get!!", GameRun.TextOf("ItemName"));
			Assert.Contains("item_2", StoryDataManager.Instance.GetStockItem());
			Assert.False(StoryDataManager.Instance.ValidSpown);
			// After a clear spawning is off, so the stage has no oni even after more than 12
			// seconds.
			game.Do("click OkButton", "wait 13");
			Assert.Equal(0, GameRun.OniCount());
		}
	}

	[Fact]
	public void AQuitGameResumesWithItsLevelExpOniAndStock()
	{
		string folder;
		using (var game = new GameRun().PastOpening())
		{
			folder = game.DataFolder;
			game.DefeatOni();
			StoryDataManager.Instance.StockIncense[0] = 2;
			// The stock was changed directly, so it is saved explicitly before quitting.
			StoryDataManager.Instance.SaveData();
			game.Do("quit");
		}
		using (var game = new GameRun(folder).ToInGame())
		{
			game.Do("wait 1");
			Assert.Equal(3, GameLevelManager.Instance.CurrentExp);
			Assert.Equal(9, GameRun.OniCount());
			Assert.Equal("x2", GameRun.TextOf("IncenseCount"));
			Assert.Equal("Stage:1", GameRun.TextOf("StageLabel"));
		}
	}

	[Fact]
	public void MusicAndEffectsGoToTheSoundManagerAndBannersHideBehindPopups()
	{
		// A resumed save skips the tutorial, so no navigation panel is in the way.
		using (var game = GameRunSteps.Resumed())
		{
			var banner = GameRun.Active("AdfurikunUtility").GetComponent<AdfurikunUtility>();
			Assert.Equal("GamePlay", SoundManager.CurrentLevel);
			game.Do("touch oni(Clone)", "wait 0.1");
			Assert.Equal("se_oni_hit", SoundManager.LastSFX);
			game.Do("click Item", "wait 0.5");
			// Opening the item panel hides the banner, and closing it shows the banner again.
			Assert.False(banner.BannerShown);
			game.Do("click IncenseCloseButton", "wait 1");
			Assert.True(banner.BannerShown);
		}
	}
}
