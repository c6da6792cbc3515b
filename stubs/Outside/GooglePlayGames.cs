// Stands in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi) and the engine's Social API
// (UnityEngine.Social, UnityEngine.SocialPlatforms): signs in locally and prints reports and screens.
using System;
using System.Globalization;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	class LocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }

		/// <summary>
		/// Sign-in always succeeds at once with no prompt, unlike the real platform, which can call
		/// back false.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Console.WriteLine("[social] signed in");
			callback?.Invoke(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();

		public static void ShowAchievementsUI() { Console.WriteLine("[social] achievements screen"); }

		public static void ShowLeaderboardUI() { Console.WriteLine("[social] leaderboard screen"); }
	}
}

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public static PlayGamesPlatform Activate() { return Instance; }

		/// <summary>
		/// Reports always call back true here, though the real client can report a failure.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.WriteLine("[social] score " + board + " " + score);
			callback?.Invoke(true);
		}

		public void ReportProgress(string id, double progress, Action<bool> callback)
		{
			Console.WriteLine("[social] achievement " + id + " " + progress.ToString(CultureInfo.InvariantCulture));
			callback?.Invoke(true);
		}
	}
}
