// Stand-ins for the ad services that the scripts call: Unity Ads, Heyzap and the game's ADManager
// glue. No ad is fetched or shown: by default no network has a video, as with no connection, and
// the host says which one has a video ready and how the viewer ends a Unity video.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>Whether a video is ready, and how the viewer ends it.</summary>
		public static bool ready;
		public static ShowResult outcome = ShowResult.Finished;

		public static bool IsReady(string placementId) => ready;

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Unity Ads video " + placementId + ": " + outcome);
			showOptions.resultCallback?.Invoke(outcome);
		}
	}
}

namespace Heyzap
{
	public static class HZIncentivizedAd
	{
		/// <summary>Whether a video is ready.</summary>
		public static bool available;

		public static void Fetch() { }

		public static bool IsAvailable() => available;

		public static void Show() => UnityEngine.Debug.Log("Heyzap video plays");
	}
}

public static class ADManager
{
	public static bool showInterstitial;

	public static void HideBanner() => Log("HideBanner()");
	public static void HideNativeBanner(string position) => Log("HideNativeBanner(" + position + ")");
	public static void ShowBanner(int position) => Log("ShowBanner(" + position + ")");
	public static void ShowNativeBannerSmallLeft(int position) => Log("ShowNativeBannerSmallLeft(" + position + ")");
	public static void ShowNativeBannerSmallRight(int position) => Log("ShowNativeBannerSmallRight(" + position + ")");
	public static void Failed() => Log("Failed()");
	public static void Cleared() => Log("Cleared()");
	public static void Paused() => Log("Paused()");
	public static void BackPress() => Log("BackPress()");

	static void Log(string call) => UnityEngine.Debug.Log("ADManager." + call);
}
