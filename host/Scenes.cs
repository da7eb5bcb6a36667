// The scenes the host builds, by name and build index.
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		public static void Register()
		{
			Engine.RegisterScene("Menu", 0, MenuScene.Build);
			Engine.RegisterScene("RoadOfRage", 1, GameScene.Build);
			Engine.RegisterScene("Leaderboard", 2, LeaderboardScene.Build);
			Engine.RegisterScene("Panels", 3, PanelsScene.Build);
		}
	}
}
