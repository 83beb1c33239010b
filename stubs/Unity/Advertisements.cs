// Stand-in for Unity Ads, an ad service: an ad is always ready, and showing one only logs it; a
// rewarded one ends Finished.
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
		public static bool IsReady(string placementId = null) { return true; }

		public static void Show(string placementId = null, ShowOptions options = null)
		{
			Debug.Log("Ad shown: " + (placementId ?? "video"));
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
