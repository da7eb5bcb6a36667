// Stand-in for the App42 game server and its client SDK: an in-memory server in this process that
// answers every call at once through the App42CallBack. Users, games, scores (with the JSON
// object attached by AddJSONObject and filtered by SetQuery), Facebook boards built from the
// Facebook stand-in's player and friends; push calls are only recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp.pushNotification;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.user;

namespace com.shephertz.app42.paas.sdk.csharp
{
	public interface App42CallBack
	{
		void OnSuccess(object response);
		void OnException(Exception e);
	}

	public class App42Exception : Exception
	{
		public App42Exception(string details) : base("{\"app42Fault\":{\"details\":\"" + details + "\"}}") { }
	}

	/// <summary>The server's data, shared by every service object.</summary>
	internal static class Server
	{
		internal class Entry { public string game, user; public double value; public Dictionary<string, Dictionary<string, object>> json; }
		internal static readonly Dictionary<string, User> users = new Dictionary<string, User>();
		internal static readonly Dictionary<string, string> games = new Dictionary<string, string>();
		internal static readonly List<Entry> scores = new List<Entry>();
		internal static readonly List<string> pushLog = new List<string>();
		internal static string loggedInUser;

		/// <summary>For the tests only: an empty server.</summary>
		internal static void Clear() { users.Clear(); games.Clear(); scores.Clear(); pushLog.Clear(); loggedInUser = null; }
	}

	public static class App42API
	{
		/// <summary>One database here: the JSON objects are kept with the scores whatever its name.</summary>
		public static void SetDbName(string dbName) { }
		/// <summary>The user last created or authenticated.</summary>
		public static string GetLoggedInUser() { return Server.loggedInUser; }
		public static PushNotificationService BuildPushNotificationService() { return new PushNotificationService(); }
	}

