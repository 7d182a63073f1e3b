/*
 * The InGame scene's shop parts as the engine's scene file holds them: the notice popup of the item
 * menu, the incense panel (buy buttons, loading, share buttons and timer), the present (video) panel
 * and the collection book with its item, ending and setting tabs.
 */
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.Momotaro.Purchase;
using jp.co.Fentatro.Momotaro.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEditor.Events;
using static jp.co.Fentatro.Momotaro.Game.SceneBuilder;

namespace jp.co.Fentatro.Momotaro.Game
{
	public static partial class InGameSceneSetup
	{
		/// <summary>
		/// One notice popup prefab serves the item menu, the incense and present panels and the
		/// collection book, so the same object is passed down to each builder.
		/// </summary>
		static partial void AddShopParts(InGameSceneManager manager, Transform canvas, ItemMenu itemMenu, GameObject storyPanel)
		{
			GameObject notice = NoticePanelPrefab();
			itemMenu.infoPanel = notice;
			Set(manager, "insencePanel", IncensePanelPrefab(notice), "presentPanel", PresentPanelPrefab(notice),
				"tabCollectionBookPanel", TabCollectionBookPrefab(notice, storyPanel));
		}

		private static GameObject NoticePanelPrefab()
		{
			return Prefab(() => {
				GameObject go = PopUp("NoticePanel", out NoticePanel panel);
				panel.message = Label("NoticeMessage", go.transform);
				// Only the Yes button runs the notice's OK action; No and Ok both just close it.
				panel.button1 = Button("NoticeYesButton", go.transform, panel.InvokeOnOkClick);
				panel.button2 = Button("NoticeNoButton", go.transform, panel.Close);
				panel.button3 = Button("NoticeOkButton", go.transform, panel.Close);
				return go;
			});
		}

		private static GameObject IncensePanelPrefab(GameObject notice)
		{
			return Prefab(() => {
				GameObject go = PopUp("IncensePanel", out IncensePanel panel);
				// A single Loading object is shared by both buy items, so either purchase drives
				// the same indicator.
				GameObject loadingObject = UIObject("Loading", go.transform, false);
				Loading loading = Add<Loading>(loadingObject, "indicator", Picture("LoadingIndicator", loadingObject.transform).gameObject);
				// The two items differ only in name and item id; BuyButton makes the same set of
				// objects for each.
				BuyButton("BuyBlueIncense", go.transform, SoomlaAssets.BUY_OF_COIN_120_ITEM_ID, notice, loading);
				BuyButton("BuyRedIncense", go.transform, SoomlaAssets.BUY_OF_COIN_120_ITEM_ID_2, notice, loading);
				Button useButton = Button("UseButton", go.transform);
				Label("UseButtonText", useButton.transform);
				// The close tween fades the popup to alpha 0 over 0.3 seconds; the persistent
				// listener added through UnityEventTools is saved with the object and calls
				// panel.TweenerFinished when the tween ends.
				TweenAlpha closeTweener = go.AddComponent<TweenAlpha>();
				closeTweener.duration = 0.3f;
				closeTweener.to = 0f;
				UnityEventTools.AddPersistentListener(closeTweener.OnFinished, panel.TweenerFinished);
				Set(panel, "CloseTweener", closeTweener, "MyCoin", Label("MyCoin", go.transform), "UseButton", useButton,
					"Description", Label("Description", go.transform),
					"fbButton", Button("FacebookButton", go.transform, panel.OnClickFBShare).gameObject,
					"twButton", Button("TwitterButton", go.transform, panel.OnClickTWShare).gameObject,
					"timerText", Label("ShareTimer", go.transform), "infoPanel", notice);
				// This close button calls OnClickClose, not Close, unlike the other popups in this
				// part.
				Button("IncenseCloseButton", go.transform, panel.OnClickClose);
				return go;
			});
		}

		/// <summary>
		/// Builds one buy item from a name: for "BuyBlueIncense" it makes BuyBlueIncenseItem
		/// holding the ItemData, a BuyBlueIncense button that calls OnClickBuy, and the
		/// BuyBlueIncenseText, BuyBlueIncenseDescription and BuyBlueIncensePrice labels, then gives
		/// the item its id, the notice popup and the shared loading indicator.
		/// </summary>
		private static void BuyButton(string name, Transform parent, string itemId, GameObject notice, Loading loading)
		{
			GameObject go = UIObject(name + "Item", parent);
			ItemData item = go.AddComponent<ItemData>();
			Button buy = Button(name, go.transform, item.OnClickBuy);
			Label(name + "Text", buy.transform);
			Set(item, "ItemDescription", Label(name + "Description", go.transform), "ItemPrice", Label(name + "Price", go.transform),
				"BuyButton", buy, "ItemId", itemId, "infoPanel", notice, "loading", loading);
		}

