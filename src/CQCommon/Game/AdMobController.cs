using UnityEngine;
using System.Collections.Generic;
using UniRx;
using GoogleMobileAds.Api;

namespace jp.co.Fentatro.CQCommon.Game
{
  using jp.co.Fentatro.CQCommon.Common;
  public class AdMobController : MonoBehaviour {

    [SerializeField]
    private string id;

    [SerializeField]
    private string androidAdId;
    [SerializeField]
    private string iOSAdId;

    public BannerView bannerView;
    public static InterstitialAd interstitial;
    public enum AdType{
      Banner,
      Interstitial,
    }

    [SerializeField]
    private AdType adType;
    private string adUnitId;
    [SerializeField]
    private List<string> testDevices;
    private static bool isInterstitialInit = false;
    private static readonly int InterStitialLoadRetryNum = 5;
    private static readonly double InterStitialLoadRetryInterval = 500;

    public bool isInitialize = false;


    public void Init(){
      // このゲームオブジェクトの要素チェック
      var idSet = SingletonMonoBehaviour<MasterDataManager>.Instance.AdsMaster.GetIdSet(id);
      if(idSet==null){
        Debug.LogError(id + " is not set to AdsMaster");
        return;
      }
      androidAdId = idSet.androidId;
      iOSAdId = idSet.iOSId;
      Debug.Log("Set Ads Id! " + id + "[androidId:" + androidAdId + ", iOsId:" + iOSAdId + "]");
      adUnitId = androidAdId;
      #if UNITY_IOS
      adUnitId = iOSAdId;
      #endif
      testDevices.Add("2D13712469C9761EC921C2746CE7EC5D");//Dev機
      testDevices.Add("abab442fd17fbc3ebd303ef916da12c5");
      testDevices.Add("6D6867489A0221B08F2A3F7CC22F40E8");

      if(adType == AdType.Banner){
        RequestBanner();
      }else{
        RequestInterstitial();
      }
      isInitialize = true;
    }

    public void Show(){
      if ( !isInitialize ){
        return;
      }
      if ( adType == AdType.Banner ){
        bannerView.Show();
      }else{
        ShowInterstitialRequest();
      }
    }

    private void ShowInterstitialRequest(){
      bool isShow = false;
      Observable.Interval(System.TimeSpan.FromMilliseconds(InterStitialLoadRetryInterval))
        .TakeWhile(x=>x<InterStitialLoadRetryNum && !isShow)
        .Subscribe(x=>{
          if(!isShow && interstitial.IsLoaded()){
            isShow = true;
            interstitial.Show();
          }
        });
    }

    public bool IsLoadedInterstitial(){
      return interstitial.IsLoaded();
    }

    public void Hide(){
      if ( !isInitialize ){
        return;
      }
      if ( adType == AdType.Banner ){
        bannerView.Hide();
      }
    }

    private void RequestBanner(){
      bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
      var request = GetRequest();

      bannerView.LoadAd(request);
      bannerView.Hide();
    }

    private void RequestInterstitial(){
      if(isInterstitialInit){
        return;
      }
      isInterstitialInit = true;
      interstitial = new InterstitialAd(adUnitId);
      var request = GetRequest();

      interstitial.OnAdFailedToLoad += (sender, e)=>{
        interstitial.Destroy();
        isInterstitialInit = false;
        RequestInterstitial();
      };
      interstitial.OnAdClosed += (sender, e)=>{
        interstitial.Destroy();
        isInterstitialInit = false;
        RequestInterstitial();
      };
      interstitial.LoadAd(request);
    }

    private AdRequest GetRequest(){
      AdRequest.Builder builder = new AdRequest.Builder();
      builder.AddTestDevice(AdRequest.TestDeviceSimulator);
      foreach(var item in testDevices){
        builder.AddTestDevice(item);
      }
      var request = builder.Build();
      return request;
    }
  }
}
