// Stand-in for the native-services plug-in (VoxelBusters.NativePlugins): a working cloud key-value
// store in memory, the device's connection switched by the host, and a game service (sign-in,
// leaderboards, achievements) that is not rebuilt: signed out until the host signs the player in,
// and while signed out every call answers with failure.
using System;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

public static class NPBinding
{
	public static CloudServices CloudServices = new CloudServices();
	public static NetworkConnectivity NetworkConnectivity = new NetworkConnectivity();
	public static GameServices GameServices = new GameServices();
	public static Utility Utility = new Utility();
}

namespace VoxelBusters.NativePlugins
{
	public enum eLeaderboardTimeScope { ALL_TIME }

	public class BillingProduct { }

	public class Leaderboard
	{
		public int MaxResults;
	}

	/// <summary>Billing answers no products.</summary>
	public static class NPSettings
	{
		public static BillingSettings Billing = new BillingSettings();
	}

	public class BillingSettings
	{
		public BillingProduct[] Products = new BillingProduct[0];
	}

	/// <summary>A key never set reads as "", false or 0.</summary>
	public class CloudServices
	{
		readonly Dictionary<string, object> store = new Dictionary<string, object>();

		public void Initialise() => Debug.Log("CloudServices: initialised");
		public string GetString(string key) => store.TryGetValue(key, out var v) && v is string s ? s : "";
		public bool GetBool(string key) => store.TryGetValue(key, out var v) && v is bool b && b;
		public long GetLong(string key) => store.TryGetValue(key, out var v) && v is long l ? l : 0;
		public void SetBool(string key, bool value) => store[key] = value;
		public void SetLong(string key, long value) => store[key] = value;
	}

	/// <summary>Connected by default; the host switches it, and a change raises the event.</summary>
	public class NetworkConnectivity
	{
		public static event Action<bool> NetworkConnectivityChangedEvent;

		public bool IsConnected { get; private set; } = true;

		public void Initialise() => Debug.Log("NetworkConnectivity: initialised");

		public void Set(bool connected)
		{
			if (connected == IsConnected) return;
			IsConnected = connected;
			NetworkConnectivityChangedEvent?.Invoke(connected);
		}
	}

	public class LocalUser
	{
		public bool IsAuthenticated { get; internal set; }

		public void Authenticate(Action<bool, string> onCompletion)
			=> onCompletion(IsAuthenticated, GameServices.Answer("Authenticate", IsAuthenticated));

		public void SignOut(Action<bool, string> onCompletion)
		{
			bool wasIn = IsAuthenticated;
			IsAuthenticated = false;
			onCompletion(wasIn, GameServices.Answer("SignOut", wasIn));
		}
	}

	public class GameServices
	{
		public LocalUser LocalUser = new LocalUser();
		/// <summary>The last score reported to each leaderboard.</summary>
		public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

		/// <summary>For the host: the player signs in.</summary>
		public void SignIn()
		{
			LocalUser.IsAuthenticated = true;
			Debug.Log("GameServices: signed in");
		}

		public bool IsAvailable() => LocalUser.IsAuthenticated;

		internal static string Answer(string call, bool ok)
		{
			Debug.Log($"GameServices.{call}: {(ok ? "done" : "failed, not signed in")}");
			return ok ? null : "not signed in";
		}

		string Answer(string call) => Answer(call, LocalUser.IsAuthenticated);

		public void ReportProgressWithGlobalID(string achievementGID, double progress, Action<bool, string> onCompletion)
		{
			var error = Answer($"ReportProgressWithGlobalID({achievementGID}, {progress})");
			onCompletion(error == null, error);
		}

		public void ReportScoreWithGlobalID(string leaderboardGID, long score, Action<bool, string> onCompletion)
		{
			var error = Answer($"ReportScoreWithGlobalID({leaderboardGID}, {score})");
			if (error == null) Scores[leaderboardGID] = score;
			onCompletion(error == null, error);
		}

		public Leaderboard CreateLeaderboardWithGlobalID(string leaderboardGID) => new Leaderboard();

		public void ShowLeaderboardUIWithGlobalID(string leaderboardGID, eLeaderboardTimeScope timeScope, Action<string> onCompletion)
			=> onCompletion(Answer($"ShowLeaderboardUIWithGlobalID({leaderboardGID})"));

		public void ShowAchievementsUI(Action<string> onCompletion) => onCompletion(Answer("ShowAchievementsUI"));
	}

	public class Utility
	{
		public RateMyApp RateMyApp = new RateMyApp();
	}

	public class RateMyApp
	{
		public void AskForReviewNow() => Debug.Log("RateMyApp: review requested");
	}
}