	public class ServiceAPI
	{
		/// <summary>
		/// Both keys are ignored here, so any pair works, including the placeholder keys. The App42
		/// SDK signs each request with them, so invalid keys fail there.
		/// </summary>
		public ServiceAPI(string apiKey, string secretKey) { }
		public ScoreBoardService BuildScoreBoardService() { return new ScoreBoardService(); }
		public UserService BuildUserService() { return new UserService(); }
		public GameService BuildGameService() { return new GameService(); }
		public PushNotificationService BuildPushNotificationService() { return new PushNotificationService(); }
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.user
{
	public class User
	{
		internal string userName, password, email, sessionId;
		internal Profile profile;
		public string GetUserName() { return userName; }
		public string GetEmail() { return email; }
		public string GetSessionId() { return sessionId; }

		public class Profile
		{
			internal string sex, firstName, lastName, country;
			public Profile(User user) { user.profile = this; }
			public void SetSex(string value) { sex = value; }
			public void SetFirstName(string value) { firstName = value; }
			public void SetLastName(string value) { lastName = value; }
			public void SetCountry(string value) { country = value; }
		}
	}

	public class UserService
	{
		public void CreateUser(string userName, string password, string email, App42CallBack callBack)
		{
			if (Server.users.ContainsKey(userName)) { callBack.OnException(new App42Exception("The request parameters are invalid. Username '" + userName + "' already exists.")); return; }
			User user = new User { userName = userName, password = password, email = email };
			Server.users[userName] = user;
			Server.loggedInUser = userName;
			callBack.OnSuccess(Copy(user));
		}

		public void Authenticate(string userName, string password, App42CallBack callBack)
		{
			if (!Server.users.TryGetValue(userName, out User user) || user.password != password) { callBack.OnException(new App42Exception("UserName/Password did not match. Authentication Failed.")); return; }
			user.sessionId = Guid.NewGuid().ToString("N");
			Server.loggedInUser = userName;
			callBack.OnSuccess(Copy(user));
		}

		public void CreateOrUpdateProfile(User user, App42CallBack callBack)
		{
			if (!Server.users.TryGetValue(user.userName, out User stored)) { callBack.OnException(new App42Exception("User by the name '" + user.userName + "' does not exist.")); return; }
			stored.profile = user.profile;
			callBack.OnSuccess(Copy(stored));
		}

		static User Copy(User u) { return new User { userName = u.userName, email = u.email, sessionId = u.sessionId, profile = u.profile }; }
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.game
{
	public class Game
	{
		internal string name;
		internal readonly List<Score> scores = new List<Score>();
		public IList<Score> GetScoreList() { return scores; }

		public class Score
		{
			internal string userName, rank;
			internal double value;
			internal FacebookProfile facebookProfile;
			public string GetUserName() { return userName; }
			public double GetValue() { return value; }
			public string GetRank() { return rank; }
			public FacebookProfile GetFacebookProfile() { return facebookProfile; }

			public class FacebookProfile
			{
				internal string name, picture;
				public string GetName() { return name; }
				public string GetPicture() { return picture; }
			}
		}
	}

	public class GameService
	{
		public void CreateGame(string gameName, string description, App42CallBack callBack)
		{
			if (Server.games.ContainsKey(gameName)) { callBack.OnException(new App42Exception("The request parameters are invalid. Game by the name '" + gameName + "' already exists.")); return; }
			Server.games[gameName] = description;
			callBack.OnSuccess(new Game { name = gameName });
		}
	}

	public class ScoreBoardService
	{
		int pageOffset;
		readonly Dictionary<string, Dictionary<string, object>> jsonObjects = new Dictionary<string, Dictionary<string, object>>();
		string queryCollection;
		Query query;

		public void SetPageOffset(int offset) { pageOffset = offset; }
		public void AddJSONObject(string collectionName, Dictionary<string, object> obj) { jsonObjects[collectionName] = obj; }
		public void SetQuery(string collectionName, Query metaInfoQuery) { queryCollection = collectionName; query = metaInfoQuery; }

		public void SaveUserScore(string gameName, string userName, double gameScore, App42CallBack callBack)
		{
			if (Missing(gameName, callBack)) return;
			Server.scores.Add(new Server.Entry { game = gameName, user = userName, value = gameScore, json = new Dictionary<string, Dictionary<string, object>>(jsonObjects) });
			Game game = new Game { name = gameName };
			game.scores.Add(new Game.Score { userName = userName, value = gameScore });
			callBack.OnSuccess(game);
		}

		public void GetTopNRankers(string gameName, int max, App42CallBack callBack)
		{
			if (Missing(gameName, callBack)) return;
			callBack.OnSuccess(Board(gameName, Best(gameName, e => true).Skip(pageOffset).Take(max), pageOffset));
		}

		/// <summary>Like GetTopNRankers, over the scores whose attached object in the queried collection matches.</summary>
		public void GetTopNTargetRankers(string gameName, int max, App42CallBack callBack)
		{
			if (Missing(gameName, callBack)) return;
			Func<Server.Entry, bool> match = e => query == null || (e.json.TryGetValue(queryCollection, out Dictionary<string, object> doc)
				&& doc.TryGetValue(query.key, out object v) && Equals(v?.ToString(), query.value?.ToString()));
			callBack.OnSuccess(Board(gameName, Best(gameName, match).Skip(pageOffset).Take(max), pageOffset));
		}

		public void GetUserRanking(string gameName, string userName, App42CallBack callBack)
		{
			if (Missing(gameName, callBack)) return;
			List<Server.Entry> best = Best(gameName, e => true);
			int index = best.FindIndex(e => e.user == userName);
			if (index < 0) { callBack.OnException(new App42Exception("Scores for the user '" + userName + "' does not exist.")); return; }
			callBack.OnSuccess(Board(gameName, best.Skip(index).Take(1), index));
		}

		/// <summary>The best scores of the Facebook player and the friends the profile lists, with their names and pictures.</summary>
		public void GetTopNRankersFromFacebook(string gameName, string fbAccessToken, int max, App42CallBack callBack)
		{
			if (Missing(gameName, callBack)) return;
			Dictionary<string, string> names = FB.People().ToDictionary(p => p.Key, p => p.Value);
			Game game = Board(gameName, Best(gameName, e => names.ContainsKey(e.user)).Take(max), 0);
			foreach (Game.Score s in game.scores)
				s.facebookProfile = new Game.Score.FacebookProfile { name = names[s.userName], picture = "https://graph.facebook.com/" + s.userName + "/picture" };
			callBack.OnSuccess(game);
		}

		static bool Missing(string gameName, App42CallBack callBack)
		{
			if (Server.games.ContainsKey(gameName)) return false;
			callBack.OnException(new App42Exception("Game with the name '" + gameName + "' does not exist."));
			return true;
		}

		/// <summary>Each user's best entry, highest first.</summary>
		static List<Server.Entry> Best(string gameName, Func<Server.Entry, bool> match)
		{
			return Server.scores.Where(e => e.game == gameName && match(e)).GroupBy(e => e.user)
				.Select(g => g.OrderByDescending(e => e.value).First()).OrderByDescending(e => e.value).ToList();
		}

		static Game Board(string gameName, IEnumerable<Server.Entry> entries, int firstRank)
		{
			Game game = new Game { name = gameName };
			foreach (Server.Entry e in entries)
				game.scores.Add(new Game.Score { userName = e.user, value = e.value, rank = (firstRank + game.scores.Count + 1).ToString() });
			return game;
		}
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.pushNotification
{
	public class PushNotificationService
	{
		public void SendPushMessageToUser(string userName, string message, App42CallBack callBack) { Record(userName + ": " + message, callBack); }
		public void StoreDeviceToken(string userName, string deviceToken, string deviceType, App42CallBack callBack) { Record(userName + " device " + deviceType + " " + deviceToken, callBack); }

		static void Record(string entry, App42CallBack callBack)
		{
			Server.pushLog.Add(entry);
			UnityEngine.Debug.Log("App42 push: " + entry);
			callBack.OnSuccess(entry);
		}
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
	public enum Operator { EQUALS }
	public class Query { internal string key; internal object value; }
	public static class QueryBuilder
	{
		/// <summary>
		/// The operator is ignored, and a query here matches only when the string forms are equal.
		/// The App42 SDK's Operator also offers comparisons other than EQUALS.
		/// </summary>
		public static Query Build(string key, object value, Operator op) { return new Query { key = key, value = value }; }
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.social { public class SocialService { } }
namespace com.shephertz.app42.paas.sdk.csharp.buddy { public class BuddyService { } }
