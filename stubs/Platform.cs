// Stand-in for the phone's game-center and friend platform: the messenger SDK behind the scene's
// FenretoMobilePlatform object (an empty component in the game) and the activity calls that reach it. One
// local player (this device) is signed in. The platform is a phone-number messenger: its friends are the
// phone's contacts, and here the contacts are the users in the database that have a phone number (UserMDN),
// so the lists come from this machine's data. The platform answers the game as it would:
//  - at sign-in, the player's own row to MainRoot's SetUserInfo and the friend list (the player and the
//    contacts) to GameDataManager's SetFriendScoreInfo, as rows {"id", "name", "mdn", "imageUrl",
//    "messageYn"} (the reply format MSWResultParser reads); every contact accepts game messages ("Y");
//  - the same contacts as the invite list, put into UserFriendTableScript.dicInviteFriendTableList (the
//    game's SetFriendState, where friend states would enter, is empty);
//  - an invitation (SetInviteFriend) with ConnectGUI's SetFriendInviteQuery: true once per friend, false when
//    that friend was already invited since sign-in;
//  - a shell message (SetSendHeartMessage) with SetSendFriendMessageQuery(true): the game's query runs; false
//    while the game's cooldown row for that friend (the sender's row, Invited 0) is still there; a
//    boast (SetSendProudMessage) with SetSendFriendMessageQuery(false): sent, no query behind it.
// Nothing is sent anywhere; each answer is printed with the activity call that asked for it.
using System;
using System.Collections.Generic;
using MySqlConnector;
using Newtonsoft.Json;
using UnityEngine;

namespace StandIn
{
	public static class Platform
	{
		const string DefaultDb = "Server=127.0.0.1;Port=3306;User ID=game;Password=game;Database=compass2012";

		static readonly HashSet<string> invited = new HashSet<string>();

		/// Signs the local player in and hands the game its friend and invite lists.
		public static void SignIn()
		{
			invited.Clear();
			string me = SystemInfo.deviceUniqueIdentifier;
			List<Dictionary<string, string>> friends = new List<Dictionary<string, string>> { Friend(me, string.Empty, string.Empty, string.Empty) };
			Dictionary<string, Dictionary<string, object>> invites = new Dictionary<string, Dictionary<string, object>>();
			using (MySqlConnection c = new MySqlConnection(Environment.GetEnvironmentVariable("GAME_DB") ?? DefaultDb))
			{
				c.Open();
				MySqlCommand cmd = new MySqlCommand("SELECT u.UniqueName, u.userName, u.UserMDN, s.userImageUrl FROM AP_UserBaseTableInfo u"
					+ " LEFT JOIN AP_ScoreTableInfo s ON s.UserID = u.UserID WHERE u.UniqueName = @me OR u.UserMDN <> '' ORDER BY u.UserID", c);
				cmd.Parameters.AddWithValue("@me", me);
				using (MySqlDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						string id = Text(r, 0), name = Text(r, 1), mdn = Text(r, 2), image = Text(r, 3);
						if (id == me) { friends[0] = Friend(me, name, mdn, image); continue; }
						friends.Add(Friend(id, name, mdn, image));
						invites[id] = new Dictionary<string, object> { { "UserID", id }, { "UserAccountID", id }, { "userName", name }, { "UserImageUrl", image }, { "bInvitation", true } };
					}
				}
			}
			Engine.Print("Platform sign-in " + me + ", " + (friends.Count - 1) + " friends");
			GameObject.Find("MainRoot").SendMessage("SetUserInfo", JsonConvert.SerializeObject(friends.GetRange(0, 1)));
			GameObject data = GameObject.Find("GameDataManager");
			data.SendMessage("SetFriendScoreInfo", JsonConvert.SerializeObject(friends));
			JsonConvert.PopulateObject(JsonConvert.SerializeObject(new Dictionary<string, object> { { "dicInviteFriendTableList", invites } }), data.GetComponent("UserFriendTableScript"));
		}

		/// An activity call the platform answers (called by the JNI stand-in after printing it).
		internal static void Answer(string method, object[] args)
		{
			string friend = args != null && args.Length > 0 && args[0] != null ? args[0].ToString() : string.Empty;
			switch (method)
			{
				case "SetInviteFriend": Reply("SetFriendInviteQuery", invited.Add(friend)); break;
				case "SetSendHeartMessage": Reply("SetSendFriendMessageQuery", !Messaged(friend)); break;
				case "SetSendProudMessage": Reply("SetSendFriendMessageQuery", false); break;
			}
		}

		static void Reply(string method, bool value)
		{
			Engine.Print("Platform answers " + method + "(" + value + ")");
			GameObject.Find("ConnectGUI").SendMessage(method, value);
		}

		// The game's cooldown row: the sender's own copy of a shell message, deleted when the cooldown ends.
		static bool Messaged(string friend)
		{
			using (MySqlConnection c = new MySqlConnection(Environment.GetEnvironmentVariable("GAME_DB") ?? DefaultDb))
			{
				c.Open();
				MySqlCommand cmd = new MySqlCommand("SELECT COUNT(*) FROM AP_InviteFriendTableInfo WHERE UniqueName = @me AND SendUniqueName = @friend AND Invited = 0", c);
				cmd.Parameters.AddWithValue("@me", SystemInfo.deviceUniqueIdentifier);
				cmd.Parameters.AddWithValue("@friend", friend);
				return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
			}
		}

		static Dictionary<string, string> Friend(string id, string name, string mdn, string image)
		{
			return new Dictionary<string, string> { { "id", id }, { "name", name }, { "mdn", mdn }, { "imageUrl", image }, { "messageYn", "Y" } };
		}

		static string Text(MySqlDataReader r, int i) { return r.IsDBNull(i) ? string.Empty : r.GetValue(i).ToString(); }
	}

	/// The platform's SDK object: it signs in when the game's scene starts.
	public class MobilePlatform : MonoBehaviour
	{
		void Start() { Platform.SignIn(); }
	}
}
