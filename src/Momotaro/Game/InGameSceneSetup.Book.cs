/*
 * The InGame scene's story book parts as the engine's scene file holds them: the book popup with its
 * pages, the enter and not-use-item popups, the story panel's item-use parts and share popup, the
 * ending popup, the debug menu on the canvas (it closes the popups below it), and the analytics
 * objects that the clear of the last stage reports to.
 */
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.Momotaro.UI;
using UnityEngine;
using UnityEngine.UI;
using static jp.co.Fentatro.Momotaro.Game.SceneBuilder;

namespace jp.co.Fentatro.Momotaro.Game
{
	public static partial class InGameSceneSetup
	{
		/// <summary>
		/// The story panel built in Build is shared: its Flasher, the book pages and the enter
		/// popup made here all refer to that one object.
		/// </summary>
		static partial void AddBookParts(InGameSceneManager manager, Transform canvas, GameObject storyPanel)
		{
			// 物語パネル(ストーリー再生とアイテム使用で共用)
			StoryPanel story = storyPanel.GetComponent<StoryPanel>();
			// StoryPanelPrefab adds the Flasher with no target; it is pointed here at the story
			// image that StoryPanelPrefab stored in story.image.
			Set(storyPanel.GetComponent<Flasher>(), "target", story.image);
			story.sharePanel = SharePanelPrefab();

			Set(manager, "bookPanel", BookPanelPrefab(storyPanel), "endingPanel", EndingPanelPrefab());

			// デバッグメニュー
			ExDebugMenu debugMenu = canvas.gameObject.AddComponent<ExDebugMenu>();
			// The buttons sit under a separate DebugMenu object, while the ExDebugMenu component
			// whose methods they call is on the canvas itself.
			GameObject debugButtons = UIObject("DebugMenu", canvas);
			Button("ForceLevelUp", debugButtons.transform, debugMenu.ForceLevelUp);
			Button("ForceMaxLevelUp", debugButtons.transform, debugMenu.ForceMaxLevelUp);
			Button("DeleteData", debugButtons.transform, debugMenu.DeleteData);

			// 解析(CGoogleAnalytics)が画面の判定に使うカメラ切り替え
			GameObject mainCamera = GameObject.Find("MainCamera");
			// GameObject.Find relies on Build having created the object named MainCamera before
			// this runs; cameraBase and captureCamera both get its transform, and the Onigashima
			// camera is a new object made here.
			Add<CQCommon.Game.CameraChanger>(Obj("AnalyticsCameraChanger"), "cameraBase", mainCamera.transform,
				"cameraOnigashima", Obj("OnigashimaCamera", null, false).transform, "captureCamera", mainCamera.transform);
		}

		private static GameObject BookPanelPrefab(GameObject storyPanel)
		{
			// The prefabs are built in dependency order: the enter and not-use-item popups first,
			// then the page that holds the enter popup, then the book popup that holds the page
			// and the not-use-item popup.
			GameObject enterStoryPanel = Prefab(() => {
				GameObject go = PopUp("EnterStoryPanel", out EnterStoryPanel panel);
				panel.storyPanel = storyPanel;
				Button("EnterButton", go.transform, panel.OnClickEnter);
				Button("CancelButton", go.transform, panel.Close);
				return go;
			});
			GameObject page = Prefab(() => {
				GameObject go = UIObject("BookImage", null);
				StoryImage image = go.AddComponent<StoryImage>();
				image.image = Picture("PageImage", go.transform);
				image.title = Label("PageTitle", go.transform);
				image.fadeImage = Picture("PageFadeImage", go.transform).gameObject;
				image.dummyImage = Picture("DummyImage", go.transform).gameObject;
				image.selectButton = Button("SelectButton", go.transform, image.OnSelectButtonClick).gameObject;
				// GoImage is a child of the select button, so it moves and shows with that button.
				image.goImage = Picture("GoImage", image.selectButton.transform).gameObject;
				image.closeButton = Button("CloseButton", go.transform);
				image.enterStoryPanel = enterStoryPanel;
				image.storyPanel = storyPanel;
				return go;
			});
			GameObject notUseItemPanel = Prefab(() => {
				GameObject go = PopUp("NotUseItemPanel", out NotUseItemPanel panel);
				Button("NotUseItemOkButton", go.transform, panel.Close);
				return go;
			});
			return Prefab(() => {
				GameObject go = PopUp("BookPanel", out BookPanel panel);
				GameObject scrollView = UIObject("ScrollView", go.transform);
				GameObject viewport = UIObject("Viewport", scrollView.transform);
				viewport.AddComponent<Image>();
				viewport.AddComponent<Mask>();
				GameObject content = UIObject("Content", viewport.transform);
				// m_Vertical false leaves the book to scroll sideways; the content lives under the
				// viewport, whose Mask clips it.
				SnapScrollRect rect = Add<SnapScrollRect>(scrollView, "m_Content", content.transform, "m_Viewport", viewport.transform, "m_Vertical", false);
				Set(panel, "scroll", Add<ScrollViewControl>(scrollView, "contentHolder", content));
				panel.rect = rect;
				panel.bookImage = page;
				panel.notUseItemPanel = notUseItemPanel;
				panel.returnButton = Button("ReturnButton", go.transform, panel.Close).gameObject;
				Button("NotUseItemButton", go.transform, panel.OnClickNotUseItem);
				GameObject navigation = UIObject("BookNavigation", go.transform, false);
				NavigationLabel label = navigation.AddComponent<NavigationLabel>();
				label.navi = Label("BookNavigationText", navigation.transform);
				panel.navigation = navigation;
				// This navigation panel advances the book's own NavigationLabel, not the one Build
				// puts on the canvas.
				Set(panel, "navigationPanel", Button("BookNavigationPanel", go.transform, label.OnNextNavigation, false).gameObject);
				return go;
			});
		}

		private static GameObject EndingPanelPrefab()
		{
			return Prefab(() => {
				GameObject go = PopUp("EndingPanel", out EndingPanel panel);
				Button("EndingCloseButton", go.transform, panel.Close);
				return go;
			});
		}
	}
}
