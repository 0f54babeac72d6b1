// Stand-in for the Google Play Games plug-in's parts that src/GooglePlayGames lacks: the platform signs in one
// local player (this device) and prints achievement and UI calls; there is no Google service here.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public string userName { get { return "Local Player"; } }
			public string id { get { return SystemInfo.deviceUniqueIdentifier; } }
			/// <summary>
			/// Sign-in always succeeds at once, with a fixed name and the device identifier as the
			/// id; the plug-in signs in a Google account, and that can fail.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				StandIn.Engine.Print("PlayGames sign-in " + id);
				callback(true);
			}
		}

		static PlayGamesPlatform instance;
		readonly LocalUser user = new LocalUser();
		public static bool DebugLogEnabled;
		public ILocalUser localUser { get { return user; } }
		/// <summary>
		/// This stub gives null here, where the plug-in gives a real-time multiplayer client.
		/// </summary>
		public BasicApi.Multiplayer.IRealTimeMultiplayerClient RealTime { get { return null; } }

		public static PlayGamesPlatform Activate()
		{
			if (instance == null) { instance = new PlayGamesPlatform(); }
			Social.Active = instance;
			return instance;
		}
		public void ShowAchievementsUI() { StandIn.Engine.Print("PlayGames ShowAchievementsUI"); }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			StandIn.Engine.Print("PlayGames ReportProgress " + achievementID + " " + progress);
			callback(true);
		}
		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			StandIn.Engine.Print("PlayGames IncrementAchievement " + achievementID + " " + steps);
			callback(true);
		}
		/// Saved games are not kept here: the load reports failure.
		public void LoadState(int slot, OnStateLoadedListener listener)
		{
			StandIn.Engine.Print("PlayGames LoadState " + slot);
			listener.OnStateLoaded(false, slot, null);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public interface OnStateLoadedListener
	{
		void OnStateLoaded(bool success, int slot, byte[] data);
		byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData);
		void OnStateSaved(bool success, int slot);
	}

	public enum ResponseStatus { Success = 1, InternalError = -2 }
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public interface IRealTimeMultiplayerClient { }
	public class Invitation { }
	public class TurnBasedMatch { }
}

namespace GooglePlayGames.BasicApi.Nearby
{
	public struct EndpointDetails { }
}