		private static GameObject PresentPanelPrefab(GameObject notice)
		{
			// The got-present popup is built first because the present panel holds it in its panel
			// field; the shared notice doubles as movieMaxPanel.
			GameObject got = Prefab(() => {
				GameObject go = PopUp("PresentGetPanel", out PopUpViewManager panel);
				Label("PresentGetMessage", go.transform, "青のお香を1つ手に入れました");
				Button("PresentGetOkButton", go.transform, panel.Close);
				return go;
			});
			return Prefab(() => {
				GameObject go = PopUp("PresentPanel", out PresentPanel panel);
				Button("PlayButton", go.transform, panel.OnClickPlay);
				Button("PresentCloseButton", go.transform, panel.Close);
				Set(panel, "panel", got, "movieMaxPanel", notice);
				return go;
			});
		}

		/// <summary>物語のシェアポップアップ(ステージ4から、+3)。物語の本の側(InGameSceneSetup.Book.cs)のものと一つにする</summary>
		private static GameObject SharePanelPrefab()
		{
			// The share popup gets a notice prefab of its own instead of the one AddShopParts
			// shares.
			GameObject notice = NoticePanelPrefab();
			return Prefab(() => {
				GameObject go = PopUp("SharePanel", out SharePanel panel);
				Button("ShareTwitterButton", go.transform, panel.OnClickTWShare);
				Button("ShareFacebookButton", go.transform, panel.OnClickFBShare);
				Button("ShareLineButton", go.transform, panel.OnClickLINEShare);
				Button("ShareCloseButton", go.transform, panel.Close);
				Set(panel, "infoPanel", notice);
				return go;
			});
		}

		private static GameObject TabCollectionBookPrefab(GameObject notice, GameObject storyPanel)
		{
			// Both tile prefabs exist before the book prefab, whose pages keep them.
			GameObject itemTile = ItemTilePrefab();
			GameObject endingTile = EndingTilePrefab(storyPanel);
			return Prefab(() => {
				GameObject go = PopUp("TabCollectionBookPanel", out TabCollectionBook book);
				string[] tabs = { "ItemTab", "EndingTab", "SettingTab" };
				// Tab i gets a background, an On picture and an Off button whose click calls
				// OnTabClick(i): 0 items, 1 endings, 2 settings. Entry i of backgroundList,
				// tabButtonList, tabButtonOffList and tabList all belong to tab i, so the tabs
				// array and the tabList order must match.
				for (int i = 0; i < tabs.Length; i++) {
					book.backgroundList.Add(Picture(tabs[i] + "Background", go.transform).gameObject);
					book.tabButtonList.Add(Picture(tabs[i] + "On", go.transform).gameObject);
					Button off = Button(tabs[i], go.transform);
					UnityEventTools.AddIntPersistentListener(off.onClick, book.OnTabClick, i);
					book.tabButtonOffList.Add(off.gameObject);
				}

				ItemTabPage itemPage = ScrollPage<ItemTabPage>("ItemTabPage", go.transform, book);
				itemPage.tabItemImage = itemTile;
				itemPage.fadePanel = Picture("ItemFadePanel", itemPage.transform).gameObject;
				EndingTabPage endingPage = ScrollPage<EndingTabPage>("EndingTabPage", go.transform, book);
				endingPage.endingImage = endingTile;

				GameObject settingObject = UIObject("SettingTabPage", go.transform, false);
				SettingTabPage setting = settingObject.AddComponent<SettingTabPage>();
				setting.infoPanel = notice;
				Slider slider = UIObject("VolumeSlider", settingObject.transform).AddComponent<Slider>();
				// A void listener calls ChangeVolume with no argument, so this event does not hand
				// over the slider's value.
				UnityEventTools.AddVoidPersistentListener(slider.onValueChanged, setting.ChangeVolume);
				Button("TermsButton", settingObject.transform, setting.OnClickTerms);
				Button("PolicyButton", settingObject.transform, setting.OnClickPolicy);
				Button("TradeButton", settingObject.transform, setting.OnClickTrade);

				book.tabList.AddRange(new[] { itemPage.gameObject, endingPage.gameObject, settingObject });
				Button("CollectionBookCloseButton", go.transform, book.Close);
				return go;
			});
		}

