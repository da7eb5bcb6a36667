using System.Collections.Generic;

public static class App42Console {
	
	/// <summary>
	/// The friends board rows the leaderboard keeps: each a list of rank, name and score.
	/// </summary>
	public static List<object> GetFList(){
		return fb_leaderboard.fList;
	}
}
