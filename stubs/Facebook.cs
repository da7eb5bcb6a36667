// Stand-in for the Facebook SDK (sign-in): Init answers at once; Login signs in the local player
// whose profile (the JSON a "/me?fields=..." request answers) is read from the file named by the
// environment variable FACEBOOK_PROFILE; without that file the login is cancelled. API answers
// "/me" with that profile and "/<id>" with the id and name of the player, of a friend the
// profile lists or of anyone who signed in since the start, a frame later as a web request would; AppRequest and Feed succeed. MiniJSON's parsing is handed to System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Facebook;

public class FBResult
{
	public readonly string Text, Error;
	public FBResult(string text, string error = null) { Text = text; Error = error; }
}

public static class FB
{
	static Dictionary<string, object> profile;
	static string profileText;
	static readonly Dictionary<string, string> signedIn = new Dictionary<string, string>();

	public static bool IsLoggedIn { get { return profile != null; } }
	public static string UserId { get { return IsLoggedIn ? profile["id"].ToString() : string.Empty; } }
	public static string AccessToken { get { return IsLoggedIn ? "token-" + UserId : string.Empty; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity) { onInitComplete(); }

	public static void Login(string scope, FacebookDelegate callback)
	{
		string file = System.Environment.GetEnvironmentVariable("FACEBOOK_PROFILE");
		if (string.IsNullOrEmpty(file) || !File.Exists(file)) { profile = null; callback(new FBResult("{\"is_logged_in\":false}")); return; }
		profileText = File.ReadAllText(file);
		profile = (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(profileText);
		signedIn[UserId] = profile["name"].ToString();
		callback(new FBResult("{\"is_logged_in\":true,\"user_id\":\"" + UserId + "\"}"));
	}

	/// <summary>The signed-in player's id and name, then each listed friend's (for the App42 stand-in).</summary>
	internal static List<KeyValuePair<string, string>> People()
	{
		List<KeyValuePair<string, string>> people = new List<KeyValuePair<string, string>>();
		if (!IsLoggedIn) return people;
		people.Add(new KeyValuePair<string, string>(UserId, profile["name"].ToString()));
		if (profile.TryGetValue("friends", out object friends) && friends is Dictionary<string, object> f && f.TryGetValue("data", out object data))
			foreach (object o in (List<object>)data)
			{
				Dictionary<string, object> friend = (Dictionary<string, object>)o;
				object name = friend.ContainsKey("name") ? friend["name"] : friend["first_name"];
				people.Add(new KeyValuePair<string, string>(friend["id"].ToString(), name.ToString()));
			}
		return people;
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		FBResult answer = Answer(query.Split('?')[0].TrimStart('/'));
		UnityEngine.Engine.NextFrame(() => callback(answer));
	}

	static FBResult Answer(string path)
	{
		if (!IsLoggedIn) return new FBResult(string.Empty, "An active access token must be used");
		if (path == "me") return new FBResult(profileText);
		Dictionary<string, string> known = new Dictionary<string, string>(signedIn);
		foreach (KeyValuePair<string, string> person in People()) known[person.Key] = person.Value;
		if (known.TryGetValue(path, out string name)) return new FBResult(JsonSerializer.Serialize(new Dictionary<string, string> { { "id", path }, { "name", name } }));
		return new FBResult(string.Empty, "Unsupported get request: " + path);
	}

	/// <summary>For the tests only: nobody is signed in now; who signed in before stays known.</summary>
	internal static void Clear() { profile = null; }

	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		callback(new FBResult("{\"request\":\"" + message.Length + "\"}"));
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		callback(new FBResult("{\"id\":\"" + UserId + "_feed\"}"));
	}
}

namespace Facebook
{
	public enum HttpMethod { GET, POST }
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate(FBResult result);
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>Objects to Dictionary&lt;string, object&gt;, arrays to List&lt;object&gt;, whole numbers to
		/// long, other numbers to double; null for text that is not JSON.</summary>
		public static object Deserialize(string json)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
