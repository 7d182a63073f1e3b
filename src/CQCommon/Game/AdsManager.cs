/*
 * Persistent ad hub that indexes its child AndC, AMoAd and AdMob controllers by GameObject name.
 * It initializes them once the publish checker enables ads, and routes show and hide calls to
 * whichever dictionary holds the name. Interstitials are throttled by a per-name counter in
 * PlayerPrefs against limits from master data. A GameTimer saved through the IPlayDataControl
 * cycle gates one movie ad by elapsed time. Banners switch between home and island sets depending
 * on the active camera.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;
using System;
using jp.co.Fentatro.CQCommon.Common;

namespace jp.co.Fentatro.CQCommon.Game
{
  public class AdsManager : SingletonDontDestroyOnLoadMonoBehaviour<AdsManager>, IPlayDataControl
  {
    /// <summary>
    /// Keyed by child GameObject name; Dictionary.Add throws if two children of the same controller
    /// type share a name.
    /// </summary>
    protected Dictionary<string, AndCController> _adList = new Dictionary<string, AndCController>();
    protected Dictionary<string, AMoAdController> _amoadList = new Dictionary<string, AMoAdController>();
    protected Dictionary<string, AdMobController> _admobList = new Dictionary<string, AdMobController>();
    /// <summary>
    /// Compared in seconds against the master-data smallExpItemZeroAdInterval to decide if the
    /// movie ad is playable.
    /// </summary>
    private GameTimer smallExpItemZeroAdsTimer;

    public enum MovieType
    {
      UnityAds,
      UnityAds4BillingItem,
    }

    protected override void Initialize(){
      base.Initialize();
      InitializeAd();
    }

    public virtual void InitializeAd(){
      // Ad初期化
      var list = this.gameObject.GetComponentsInChildren<AndCController>();
      foreach ( AndCController ad in list ){
        _adList.Add(ad.name, ad);
      }
      var alist = this.gameObject.GetComponentsInChildren<AMoAdController>();
      foreach ( AMoAdController ad in alist ){
        _amoadList.Add(ad.name, ad);
      }

      var admoblist = this.gameObject.GetComponentsInChildren<AdMobController>();
      foreach ( AdMobController ad in admoblist ){
        _admobList.Add(ad.name, ad);
      }
      
      // Controllers are only indexed here; their Init runs later in this listener, once ads are
      // enabled. A banner is then shown unless it is the first boot or no BaseInGameSceneManager
      // exists.
      SingletonMonoBehaviour<AdsPublishChecker>.Instance.OnEnablePublish.AddListener(()=>{
        foreach ( AndCController ad in list ){
          ad.Init();
        }
        foreach ( AMoAdController ad in alist ){
          ad.Init();
        }
        foreach ( AdMobController ad in admoblist ){
          ad.Init();
        }
        // Instance returns null with a warning when no such scene manager exists, which skips the
        // banner step.
        var baseScene = SingletonMonoBehaviour<BaseInGameSceneManager>.Instance;
        if(baseScene!=null && !SingletonMonoBehaviour<ApplicationStateManager>.Instance.IsFirstBoot()){
          BannerShow();
        }
      });
    }

    public virtual void LoadData(PlayData data)
    {
      string name = GetType ().FullName;
      // Keyed by the runtime type's full name, so a subclass keeps its own entry; a new GameTimer
      // is used when nothing is saved.
      smallExpItemZeroAdsTimer = data.Load (name, "smallExpItemZeroAdsTimer", new GameTimer ());
      //ここから下を新規追加を繰り返してけば良いはずです
    }

    public virtual void SaveData()
    {
      var dataManager = SingletonMonoBehaviour<PlayDataManager>.Instance;
      string name = GetType ().FullName;
      dataManager.Save (
        name,
        new Dictionary<string, object>() {
          { "smallExpItemZeroAdsTimer", smallExpItemZeroAdsTimer}
          //ここから下を新規追加を繰り返してけば良いはずです
        }
      );
    }

    /// <summary>
    /// AndCのIDを指定して広告表示
    /// </summary>
    public void Show(string objName){
      // Checked in order AndC, AMoAd, AdMob; the first dictionary holding the name wins and
      // unknown names do nothing.
      if ( _adList.ContainsKey ( objName ) ){
        var ad = _adList[objName];
        ad.Show();
      }else if ( _amoadList.ContainsKey ( objName ) )
      {
        var ad = _amoadList[objName];
        ad.Show();
      }else if ( _admobList.ContainsKey ( objName ) )
      {
        var ad = _admobList[objName];
        ad.Show();
      }
    }

    //インタースティシャル広告の表示
    public void ShowInst(string objName){
      // Names missing from the master-data interstitial table never show an ad and leave their
      // counter untouched.
      var interstitialList = SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem.interstitialList;
      if(!interstitialList.ContainsKey(objName)){
        return;
      }
      var maxCount = interstitialList[objName];
      var count = 0;
      if(PlayerPrefs.HasKey ( objName ))
      {
        count=PlayerPrefs.GetInt ( objName );
      }
      // Example: with maxCount 3 and a stored count of 2, this call makes 3, shows the ad and
      // stores 0; the next two calls store 1 and 2.
      count++; //プレイ回数を増やす。
      Debug.Log("InterStitial key["+objName+"] maxCount:"+maxCount+"   :  count:"+count);
      if (count >= maxCount)
      {
        count = 0;
        PlayerPrefs.SetInt ( objName, count );

        // Only AndC and AdMob controllers are tried here; an AMoAd controller with this name is
        // not reached.
        if ( _adList.ContainsKey ( objName ) )
        {
          var ad = _adList[objName];
          ad.Show();
        }
        else if ( _admobList.ContainsKey ( objName ) )
        {
          var ad = _admobList[objName];
          ad.Show();
        }
      }
      PlayerPrefs.SetInt ( objName, count );
    }

    /// <summary>
    /// AndCのIDを指定して広告非表示
    /// </summary>
    public void Hide(string objName){
      if ( _adList.ContainsKey ( objName ) ){
        var ad = _adList[objName];
        ad.Hide();
      }else if ( _amoadList.ContainsKey ( objName ) )
      {
        var ad = _amoadList[objName];
        ad.Hide();
      }else if ( _admobList.ContainsKey ( objName ) )
      {
        var ad = _admobList[objName];
        ad.Hide();
      }
    }

    /// <summary>
    /// UnityAds上でのIDを指定してムービー広告を表示
    /// </summary>
    public virtual void Play(string objName, MovieType type = MovieType.UnityAds){
    }

    /// <summary>経験値アイテム０ムービーを再生する</summary>
    public void LargeExpItemZeroMovieAdPlay()
    {
      // Play has an empty body in this class, so these helpers act only through a subclass
      // override.
      Play("UnityAds", MovieType.UnityAds);
    }

    /// <summary>経験値アイテム０ムービーを再生する</summary>
    public void SmallExpItemZeroMovieAdPlay()
    {
      Play("UnityAds", MovieType.UnityAds);
    }
    /// <summary>プッシュくんボタンムービーを再生する</summary>
    public void PushMovieButtonMovieAdPlay()
    {
      Play("UnityAds", MovieType.UnityAds4BillingItem);
    }

    /// <summary>
    /// 小さい三日月を配置可能判定（三日月０用の広告を再生可能な時は小さい三日月を配置可能）
    /// </summary>
    public bool IsPlayableSmallExpItemZeroMovieAd()
    {
      var gameSystem = SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem;
      var span = gameSystem.smallExpItemZeroAdInterval;
      // Example: with an interval of 600, this returns true once the timer reports at least 600
      // seconds.
      return smallExpItemZeroAdsTimer.GetTotalSeconds() >= span;
    }

    /// <summary>
    /// 小さい三日月用の広告を、全力で配置が可能な状態にする
    /// </summary>
    public void ResetPlayableSmallExpItemZeroMovieAd()
    {
      var gameSystem = SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem;
      var span = gameSystem.smallExpItemZeroAdInterval;
      // Sets the timer's time to one interval before now and saves at once, so the new state
      // survives a restart.
      smallExpItemZeroAdsTimer.time = DateTime.Now.AddSeconds(-1 * span);
      SaveData();
    }

    public void ResetSmallExpItemZeroMovieAdTimer()
    {
      smallExpItemZeroAdsTimer.ResetTimer();
      SaveData();
    }

    public void BannerShow()
    {
      // When neither camera is active, the banners are left as they are.
      if ( SingletonMonoBehaviour<CameraChanger>.Instance.IsBaseCamera() )
      { // Hpmeの場合
        ShowHome ();
      }
      else if ( SingletonMonoBehaviour<CameraChanger>.Instance.IsOnigashimaCamera() )
      { // Shimaの場合
        ShowOnigashima ();
      }
    } 

    public void BannerHide()
    {
      // Without AdMob children all four names go through Hide. With AdMob, the home header is
      // toggled by deactivating its child GameObject, and the island header is not touched.
      if ( _admobList.Count == 0 ) {
        Hide("ShimaFooterBanner");
        Hide("ShimaHeaderBanner");
        Hide("HomeFooterBanner");
        Hide("HomeHeaderBanner");
      } else {
        Hide("ShimaFooterBanner");
        Hide("HomeFooterBanner");
        transform.Find("HomeHeaderBanner").gameObject.SetActive ( false );
      }
    }

    public void ShowHome(){
      // Same split as BannerHide: with AdMob, the home header child is activated directly instead
      // of going through Show.
      if ( _admobList.Count == 0 ) {
        Hide("ShimaFooterBanner");
        Hide("ShimaHeaderBanner");
        Show("HomeFooterBanner");
        Show("HomeHeaderBanner");
      } else {
        Hide("ShimaFooterBanner");
        Show("HomeFooterBanner");
        transform.Find("HomeHeaderBanner").gameObject.SetActive ( true );
      }
    }
    public void ShowOnigashima(){
      if ( _admobList.Count == 0 ) {
        Hide("HomeFooterBanner");
        Hide("HomeHeaderBanner");
        Show("ShimaFooterBanner");
        Show("ShimaHeaderBanner");
      } else {
        Hide("HomeFooterBanner");
        Show("ShimaFooterBanner");
        transform.Find("HomeHeaderBanner").gameObject.SetActive ( false );
      }
    }
  }
}
