// Stand-ins for the ad plug-ins: Google Mobile Ads (GoogleMobileAds.Api), Unity Ads
// (UnityEngine.Advertisements) and Chartboost (Prime31). No network: every show prints a line.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public class AdSize { public static AdSize SmartBanner = new AdSize (); }
	public enum AdPosition { Top }

	public class AdRequest
	{
		public class Builder { public AdRequest Build () { return new AdRequest (); } }
	}

	public class BannerView
	{
		AdPosition position;
		public BannerView (string adUnitId, AdSize size, AdPosition position) { this.position = position; }
		public void LoadAd (AdRequest request) { Console.WriteLine ("AdMob banner loaded at " + position); }
		public void Show () { Console.WriteLine ("AdMob banner shown"); }
		public void Hide () { Console.WriteLine ("AdMob banner hidden"); }
		public void Destroy () { Console.WriteLine ("AdMob banner destroyed"); }
	}

	public class InterstitialAd
	{
		bool loaded;
		public InterstitialAd (string adUnitId) { }
		/// <summary>
		/// Loading succeeds at once here, whereas the Google Mobile Ads SDK loads over the network
		/// and can fail.
		/// </summary>
		public void LoadAd (AdRequest request) { loaded = true; }
		public bool IsLoaded () { return loaded; }

		public void Show ()
		{
			loaded = false;
			Console.WriteLine ("AdMob interstitial shown");
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
	public class ShowOptions { public Action<ShowResult> resultCallback; }

	public static class Advertisement
	{
		static bool initialized;
		/// <summary>Placements whose video has not loaded yet; only a test adds one.</summary>
		public static List<string> loading = new List<string> ();
		/// <summary>
		/// This is always true here, whereas Unity Ads answers according to the platform.
		/// </summary>
		public static bool isSupported { get { return true; } }

		public static void Initialize (string gameId)
		{
			initialized = true;
			Console.WriteLine ("Unity Ads initialised for game " + gameId);
		}

		public static bool IsReady () { return IsReady ("defaultZone"); }
		public static bool IsReady (string placementId) { return initialized && !loading.Contains (placementId); }
		public static void Show () { Console.WriteLine ("Unity Ads video shown"); }

		public static void Show (string zoneId, ShowOptions options)
		{
			bool ready = IsReady (zoneId);
			Console.WriteLine ("Unity Ads video " + (ready ? "shown" : "failed") + " at " + zoneId);
			// The result arrives at once inside Show, and always as Finished when ready. Unity Ads
			// calls back only after the video closes and can report Skipped.
			options.resultCallback (ready ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}

namespace Prime31
{
	/// <summary>Remembers what is cached at each location; a show uses that cache up.</summary>
	public static class Chartboost
	{
		static HashSet<string> cached = new HashSet<string> ();
		public static event Action<int> didCompleteRewardedVideoEvent;

		public static void init (string appId, string appSignature, string iosAppId, string iosAppSignature, bool shouldRequestInterstitialsInFirstSession) { }
		public static void cacheInterstitial (string location) { cached.Add ("interstitial " + location); }
		public static bool hasCachedInterstitial (string location) { return cached.Contains ("interstitial " + location); }
		public static void showInterstitial (string location) { Show ("interstitial", location); }
		public static void cacheRewardedVideo (string location) { cached.Add ("rewarded video " + location); }
		public static bool hasCachedRewardedVideo (string location) { return cached.Contains ("rewarded video " + location); }
		public static void cacheMoreApps (string location) { cached.Add ("more apps " + location); }
		public static void showMoreApps (string location) { Show ("more apps", location); }

		public static void showRewardedVideo (string location)
		{
			Show ("rewarded video", location);
			if (didCompleteRewardedVideoEvent != null)
				didCompleteRewardedVideoEvent (0);
		}

		static void Show (string kind, string location)
		{
			cached.Remove (kind + " " + location);
			Console.WriteLine ("Chartboost " + kind + " shown at " + location);
		}
	}
}
