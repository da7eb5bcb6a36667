// The Leaderboard scene: fb_leaderboard with the NGUI buttons, grid, scroll bar and scroll view it
// finds by name, the countryinfo object, the "fbscoresgrid" row prefab and blank country flags
// registered for Resources.Load.
using UnityEngine;

namespace Host
{
	static class LeaderboardScene
	{
		public static void Build()
		{
			Make.Camera();
			Transform ui = Make.Object("UI Root").transform;
			fb_leaderboard board = Make.Add<fb_leaderboard>("fb_leaderboard");
			Make.Add<CountryDetection>("countryinfo");
			string[] buttons = { "Connect FB", "FB Share Score", "Invite FB Friends", "Friends Scores", "World Scores", "Country Scores", "City Scores" };
			for (int i = 0; i < buttons.Length; i++)
			{
				GameObject button = Make.Object(buttons[i], ui, -5, 3 - 0.7f * i);
				button.AddComponent<UISprite>();
				button.AddComponent<UIButton>();
				button.AddComponent<UILabel>().text = buttons[i];
			}
			Make.Add<loadcountryimage>("countryimg", ui.Find("Country Scores")).loadnowimg = string.Empty;
			Transform view = Make.Add<UIScrollView>("ScrollViewfb", ui, 1, 3).transform;
			board.grid = Make.Add<UIGrid>("ScrollView", view).gameObject;
			Make.Add<UIScrollBar>("FBfriendsScroll Bar", ui, 6, 0);

			GameObject row = Make.Object("fbscoresgrid");
			foreach (string label in new[] { "Rank", "player", "score" }) Make.Add<UILabel>(label, row.transform);
			Make.Add<fbloadimage>("fbpicture", row.transform);
			board.fbgrid = Make.Prefab(row);
			Resources.Register("fbscoresgrid", board.fbgrid);
			foreach (CountryInfo country in board.countryInfo) Resources.Register("100percent/flags/" + country.countryCode, new Texture2D(56, 42, TextureFormat.RGB24, false));
		}
	}
}
