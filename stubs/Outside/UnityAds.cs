// Stands in for Unity Ads (UnityEngine.Advertisements): every rewarded ad is ready and watched to the end.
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
		public static bool IsReady() { return true; }

		public static void Show(string zone, ShowOptions options)
		{
			Console.WriteLine("[ads] rewarded " + zone);
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
