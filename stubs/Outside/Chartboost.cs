// Stands in for the Chartboost SDK (ChartboostSDK): rewarded videos cache, display and complete at once.
using System;
using System.Collections.Generic;

#pragma warning disable CS0067 // events the stand-in never raises

namespace ChartboostSDK
{
	public enum CBImpressionError { Internal, InternetUnavailable, NetworkFailure, NoAdFound, SessionNotStarted }

	public class CBLocation
	{
		public static readonly CBLocation MainMenu = new CBLocation("MainMenu");
		public static readonly CBLocation GameScreen = new CBLocation("GameScreen");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public static class Chartboost
	{
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo,
			didCacheRewardedVideo, didDisplayRewardedVideo;
		public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

		public static bool hasRewardedVideo(CBLocation loc) { return cached.Contains(loc); }

		public static void cacheRewardedVideo(CBLocation loc)
		{
			cached.Add(loc);
			didCacheRewardedVideo?.Invoke(loc);
		}

		public static void showRewardedVideo(CBLocation loc)
		{
			if (shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(loc)) return;
			Console.WriteLine("[ads] chartboost " + loc);
			didDisplayRewardedVideo?.Invoke(loc);
			// Completion comes at once with a reward of 0 and no dismiss or close event, unlike
			// the SDK, which reports these after the video is watched.
			didCompleteRewardedVideo?.Invoke(loc, 0);
		}
	}
}
