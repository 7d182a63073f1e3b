/*
 * The InGame scene as the engine's scene file holds it: the scene manager and the managers, the
 * world (camera, background, spawner with its spawn points), the HUD, the ad objects, and the popup
 * prefabs that the scene manager puts up through OverlayManager.
 * World units are screen pixels / 5: the camera sees x 0..150 and y 0..266.8.
 */
using System.Collections.Generic;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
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
		// 物語の本、エンディング、デバッグメニュー(InGameSceneSetup.Book.cs)
		static partial void AddBookParts(InGameSceneManager manager, Transform canvas, GameObject storyPanel);
		// お香、プレゼント、購入、シェア、図鑑(InGameSceneSetup.Shop.cs)
		static partial void AddShopParts(InGameSceneManager manager, Transform canvas, ItemMenu itemMenu, GameObject storyPanel);

		/// <summary>
		/// Builds the scene in a fixed order: the manager first, then the managers, world, ads and
		/// UI, then the popup prefabs that the final Set hands to the manager.
		/// </summary>
		public static void Build()
		{
			// シーンマネージャーは最初に作る(ロード後にゲージと背景がレベルを読む)
			InGameSceneManager manager = Obj("InGameSceneManager").AddComponent<InGameSceneManager>();

			// マネージャー
			GameObject managers = Obj("GameManagers");
			// All five game managers share one GameManagers object; the audio settings and manager
			// sit on a child of it.
			managers.AddComponent<StoryDataManager>();
			managers.AddComponent<GameLevelManager>();
			managers.AddComponent<StoryRouteManager>();
			managers.AddComponent<CollectItemManager>();
			UIManager uiManager = managers.AddComponent<UIManager>();
			GameObject audio = Obj("AudioManager", managers.transform);
			audio.AddComponent<AudioSettings>();
			audio.AddComponent<AudioManager>();

			// ワールド
			GameObject cameraObject = Obj("MainCamera");
			// Camera.main finds the camera by this tag, so ExampleInput's touch command depends on
			// it.
			cameraObject.tag = "MainCamera";
			// With orthographic size 133.4 (half the view height) and centre y 133.4, the view
			// spans y 0..266.8; centre x 75 gives the header's x 0..150. At z -10 it sits in front
			// of the characters at z 0 and the background at z 10.
			cameraObject.transform.position = new Vector3(75f, 133.4f, -10f);
			Add<Camera>(cameraObject, "m_OrthographicSize", 133.4f);
			Add<CameraChanger>(Obj("CameraChanger"), "cameraBase", cameraObject.transform);

			GameObject background = Obj("Background");
			background.transform.position = new Vector3(75f, 133.4f, 10f);
			background.AddComponent<SpriteRenderer>();
			background.AddComponent<BackgroundChanger>();

			GameObject spowner = Obj("TargetSpowner");
			GameObject spownPositions = Obj("CharacterSpownPositions", spowner.transform);
			// Six points on a 3 by 2 grid: i % 3 picks the column (x 30, 75, 120) and i / 3 the
			// row (y 120, 180); i = 4 gives x 30 + 45 = 75, y 120 + 60 = 180.
			for (int i = 0; i < 6; i++) {
				Obj("SpownPosition" + i, spownPositions.transform).transform.position = new Vector3(30f + 45f * (i % 3), 120f + 60f * (i / 3), 0f);
			}
			GameObject characterHolder = Obj("CharacterHolder", spowner.transform);
			// Characters are held higher in the view than the player holder at y 40.
			characterHolder.transform.position = new Vector3(75f, 160f, 0f);
			GameObject playerHolder = Obj("PlayerHolder", spowner.transform);
			playerHolder.transform.position = new Vector3(75f, 40f, 0f);
			ExTargetSpowner targetSpowner = Add<ExTargetSpowner>(spowner, "characterSpownPositionHolder", spownPositions,
				"CharacterHolder", characterHolder, "PlayerHolder", playerHolder);

			// 広告
			Obj("AdfurikunUtility").AddComponent<AdfurikunUtility>();
			Obj("AdfurikunMovieRewardUtility").AddComponent<AdfurikunMovieRewardUtility>();

			// UI
			Transform canvas = UIObject("Canvas", null).transform;
			// The manager keeps this Canvas as uiRoot; AddBookParts later adds the debug menu
			// component to the same object.
			Canvas uiRoot = canvas.gameObject.AddComponent<Canvas>();

			GameObject adMovie = UIObject("AdMovie", canvas);
			Add<AdMovie>(adMovie, "logText", Label("AdMovieLog", adMovie.transform));

			// メイン画面(UIManagerが切り替える)
			Transform mainUI = UIObject("MainUI", canvas, false).transform;
			// UIManager switches among this list, which holds only MainUI.
			Set(uiManager, "Uis", new List<GameObject> { mainUI.gameObject });
			GameObject gauge = UIObject("ExpGauge", mainUI);
			// The manager is given the gauge GameObject, not this ExpGauge component.
			ExpGauge expGauge = Add<ExpGauge>(gauge, "Gauge", Picture("Gauge", gauge.transform),
				"Frame", UIObject("Frame", gauge.transform), "Value", Label("Value", gauge.transform));

			Text incenseCount = Label("IncenseCount", mainUI);
			Label("StageLabel", mainUI).gameObject.AddComponent<StageLabel>();

			GameObject mainMenu = UIObject("MainMenu", mainUI);
			Add<ExMainMenu>(mainMenu, "Book", Button("Book", mainMenu.transform).gameObject,
				"CollectionBook", Button("CollectionBook", mainMenu.transform).gameObject,
				"Item", Button("Item", mainMenu.transform).gameObject,
				"Present", Button("Present", mainMenu.transform).gameObject);

			GameObject itemMenuObject = UIObject("ItemMenu", mainUI);
			ItemMenu itemMenu = itemMenuObject.AddComponent<ItemMenu>();
			// The menu button toggles the list; menu1 and menu2 use the blue and red incense, each
			// with its count label inside the button.
			itemMenu.menuButton = Button("IncenseMenuButton", itemMenuObject.transform, itemMenu.ToggleMenu).gameObject;
			itemMenu.menu1 = Button("BlueIncense", itemMenuObject.transform, itemMenu.OnClickUseBlueIncense).gameObject;
			itemMenu.menu2 = Button("RedIncense", itemMenuObject.transform, itemMenu.OnClickUseRedIncense).gameObject;
			itemMenu.menu1Count = Label("BlueIncenseCount", itemMenu.menu1.transform);
			itemMenu.menu2Count = Label("RedIncenseCount", itemMenu.menu2.transform);

			// ナビゲーション
			GameObject navigationObject = UIObject("Navigation", canvas, false);
			NavigationLabel navigation = navigationObject.AddComponent<NavigationLabel>();
			navigation.navi = Label("NavigationText", navigationObject.transform);
			Button navigationPanel = Button("NavigationPanel", canvas, navigation.OnNextNavigation, false);
			Set(navigation, "panel", navigationPanel.gameObject);
			// Five arrows, each with a Flasher on its ArrowImage; arrows[0] to arrows[4] become
			// navigationAllow to navigationAllow5 below.
			GameObject[] arrows = new GameObject[5];
			for (int i = 0; i < arrows.Length; i++) {
				arrows[i] = UIObject("NavigationArrow" + (i + 1), canvas, false);
				Add<Flasher>(arrows[i], "target", Picture("ArrowImage", arrows[i].transform).gameObject);
			}

			Image fadePanel = Picture("FadePanel", canvas);
			fadePanel.color = Color.black;

			GameObject overlay = UIObject("OverlayManager", canvas);
			// OverlayManager gets its own Contents holder and fade image, separate from the black
			// FadePanel above.
			Add<OverlayManager>(overlay, "contents", UIObject("Contents", overlay.transform), "fadeImage", Picture("OverlayFade", overlay.transform));

			// One story panel is built and shared: the manager, the book parts and the shop's
			// ending tiles all get this object.
			GameObject storyPanel = StoryPanelPrefab();
			// adUtility is looked up by name with GameObject.Find instead of a kept reference,
			// finding the ad utility object made above.
			Set(manager, "uiRoot", uiRoot, "targetSpowner", targetSpowner, "expGauge", gauge,
				"stageClearPanel", StageClearPanelPrefab(), "itemGetPanel", ItemGetPanelPrefab(),
				"storyPanel", storyPanel, "talkPanel", TalkPanelPrefab(),
				"navigation", navigationObject, "navigationPanel", navigationPanel.gameObject,
				"navigationAllow", arrows[0], "navigationAllow2", arrows[1], "navigationAllow3", arrows[2],
				"navigationAllow4", arrows[3], "navigationAllow5", arrows[4],
				"incenseCount", incenseCount.gameObject, "background", background, "mainMenu", mainMenu,
				"itemMenu", itemMenuObject, "adMovie", adMovie, "adUtility", GameObject.Find("AdfurikunUtility"),
				"fadePanel", fadePanel.gameObject);
			// The partial parts run after the main Set call and reuse the canvas, story panel and
			// item menu built here.
			AddBookParts(manager, canvas, storyPanel);
			AddShopParts(manager, canvas, itemMenu, storyPanel);
		}

		/// <summary>鬼とプレイヤーのプレハブ(Resources/Characters)</summary>
		public static void RegisterCharacters()
		{
			// Each resource path is registered with a builder; both use Character, differing in
			// generic type, name and tag.
			Resources.Register("Characters/oni", () => Character<ExTargetController>("oni", "Target"));
			Resources.Register("Characters/player", () => Character<PlayerTargetController>("player", "Player"));
		}

		/// <summary>
		/// For "oni" with tag Target: sprites Characters/oni_main and Characters/oni_attacked, an
		/// ExTargetController and a 20 by 20 BoxCollider; the player gets PlayerTargetController
		/// and no collider. movableRange 50 is 250 screen pixels at the header's scale of 5.
		/// </summary>
		private static GameObject Character<T>(string name, string tag) where T : ExTargetController
		{
			return Prefab(() => {
				GameObject go = Obj(name);
				go.tag = tag;
				go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Characters/" + name + "_main");
				T controller = go.AddComponent<T>();
				controller.attackedImage = Resources.Load<Sprite>("Characters/" + name + "_attacked");
				controller.movableRange = 50f;
				if (tag == "Target") {
					Add<BoxCollider>(go, "m_Size", new Vector3(20f, 20f, 1f));
				}
				return go;
			});
		}

		/// <summary>閉じるボタン付きポップアップの土台</summary>
		private static GameObject PopUp<T>(string name, out T panel) where T : Component
		{
			// The popup is a root object; its component comes back through panel so the caller can
			// wire buttons to its methods.
			GameObject go = UIObject(name, null);
			panel = go.AddComponent<T>();
			return go;
		}

		private static GameObject StageClearPanelPrefab()
		{
			return Prefab(() => {
				// The clear popup keeps its message, enemy image and fade as GameObjects, not as
				// Text or Image components.
				GameObject go = PopUp("StageClearPanel", out StageClearPanel panel);
				Picture("Image", go.transform);
				Set(panel, "clearInfo", Label("ClearInfo", go.transform));
				panel.message = Label("Message", go.transform).gameObject;
				panel.image = Picture("EnemyImage", go.transform).gameObject;
				panel.fadePanel = Picture("FadePanel", go.transform).gameObject;
				panel.okButton = Button("OkButton", go.transform, panel.Close).gameObject;
				return go;
			});
		}

		private static GameObject ItemGetPanelPrefab()
		{
			return Prefab(() => {
				GameObject go = PopUp("ItemGetPanel", out ItemGetPanel panel);
				Picture("ItemImage", UIObject("Image", go.transform).transform);
				panel.itemName = Label("ItemName", go.transform);
				panel.okButton = Button("OkButton", go.transform, panel.Close).gameObject;
				return go;
			});
		}

		private static GameObject StoryPanelPrefab()
		{
			// The StoryText line is its own prefab, and the story panel only keeps it as text.
			GameObject line = Prefab(() => {
				GameObject go = Label("StoryText", null).gameObject;
				go.AddComponent<StoryText>();
				return go;
			});
			return Prefab(() => {
				GameObject go = PopUp("StoryPanel", out StoryPanel panel);
				// The Flasher gets its target later, in AddBookParts.
				go.AddComponent<Flasher>();
				panel.fadePanel = Picture("FadePanel", go.transform).gameObject;
				panel.image = Picture("StoryImage", go.transform).gameObject;
				panel.fadeImage = Picture("FadeImage", go.transform).gameObject;
				panel.content = UIObject("Content", go.transform);
				panel.text = line;
				panel.useItemButton = Button("UseItemButton", go.transform, panel.UseItem).gameObject;
				// The return and close buttons both end in panel.Close.
				panel.returnButton = Button("ReturnButton", go.transform, panel.Close).gameObject;
				panel.nextButton = Button("NextButton", go.transform, panel.NextStory).gameObject;
				panel.nextTextButton = Button("NextTextButton", go.transform, panel.UpdateText).gameObject;
				panel.closeButton = Button("CloseButton", go.transform, panel.Close).gameObject;
				panel.skipButton = Button("SkipButton", go.transform, panel.OnClickSkip).gameObject;
				GameObject navigation = UIObject("StoryNavigation", go.transform, false);
				navigation.AddComponent<NavigationLabel>().navi = Label("StoryNavigationText", navigation.transform);
				panel.navigation = navigation;
				return go;
			});
		}

		private static GameObject TalkPanelPrefab()
		{
			return Prefab(() => {
				// The talk popup carries a StageTitlePanel component and fills the manager's
				// talkPanel field.
				GameObject go = PopUp("TalkPanel", out StageTitlePanel panel);
				panel.fadePanel = Picture("FadePanel", go.transform).gameObject;
				panel.image = Picture("EnemyImage", go.transform).gameObject;
				panel.stageText = Label("StageText", go.transform).gameObject;
				panel.titleText = Label("TitleText", go.transform).gameObject;
				Button("TalkButton", go.transform, panel.OnTouch);
				return go;
			});
		}
	}
}
