/*
 * Plays the picture book flow through GameRun and checks what each step leaves in the story, level
 * and stage state. Each test starts a fresh game past the opening story. A stage is cleared by
 * defeating oni or by the debug menu, then the book page is entered and the stocked item used.
 * Helpers chain click and wait lines in the order the screens appear, and the waits must cover
 * each transition because Do fails the test on any input line that reports a problem. The last
 * test quits and restarts on the same data folder to prove a deletion was saved.
 */
using System.Linq;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.Momotaro.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BookTests
{
	/// <summary>
	/// GameObject.Find only returns active objects, so this throws when the named image is hidden
	/// rather than returning a name.
	/// </summary>
	static string SpriteOf(string name) { return GameRun.Active(name).GetComponent<Image>().sprite.name; }

	/// <summary>Book, the page with the item, enter it, read its line and use the item.</summary>
	static void UseItem(GameRun game)
	{
		// The long wait after EnterButton covers the page opening; the story buttons it clicks
		// next are not there before it ends.
		game.Do("click Book", "wait 2", "click GoImage", "wait 1", "click EnterButton", "wait 7",
			"click NextTextButton", "wait 1", "click UseItemButton", "wait 3", "click NextTextButton", "wait 1");
	}

	/// <summary>
	/// The first OkButton closes the level-up popup and the second closes the item popup, which
	/// leaves the Book ready to click.
	/// </summary>
	static void ClearByDebugMenu(GameRun game) { game.Do("click ForceLevelUp", "wait 3", "click OkButton", "wait 3", "click OkButton", "wait 2"); }

	[Fact]
	public void UsingTheWonItemRewritesThePageAndStartsTheNextStage()
	{
		using (var game = new GameRun().PastOpening())
		{
			// Each defeat gives 3 exp and level 1 needs 9, so the third defeat fills the gauge and
			// clears the stage.
			game.DefeatOni().DefeatOni().DefeatOni();
			game.Do("click OkButton", "wait 3", "click OkButton", "wait 2");
			UseItem(game);
			Assert.Equal("story_1_13", SpriteOf("StoryImage"));
			Assert.Equal("Page 3 rewritten with Item 2.", GameRun.TextOf("StoryText(Clone)"));
			// Using the item stores its id and count and turns spawning back on, since a clear
			// turns it off.
			Assert.Equal("item_2", StoryDataManager.Instance.UsedItem);
			Assert.Equal(1, StoryDataManager.Instance.UsedItemCount);
			Assert.True(StoryDataManager.Instance.ValidSpown);
			Assert.False(StoryDataManager.Instance.CheckUsedAnItem);
			game.Do("click NextTextButton", "wait 1", "click NextButton", "wait 3");
			Assert.Equal("Stage:2", GameRun.TextOf("StageText"));
			Assert.Equal("bg_2", GameRun.Active("Background").GetComponent<SpriteRenderer>().sprite.name);
			// A new stage starts with a full wave of 10 oni.
			Assert.Equal(10, GameRun.OniCount());
		}
	}

	[Fact]
	public void FromStageFourTheSharePopupComesBeforeNext()
	{
		using (var game = new GameRun().PastOpening())
		{
			// Levels 1 and 2 move on to the next stage; after level 3 the loop stops short of Next
			// so stage four's share popup can be checked.
			for (int level = 1; level <= 3; level++)
			{
				ClearByDebugMenu(game);
				UseItem(game);
				if (level < 3) game.Do("click NextTextButton", "wait 1", "click NextButton", "wait 4", "click TalkButton", "wait 2");
			}
			// Slot 0 holds blue incense, and sharing here adds 3 to it.
			int stock = StoryDataManager.Instance.StockIncense[0];
			game.Do("click NextTextButton", "wait 1");
			// Next stays hidden until the share notice is dismissed.
			Assert.Null(GameRun.Active("NextButton"));
			game.Do("click ShareTwitterButton", "wait 0.5");
			Assert.Equal(stock + 3, StoryDataManager.Instance.StockIncense[0]);
			Assert.Contains("NoticeMessage: シェアに成功しました", game.Screen);
			game.Do("click NoticeOkButton", "wait 1");
			Assert.NotNull(GameRun.Active("NextButton"));
		}
	}

	[Fact]
	public void AFirstPlayPagesThroughTheLevelOneTutorialLines()
	{
		using (var game = new GameRun().PastOpening())
		{
			Assert.Equal("Stage 1. Tap an oni twice to beat it!", GameRun.TextOf("NavigationText"));
			game.Do("click NavigationPanel");
			// The tutorial text only moves on after the panel is clicked and an oni is beaten.
			game.DefeatOni();
			Assert.Equal("You beat an oni!", GameRun.TextOf("NavigationText"));
			Assert.NotNull(GameRun.Active("NavigationArrow5"));
			game.Do("wait 2", "click NavigationPanel");
			// Two more defeats bring exp to 9, the full gauge the next line announces.
			game.DefeatOni().DefeatOni();
			Assert.Equal("The gauge is full! Open the book.", GameRun.TextOf("NavigationText"));
			Assert.NotNull(GameRun.Active("NavigationArrow1"));
			game.Do("click OkButton", "wait 3", "click OkButton", "wait 2", "click Book", "wait 2");
			Assert.Equal("Pick the page to rewrite.", GameRun.TextOf("BookNavigationText"));
			game.Do("click GoImage", "wait 1", "click EnterButton", "wait 7", "click NextTextButton", "wait 1");
			Assert.Equal("Use your item on this page.", GameRun.TextOf("StoryNavigationText"));
		}
	}

	[Fact]
	public void TheLastItemPlaysTheEndingThenTheSecondLapStarts()
	{
		using (var game = new GameRun().PastOpening())
		{
			game.Do("click ForceMaxLevelUp", "wait 5", "click OkButton", "wait 3", "click OkButton", "wait 3");
			game.Do("click GoImage", "wait 1", "click EnterButton", "wait 7", "click NextTextButton", "wait 1", "click UseItemButton", "wait 3");
			// Seven more pages lead from the item page to the story's last line.
			for (int i = 0; i < 7; i++) game.Do("click NextTextButton", "wait 2");
			Assert.Equal("And they lived happily ever after.", GameRun.TextOf("StoryText(Clone)"));
			game.Do("click NextTextButton", "wait 6");
			Assert.NotNull(GameRun.Active("EndingPanel(Clone)"));
			game.Do("wait 2", "click EndingCloseButton", "wait 4", "click SkipButton", "wait 4", "click TalkButton", "wait 2");
			// The second lap restarts at level 1, and its first cleared item is the plus version.
			Assert.Equal(1, GameLevelManager.Instance.Level);
			game.DefeatOni().DefeatOni().DefeatOni();
			game.Do("click OkButton", "wait 3");
			Assert.Equal("Item 2+ Get!!", GameRun.TextOf("ItemName"));
		}
	}

	[Fact]
	public void TheDebugMenuForcesClearsAndDeletesTheSavedGame()
	{
		// The folder is kept outside the first run so the second run reads the same saved data.
		string folder;
		using (var game = new GameRun().PastOpening())
		{
			folder = game.DataFolder;
			game.Do("click ForceLevelUp", "wait 3");
			// ForceLevelUp raises the level by one, while ForceMaxLevelUp jumps to the clear
			// state.
			Assert.Equal(2, GameLevelManager.Instance.Level);
			Assert.Equal("Oni 1を倒した！", GameRun.TextOf("Message"));
			game.Do("click ForceMaxLevelUp", "wait 5");
			Assert.Equal("Stage:Clear", GameRun.TextOf("StageLabel"));
			Assert.Equal("Oni 9を倒した！", GameRun.TextOf("Message"));
			game.Do("click DeleteData", "wait 3", "click EndingCloseButton", "wait 2", "quit");
		}
		using (var game = new GameRun(folder))
		{
			// After the deletion the opening story shows again, so the start steps run by hand
			// with checks between them.
			game.Do("wait 2.5", "click TapToStart", "wait 3");
			Assert.Equal(1, GameLevelManager.Instance.Level);
			Assert.Equal(0, StoryDataManager.Instance.StageClearCount);
			Assert.Equal(0, StoryDataManager.Instance.StoryViewCount);
			// A skip button here proves the opening is shown again because the view count was
			// reset.
			game.Do("wait 4", "click SkipButton", "wait 4", "click TalkButton", "wait 2");
			Assert.Equal(10, GameRun.OniCount());
		}
	}
}
