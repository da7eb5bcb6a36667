/*
 * Drives the Facebook-backed leaderboard scene and checks sign-in, score submission and the
 * friends, world and country boards against the App42 users and scores recorded in Server. The
 * profile used at sign-in is read from the file named by the FACEBOOK_PROFILE environment
 * variable, which the constructor writes before each test and Dispose clears after it.
 * fb_leaderboard keeps its login flag, profile and list in static fields, so a test that starts a
 * second Session clears FBprofile before signing in again. Other players' scores go straight to
 * the score service through Score, while Rows reads back what the board rendered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine;
using Xunit;

public class LeaderboardTests : IDisposable
{
	/// <summary>
	/// One path in the temp folder is shared by every test; some tests rewrite the file partway
	/// through to sign in as another profile or to drop the email field.
	/// </summary>
	static readonly string ProfileFile = Path.Combine(Path.GetTempPath(), "game-tests-profile.json");
	const string Ann = "{\"id\":\"1001\",\"name\":\"Ann Driver\",\"first_name\":\"Ann\",\"last_name\":\"Driver\",\"gender\":\"female\",\"email\":\"ann@example.com\"," +
		"\"location\":{\"name\":\"Oslo, Norway\"},\"friends\":{\"data\":[{\"first_name\":\"Bo\",\"id\":\"1002\"},{\"first_name\":\"Cy\",\"id\":\"1003\"}]}}";

	public LeaderboardTests()
	{
		// xUnit builds a new instance for each test, so this runs before every test and restores
		// the default profile after any rewrite.
		File.WriteAllText(ProfileFile, Ann);
		Environment.SetEnvironmentVariable("FACEBOOK_PROFILE", ProfileFile);
	}

	public void Dispose() { Environment.SetEnvironmentVariable("FACEBOOK_PROFILE", null); }

	/// <summary>
	/// Receives the callback and keeps the response on success or the exception on failure; Score
	/// never reads it.
	/// </summary>
	class Answer : App42CallBack
	{
		public object Response;
		public void OnSuccess(object response) { Response = response; }
		public void OnException(Exception e) { Response = e; }
	}

	/// <summary>Another player's score, sent straight to the server.</summary>
	static void Score(string user, double value, string country)
	{
		ScoreBoardService scores = AppConstant.GetScoreService(AppConstant.GetServce());
		// The country goes as an attached JSON object under the key country, the same shape the
		// board's own submissions carry, so the country filter sees these entries.
		scores.AddJSONObject("country", new Dictionary<string, object> { { "country", country } });
		scores.SaveUserScore(AppConstant.GameName, user, value, new Answer());
	}

	static Session Connected(params string[] commands)
	{
		Session game = new Session("Leaderboard");
		game.Do("call fb_leaderboard fb_leaderboard.CallFBLogin", "wait 0.05");
		game.Do(commands);
		return game;
	}

	static string[] Rows(Session game, string label)
	{
		// Returns the text of the named label in every row under ScrollView, in child order, which
		// is the order the board laid the rows out.
		return game.Get("ScrollView").transform.Cast<Transform>().Select(r => r.Find(label).GetComponent<UILabel>().text).ToArray();
	}

	[Fact]
	public void ConnectingSignsInMakesTheApp42UserWithItsProfileAndAuthenticatesItNextTime()
	{
		// With no profile file set, the login is reported as cancelled and no session begins.
		Environment.SetEnvironmentVariable("FACEBOOK_PROFILE", null);
		Session game = Connected();
		Assert.Contains("Login cancelled by Player", game.Log.ToString());
		Assert.False(fb_leaderboard.fblogin);

		Environment.SetEnvironmentVariable("FACEBOOK_PROFILE", ProfileFile);
		// StoreDeviceId registers the push token for the signed-in user, which Server logs as an
		// Android device.
		game = Connected("call fb_leaderboard fb_leaderboard.StoreDeviceId token42");
		Assert.True(fb_leaderboard.fblogin);
		Assert.Equal("US", fb_leaderboard.FBprofile["country"]);
		Assert.Equal("1001", fb_leaderboard.fbusername);
		Assert.Null(GameObject.Find("Connect FB"));
		Assert.NotNull(GameObject.Find("Invite FB Friends"));
		Assert.NotNull(GameObject.Find("Friends Scores"));
		Assert.NotNull(game.Get("countryimg").GetComponents(typeof(UITexture)).Cast<UITexture>().Single().mainTexture);
		Assert.Equal(1, PlayerPrefs.GetInt("facebookconnected"));
		// The App42 user is keyed by the profile's full name and carries the country and last name
		// from the profile.
		Assert.Equal("US", Server.users["Ann Driver"].profile.country);
		Assert.Equal("Driver", Server.users["Ann Driver"].profile.lastName);
		Assert.Contains("Ann Driver device Android token42", Server.pushLog);

		// keepSave carries the saved state over, so the second login finds the user already
		// existing and only authenticates it, gaining a session id.
		game = new Session("Leaderboard", keepSave: true);
		fb_leaderboard.FBprofile.Clear();
		game.Do("call fb_leaderboard fb_leaderboard.CallFBLogin", "wait 0.05");
		Assert.Contains("User already exist", game.Log.ToString());
		Assert.NotNull(Server.users["Ann Driver"].sessionId);

		// A profile without an email still signs in; the stored email is empty rather than the
		// login failing on the missing key.
		File.WriteAllText(ProfileFile, Ann.Replace("\"email\":\"ann@example.com\",", ""));
		game = Connected();
		Assert.Equal(string.Empty, Server.users["Ann Driver"].GetEmail());
		Assert.DoesNotContain("KeyNotFoundException", game.Log.ToString());
	}

	[Fact]
	public void AScoreWaitsForTheLoginThenGoesWithTheCountryAndOnlyABetterOneFollows()
	{
		Session game = new Session("Leaderboard");
		// A score saved before login is held in submitscore and not sent; the login later submits
		// it, which takes up to the 2.2 second wait.
		game.Do("call fb_leaderboard fb_leaderboard.savescore 200");
		Assert.Equal(200, fb_leaderboard.submitscore);
		Assert.Empty(Server.scores);
		game.Do("call fb_leaderboard fb_leaderboard.CallFBLogin", "wait 2.2");
		Server.Entry sent = Server.scores.Single();
		Assert.Equal(("1001", 200d), (sent.user, sent.value));
		Assert.Equal("US", sent.json["country"]["country"]);
		// The best score is also kept locally under shighscore plus the game name; 150 is below it
		// and is not sent, while 300 is above it and replaces it.
		Assert.Equal(200, PlayerPrefs.GetInt("shighscore" + AppConstant.GameName));
		game.Do("call fb_leaderboard fb_leaderboard.savescore 150");
		Assert.Single(Server.scores);
		game.Do("call fb_leaderboard fb_leaderboard.savescore 300");
		Assert.Equal(300, Server.scores.Last().value);
		Assert.Equal(300, PlayerPrefs.GetInt("shighscore" + AppConstant.GameName));
	}

	[Fact]
	public void TheBoardsListRanksNamesAndScoresWithThePlayersRowRedAndTheLastChoiceMarked()
	{
		Session game = Connected("call fb_leaderboard fb_leaderboard.savescore 500");
		Score("1002", 900, "NO");
		Score("1003", 100, "US");
		Score("2001", 5000, "US");
		// The friends board lists only the signed-in player and the profile's friends, highest
		// first; the unrelated 5000 is left out.
		game.Do("call fb_leaderboard fb_leaderboard.loadfriendscores", "wait 0.05");
		Assert.Equal(new[] { "Bo", "Ann Driver", "Cy" }, Rows(game, "player"));
		Assert.Equal(new[] { "900", "500", "100" }, Rows(game, "score"));
		// The player's own row has a red rank and the others a white one, each row gets a picture
		// texture, and the rows sit 60 units apart.
		Assert.Equal(Color.red, game.Get("ScrollView").transform.GetChild(1).Find("Rank").GetComponent<UILabel>().color);
		Assert.Equal(Color.white, game.Get("ScrollView").transform.GetChild(0).Find("Rank").GetComponent<UILabel>().color);
		Assert.NotNull(game.Get("ScrollView").transform.GetChild(0).Find("fbpicture").GetComponent<UITexture>());
		Assert.Equal(-60, game.Get("ScrollView").transform.GetChild(1).localPosition.y);

		game.Do("call fb_leaderboard fb_leaderboard.loadworldscores", "wait 0.05");
		// The world board lists every score; the top one belongs to an id that never signed in, so
		// its name is empty.
		Assert.Equal(new[] { "1", "2", "3", "4" }, Rows(game, "Rank"));
		Assert.Equal(new[] { "", "Bo", "Ann Driver", "Cy" }, Rows(game, "player"));
		Assert.Equal(Color.red, game.Get("World Scores").GetComponent<UISprite>().color);
		Assert.Equal(Color.white, game.Get("Friends Scores").GetComponent<UISprite>().color);

		game.Do("call fb_leaderboard fb_leaderboard.loadcountryscores", "wait 0.05");
		// The country board keeps only the player's country, US, and drops the NO entry; the
		// chosen tab turns red and is saved as hslastselct.
		Assert.Equal(new[] { "5000", "500", "100" }, Rows(game, "score"));
		Assert.Equal(Color.red, game.Get("Country Scores").GetComponent<UISprite>().color);
		Assert.Equal("country", PlayerPrefs.GetString("hslastselct"));
	}

	[Fact]
	public void APlayerWhoSignedInBeforeHasTheirNameOnTheWorldBoard()
	{
		// An earlier sign-in under id 2001 with another name records that user, so the later world
		// board can show the name instead of an empty cell.
		File.WriteAllText(ProfileFile, Ann.Replace("1001", "2001").Replace("Ann Driver", "Di Racer"));
		Connected("call fb_leaderboard fb_leaderboard.savescore 700");
		File.WriteAllText(ProfileFile, Ann);
		Session game = new Session("Leaderboard", keepSave: true);
		fb_leaderboard.FBprofile.Clear();
		game.Do("call fb_leaderboard fb_leaderboard.CallFBLogin", "wait 0.05", "call fb_leaderboard fb_leaderboard.savescore 900",
			"call fb_leaderboard fb_leaderboard.loadworldscores", "wait 0.05");
		Assert.Equal(new[] { "Ann Driver", "Di Racer" }, Rows(game, "player"));
		Assert.DoesNotContain("NullReferenceException", game.Log.ToString());
	}

	[Fact]
	public void AFarRankShowsTheWorldPageFromThreeAboveItAndALowRowScrollsTheBoard()
	{
		Session game = Connected("call fb_leaderboard fb_leaderboard.savescore 10");
		// Forty scores from 100 to 139 put the player's 10 at rank 41; the world page then starts
		// at rank 39, ends on the player's row and leaves the scroll bar at 0.
		for (int i = 0; i < 40; i++) Score("p" + i, 100 + i, "NO");
		game.Do("call fb_leaderboard fb_leaderboard.loadworldscores", "wait 0.05");
		string[] ranks = Rows(game, "Rank");
		Assert.Equal("39", ranks[0]);
		Assert.Equal("41", ranks.Last());
		Assert.Equal("10", Rows(game, "score").Last());
		Assert.Equal(0, game.Get<UIScrollBar>("FBfriendsScroll Bar").scrollValue);
		// On the country board the US scores are 25 down to 20, then 10, then 5, so the player's
		// row is the seventh of eight and the scroll bar moves to 7/8.
		for (int i = 0; i < 6; i++) Score("u" + i, 20 + i, "US");
		Score("u9", 5, "US");
		game.Do("call fb_leaderboard fb_leaderboard.loadcountryscores", "wait 0.05");
		Assert.Equal("Ann Driver", Rows(game, "player")[6]);
		Assert.Equal(7f / 8, game.Get<UIScrollBar>("FBfriendsScroll Bar").scrollValue);
	}

	[Fact]
	public void ServerRefusalsAreHandledAndCountriesAreLookedUp()
	{
		// Asking for world scores before any score exists makes the service refuse; the board logs
		// the exception and carries on.
		Session game = Connected("call fb_leaderboard fb_leaderboard.loadworldscores");
		Assert.Contains("Exception Occurred", game.Log.ToString());
		Assert.Contains("does not exist", game.Log.ToString());
		fb_leaderboard board = game.Find<fb_leaderboard>();
		Assert.Equal("NO", board.GetCountryIDn("Norway"));
		// An unknown country name maps to U.
		Assert.Equal("U", board.GetCountryIDn("Atlantis"));
		Assert.Equal("Oslo, Norway", FButils.DeserializeJSONLocation(Ann));
		Assert.Equal(string.Empty, FButils.DeserializeJSONLocation("{\"id\":\"1\"}"));
		// With the invariant culture set, country detection reports XX.
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		Assert.Equal("XX", new GameObject("c").AddComponent<CountryDetection>().countryCode);
	}

	[Fact]
	public void SharingInvitingPushAndTheKeptBoardGoThroughTheStandIns()
	{
		// Sharing before any score is saved logs nothing.
		Session game = Connected("call fb_leaderboard fb_leaderboard.sharescore");
		Assert.DoesNotContain("Shared Score", game.Log.ToString());
		game.Do("call fb_leaderboard fb_leaderboard.savescore 700", "call fb_leaderboard fb_leaderboard.sharescore",
			"call fb_leaderboard fb_leaderboard.CallAppRequestAsFriendSelector", "call fb_leaderboard fb_leaderboard.sendpushnot \"race me\"", "call fb_leaderboard fb_leaderboard.loadscoreboard");
		string log = game.Log.ToString();
		Assert.Contains("Analytics: Shared Score / ann@example.com", log);
		Assert.Contains("Analytics: Invite Friends / ann@example.com", log);
		Assert.Contains("1001: race me", Server.pushLog);
		// loadscoreboard logs the kept list's size, and its last entry holds rank, name and score
		// as strings.
		Assert.Contains("list coint " + fb_leaderboard.fList.Count, log);
		Assert.Equal(new[] { "1", "Ann Driver", "700" }, (IList<string>)fb_leaderboard.fList.Last());
	}
}
