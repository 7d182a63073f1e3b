/*
 * Tests incense, present videos, purchases, sharing and the collection book on games resumed from
 * saved StoryDataManager values. Resumed takes key and value pairs, so each test starts from the
 * exact stock, clear count or used items it needs. StockIncense slot 0 is blue incense and slot 1
 * is red. The purchase test switches the store to paid only inside a try block and resets it in
 * finally, so later tests get an unpaid store even if a check fails.
 */
using System.Collections.Generic;
using System.Linq;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.Momotaro.UI;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
	static StoryDataManager Story { get { return StoryDataManager.Instance; } }

	[Fact]
	public void IncenseBlueSpawnsAWaveRedDoublesExpUntilTheClearAndNoneInStockIsTold()
	{
		// The pairs set 9 stage clears, 5 oni on the field, and one blue and one red incense in
		// stock.
		using (var game = GameRunSteps.Resumed("stageClearCount", 9, "currentCharacterCount", 5, "stockIncense", new Dictionary<int, int> { { 0, 1 }, { 1, 1 } }))
		{
			Assert.True(Story.CurrentCharacterCount < 10);
			game.Do("click IncenseMenuButton", "click BlueIncense", "click NoticeYesButton", "wait 1");
			Assert.Equal(0, Story.StockIncense[0]);
			// Blue incense refills the field from 5 to the cap of 10 oni.
			Assert.Equal(10, Story.CurrentCharacterCount);
			Assert.Equal(10, UnityEngine.Object.FindObjectsOfType<ExTargetController>().Count(c => c.name == "oni(Clone)"));

			game.Do("click IncenseMenuButton", "click RedIncense", "click NoticeYesButton", "wait 1");
			Assert.Equal(0, Story.StockIncense[1]);
			game.DefeatOni();
			// Red incense doubles the 3 exp per defeat, giving 6.
			Assert.Equal(6, GameLevelManager.Instance.CurrentExp);
			game.DefeatOni();
			Assert.Equal(2, GameLevelManager.Instance.Level);
			// The second doubled defeat reaches 12, past the 9 needed, and the clear ends the red
			// effect.
			Assert.False(Story.UsedRedIncense);

			game.Do("click IncenseMenuButton", "wait 0.5");
			// After the clear the menu only shows a notice instead of the incense choices.
			Assert.Contains("NoticeMessage: 今は青のお香を使えません", game.Screen);
		}
	}

	[Fact]
	public void PresentVideoGivesOneBlueIncenseEachTime()
	{
		using (var game = GameRunSteps.Resumed())
		{
			// Each finished video adds exactly one blue incense, so two plays give 2.
			game.Do("click Present", "wait 0.5", "click PlayButton", "wait 0.5");
			Assert.Equal(1, Story.StockIncense[0]);
			Assert.Contains("PresentGetMessage", game.Screen);
			Assert.Equal("stand-in:再生完了", GameRun.Active("AdMovieLog").GetComponent<Text>().text);
			game.Do("click PresentGetOkButton", "wait 0.5", "click Present", "wait 0.5", "click PlayButton", "wait 0.5");
			Assert.Equal(2, Story.StockIncense[0]);
		}
	}

	[Fact]
	public void BuyingIsAnsweredUnpaidAndOnlyAPaidStoreGivesFive()
	{
		using (var game = GameRunSteps.Resumed())
		{
			game.Do("click Item", "wait 0.5");
			// The price line fills the master format "{0} incense for {1}" with 1 and 120.
			Assert.Contains("BuyBlueIncensePrice: 1 incense for 120", game.Screen);
			game.Do("click BuyBlueIncense", "wait 0.5");
			Assert.Equal(0, Story.StockIncense[0]);
			// An unpaid purchase gives nothing and leaves no loading overlay or pending purchase
			// behind.
			Assert.False(Story.BuyProcess);
			Assert.Null(GameRun.Active("Loading"));
			try
			{
				StoreTestSupport.TestPaid = true;
				game.Do("click BuyBlueIncense", "wait 0.5");
			}
			finally { StoreTestSupport.TestPaid = false; }
			// The paid store gives five blue incense for one purchase.
			Assert.Equal(5, Story.StockIncense[0]);
		}
	}

	[Fact]
	public void SharingGivesIncenseAndTheIncensePanelShareWaitsForItsCooldown()
	{
		using (var game = GameRunSteps.Resumed())
		{
			game.Do("click Item", "wait 0.5", "click TwitterButton", "wait 0.5");
			// Sharing from the item panel gives one blue incense.
			Assert.Equal(1, Story.StockIncense[0]);
			Assert.Contains("NoticeMessage: シェアに成功しました", game.Screen);
			game.Do("click NoticeOkButton", "click Item", "wait 0.5");
			Assert.Null(GameRun.Active("TwitterButton"));
			Assert.Contains("ShareTimer: 次にシェアできるまで / 01:00:00", game.Screen);
			// Moving the timer 3590 seconds back leaves 10 seconds of the hour-long cooldown.
			Story.Timer.time = Story.Timer.time.AddSeconds(-3590);
			game.Do("wait 0.5");
			Assert.Contains("ShareTimer: 次にシェアできるまで / 00:00:10", game.Screen);
			// Another 10 seconds back ends the cooldown, so the share button returns.
			Story.Timer.time = Story.Timer.time.AddSeconds(-10);
			game.Do("wait 0.5");
			Assert.NotNull(GameRun.Active("TwitterButton"));

		}
	}

	[Fact]
	public void CollectionBookShowsUsedItemsOpensTheirCardReplaysEndingsAndSavesTheVolume()
	{
		using (var game = GameRunSteps.Resumed("usedItems", new List<string> { "item_3" }))
		{
			game.Do("click CollectionBook", "wait 1");
			ItemImage[] tiles = UnityEngine.Object.FindObjectsOfType<ItemImage>();
			int[] open = Enumerable.Range(0, tiles.Length).Where(i => tiles[i].transform.Find("ItemFrame").gameObject.activeSelf).ToArray();
			// With item_3 used, tiles 1 and 2 show their frame and every other tile shows its
			// lock.
			Assert.Equal(new[] { 1, 2 }, open);
			Assert.Equal(tiles.Length - 2, tiles.Count(t => t.transform.Find("ItemLock").gameObject.activeSelf));
			game.Do("click ItemTileButton 2", "wait 0.5");
			// Tile button 2 scrolls the card view to index 1, which holds the Item 3 card.
			Assert.Equal(1, UnityEngine.Object.FindObjectOfType<SnapScrollRect>().hIndex);
			Assert.Equal("Item 3", UnityEngine.Object.FindObjectsOfType<ItemInfoImage>()[1].transform.Find("ItemName").GetComponent<Text>().text);

			game.Do("click ItemInfoCloseButton", "click SettingTab", "wait 0.5", "slide VolumeSlider 1");
			// Load falls back to 1f when no volume is saved, so reading 0 proves the slider saved
			// a value.
			Assert.Equal(0f, PlayDataManager.Instance.Data.Load(typeof(StoryDataManager).FullName, "volume", 1f));

			// Ending 3 replays a chapter 2 page and then the page as rewritten with Item 3.
			game.Do("click EndingTab", "wait 0.5", "click EndingButton 3", "wait 4");
			Assert.Contains("Chapter 2, page 3.", game.Screen);
			game.Do("click NextTextButton", "wait 1", "click NextTextButton", "wait 1");
			Assert.Contains("StoryText(Clone): Page 3 rewritten with Item 3.", game.Screen);
		}
		using (var game = GameRunSteps.Resumed("usedItems", new List<string> { "item_10" }))
		{
			// A second resumed game with item_10 used opens ending 18, which starts at chapter 9.
			game.Do("click CollectionBook", "wait 1", "click EndingTab", "wait 0.5", "click EndingButton 18", "wait 4");
			Assert.Contains("Chapter 9, page 3.", game.Screen);
		}
	}
}
