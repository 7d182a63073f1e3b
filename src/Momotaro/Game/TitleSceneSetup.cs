/*
 * The Title scene as the engine's scene file holds it: the splash, the title screen with its progress
 * and "tap to start", the scene loader and fade, and the managers that carry over into InGame.
 */
using jp.co.Fentatro.CQCommon.Analytics;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.Momotaro.MasterData;
using jp.co.Fentatro.Momotaro.UI;
using UnityEngine;
using UnityEngine.UI;
using static jp.co.Fentatro.Momotaro.Game.SceneBuilder;

namespace jp.co.Fentatro.Momotaro.Game
{
	public static class TitleSceneSetup
	{
		public static void Build()
		{
			// シーンをまたいで残るマネージャー
			GameObject managers = Obj("Managers");
			managers.AddComponent<PlayDataManager>();
			GameObject masterData = Obj("MasterData", managers.transform);
			masterData.AddComponent<LanguageMaster>();
			masterData.AddComponent<CollectionItemMaster>();
			masterData.AddComponent<GameSystemMaster>();
			masterData.AddComponent<ExpMapMaster>();
			masterData.AddComponent<StageMaster>();
			masterData.AddComponent<AdsMaster>();
			masterData.AddComponent<StoryMaster>();
			// Each AddComponent here runs that master's Awake at once because the object is
			// active, so the masters wake in this order. A master whose Awake looks for one added
			// further down finds none yet.
			masterData.AddComponent<ExMasterDataManager>();
			GameObject initializer = Obj("SingletonInitializer", managers.transform);
			initializer.AddComponent<ResourceManager>();
			initializer.AddComponent<SingletonInitializer>();
			Obj("GoogleAnalytics", managers.transform).AddComponent<CGoogleAnalytics>();
			GameObject ads = Obj("AdsManager", managers.transform);
			Obj("HomeFooterBanner", ads.transform).AddComponent<AMoAdController>();
			Obj("HomeHeaderBanner", ads.transform).AddComponent<AndCController>();
			ads.AddComponent<AdsPublishChecker>();
			ads.AddComponent<AdsManager>();

			GameObject fade = Obj("FadeManager");
			Transform fadeCanvas = UIObject("FadeCanvas", fade.transform).transform;
			fadeCanvas.gameObject.AddComponent<Canvas>();
			// FadeImage starts inactive, so the black image covers nothing until something
			// activates it.
			Image fadeImage = Picture("FadeImage", fadeCanvas, false);
			fadeImage.color = Color.black;
			Add<FadeManager>(fade, "fadeImage", fadeImage);

			Obj("SceneLoader").AddComponent<SceneLoader>();

			// タイトル画面
			GameObject canvas = UIObject("Canvas", null);
			Canvas uiRoot = canvas.AddComponent<Canvas>();
			GameObject progress = UIObject("InitializeProgress", canvas.transform);
			// ProgressText hangs under the Canvas, not under InitializeProgress. The two are tied
			// only through the text field set next.
			Text progressText = Label("ProgressText", canvas.transform, "0%");
			InitializeProgress initializeProgress = Add<InitializeProgress>(progress, "text", progressText);
			GameObject scene = Obj("TitleSceneManager");
			// The manager is added before its fields can be set because the TapToStart button
			// needs manager.OnTouchScreen as its handler. Its fields are filled by the Set below,
			// after its Awake has already run.
			TitleSceneManager manager = scene.AddComponent<TitleSceneManager>();
			Button tapToStart = Button("TapToStart", canvas.transform, manager.OnTouchScreen);
			Label("TapToStartText", tapToStart.transform, "Tap to start");
			Set(manager, "uiRoot", uiRoot, "nextScene", "InGame", "fadeTime", 0.5f,
				"tapToStart", tapToStart.gameObject, "initializeProgress", initializeProgress);

			// Splash is made last under the Canvas, so it is the last child and uGUI draws it over
			// the progress text and TapToStart.
			GameObject splash = UIObject("Splash", canvas.transform);
			Image splashImage = Picture("SplashImage", splash.transform, false);
			Add<Splash>(splash, "splash", splashImage);
		}
	}
}
