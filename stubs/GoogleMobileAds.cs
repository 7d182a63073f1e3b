// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): banner and interstitial ads that
// show nothing. They keep whether they are loaded and shown, and log each call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		readonly List<string> testDevices;

		AdRequest(List<string> testDevices) { this.testDevices = testDevices; }

		public class Builder
		{
			readonly List<string> testDevices = new List<string>();

			public Builder AddTestDevice(string deviceId)
			{
				testDevices.Add(deviceId);
				return this;
			}

			public AdRequest Build() { return new AdRequest(testDevices); }
		}
	}

	public class BannerView
	{
		readonly string adUnitId;

		public bool Loaded { get; private set; }
		public bool Shown { get; private set; }

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId;
			Shown = true;
			Debug.Log("GoogleMobileAds: banner " + adUnitId + " at " + position);
		}

		public void LoadAd(AdRequest request)
		{
			Loaded = true;
			Debug.Log("GoogleMobileAds: banner " + adUnitId + " loaded (no ad here)");
		}

		public void Show()
		{
			Shown = true;
			Debug.Log("GoogleMobileAds: banner " + adUnitId + " shown");
		}

		public void Hide()
		{
			Shown = false;
			Debug.Log("GoogleMobileAds: banner " + adUnitId + " hidden");
		}
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		/// <summary>
		/// This stub never raises these events, unlike the plugin, which raises them when a load
		/// fails or when a shown ad is closed.
		/// </summary>
		public event EventHandler<EventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;

		public int ShowCount { get; private set; }

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			// Here the ad counts as loaded at once, whereas the plugin loads it asynchronously
			// over the network.
			loaded = true;
			Debug.Log("GoogleMobileAds: interstitial " + adUnitId + " loaded (no ad here)");
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			ShowCount++;
			Debug.Log("GoogleMobileAds: interstitial " + adUnitId + " shown");
		}

		public void Destroy()
		{
			loaded = false;
			Debug.Log("GoogleMobileAds: interstitial " + adUnitId + " destroyed");
		}
	}
}