		/// <summary>図鑑のタブページ: 閉じると図鑑ごと閉じる</summary>
		private static T ScrollPage<T>(string name, Transform parent, TabCollectionBook book) where T : ExPopUpScrollViewManager
		{
			// Builds a page from its name, e.g. "ItemTabPage" gives the ItemTabPage root, an
			// ItemTabPageScroll child and ItemTabPageContent inside it as the scroll content.
			GameObject go = UIObject(name, parent, false);
			T page = go.AddComponent<T>();
			GameObject scroll = UIObject(name + "Scroll", go.transform);
			Set(page, "scroll", Add<ScrollViewControl>(scroll, "contentHolder", UIObject(name + "Content", scroll.transform)));
			// The page's OnClose event is bound to book.Close, so leaving a page closes the whole
			// book.
			UnityEventTools.AddPersistentListener(page.OnClose, book.Close);
			return page;
		}

		private static GameObject ItemTilePrefab()
		{
			// The info popup prefab is made once, and every tile from this prefab refers to that
			// same one.
			GameObject infoPanel = ItemInfoPanelPrefab();
			return Prefab(() => {
				GameObject go = UIObject("ItemTile", null);
				ItemImage tile = go.AddComponent<ItemImage>();
				Button open = Button("ItemTileButton", go.transform, tile.OpenItem);
				// The item picture is placed under the open button rather than beside the frames.
				Set(tile, "lockFrame", Picture("ItemLock", go.transform), "Frame", Picture("ItemFrame", go.transform),
					"image", Picture("ItemPicture", open.transform), "itemInfoPanel", infoPanel);
				tile.closeButton = Button("ItemTabCloseButton", go.transform);
				return go;
			});
		}

		private static GameObject ItemInfoPanelPrefab()
		{
			// The card prefab is kept as the panel's itemInfoImage rather than placed inside the
			// popup.
			GameObject card = Prefab(() => {
				GameObject go = UIObject("ItemCard", null);
				ItemInfoImage info = go.AddComponent<ItemInfoImage>();
				Set(info, "name", Label("ItemName", go.transform), "rareName", Label("ItemRareName", go.transform),
					"pareameterName", Label("ItemParameter", go.transform), "info", Label("ItemText", go.transform),
					"image", Picture("ItemCardPicture", go.transform, false), "unlockItemImage", Picture("ItemCardLock", go.transform),
					"rare", UIObject("ItemRare", go.transform), "parameterRare", UIObject("ItemParameterRare", go.transform));
				info.closeButton = Button("ItemInfoCloseButton", go.transform);
				return go;
			});
			return Prefab(() => {
				GameObject go = PopUp("ItemInfoPanel", out ItemInfoPanel panel);
				GameObject scroll = UIObject("ItemInfoScroll", go.transform);
				// vertical false gives sideways scrolling; the content sits under the mask
				// picture, whose Mask clips it.
				scroll.AddComponent<SnapScrollRect>().vertical = false;
				GameObject mask = Picture("ItemInfoMask", scroll.transform).gameObject;
				mask.AddComponent<Mask>();
				Set(panel, "scroll", Add<ScrollViewControl>(scroll, "contentHolder", UIObject("ItemInfoContent", mask.transform)));
				panel.itemInfoImage = card;
				return go;
			});
		}

		private static GameObject EndingTilePrefab(GameObject storyPanel)
		{
			return Prefab(() => {
				GameObject go = UIObject("EndingTile", null);
				EndingImage tile = go.AddComponent<EndingImage>();
				// The ending picture is a child of the select button, and the tile keeps the story
				// panel from Build.
				tile.selectButton = Button("EndingButton", go.transform, tile.EnterStory).gameObject;
				tile.image = Picture("EndingPicture", tile.selectButton.transform);
				tile.title = Label("EndingTitle", go.transform);
				tile.storyPanel = storyPanel;
				Set(tile, "lockFrame", Picture("EndingLock", go.transform), "Frame", Picture("EndingFrame", go.transform),
					"subTitle", Label("EndingSubTitle", go.transform));
				// As with the item tile, the close button gets no listener here.
				tile.closeButton = Button("EndingTabCloseButton", go.transform);
				return go;
			});
		}
	}
}
