// The Panels scene: the UI panels the scripts drive for other screens (MainMenu, MainGUI,
// PauseMenu, FinishMenu, MissionNotification) and KGFCustomGUITutorial, with what they reference.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Each panel is its own object at the scene root. Its fields are filled here with children
	/// placed under it.
	/// </summary>
	static class PanelsScene
	{
		public static void Build()
		{
			Make.Camera();
			MainMenu main = Make.Add<MainMenu>("MainMenu");
			Transform t = main.transform;
			main.overlay = Renderer("Overlay", t, 0);
			// The overlay starts as black with alpha 0, so it is fully transparent.
			main.overlay.color = new Color(0, 0, 0, 0);
			main.arrowButton = Renderer("ArrowButton", t, 3);
			main.audioButton = Renderer("AudioButton", t, -3);
			main.header = Make.Object("Header", t, 0, 4).transform;
			main.shopMenu = Make.Object("ShopMenu", t, 0, -8).transform;
			main.missionMenu = Make.Object("MissionMenu", t, 0, 0).transform;
			main.coinAmmount = Text("Coins", main.header);
			main.bestDistance = Text("BestDistance", main.header);
			// Each pair has the off sprite at index 0 and the on sprite at index 1.
			main.arrowTextures = Sprites("arrow_down", "arrow_up");
			main.audioButtonTextures = Sprites("audio_off", "audio_on");
			main.missionTexts = Texts("Mission", main.missionMenu, 3);
			main.missionStats = Texts("MissionStat", main.missionMenu, 3);
			main.powerUpNumbers = Texts("PowerUpNumber", main.shopMenu, 4);
			main.powerUpPrices = Texts("PowerUpPrice", main.shopMenu, 4);

			MainGUI gui = Make.Add<MainGUI>("MainGUI");
			gui.coinAmmount = Text("Coins", gui.transform);
			gui.distanceAmmount = Text("Distance", gui.transform);
			gui.reviveShop = Inactive("ReviveShop", gui.transform);
			gui.revivePickup = Inactive("RevivePickup", gui.transform);
			gui.revive = Inactive("Revive", gui.transform);
			gui.powerupIcons = new List<Transform>();
			Transform icons = Make.Object("Powerups", gui.transform).transform;
			foreach (string p in new[] { "Magnet", "Shield", "Boost", "Revive" })
			{
				gui.powerupIcons.Add(Inactive(p, icons));
				// All four icons start hidden at the same point, (-6, -4.5). The icon just added
				// is the one at Count - 1.
				gui.powerupIcons[gui.powerupIcons.Count - 1].localPosition = new Vector3(-6, -4.5f, 0);
			}
			gui.powerupMovement = 1;
			gui.powerupMovementTime = 0.5f;
			gui.spaceBetween = 1.2f;

			PauseMenu pause = Make.Add<PauseMenu>("PauseMenu");
			pause.top = Make.Object("Top", pause.transform, 0, 6).transform;
			pause.main = Make.Object("Main", pause.transform, 0, -8).transform;
			pause.topMovementY = 3;
			pause.mainMovementY = 7;
			pause.missionTexts = Texts("Mission", pause.main, 3);
			pause.missionStats = Texts("MissionStat", pause.main, 3);

			FinishMenu finish = Make.Add<FinishMenu>("FinishMenu");
			// FinishMenu starts at y -8, and its yMovement of 8 is the distance from there to y 0.
			finish.transform.localPosition = new Vector3(0, -8, 0);
			finish.yMovement = 8;
			finish.missionTexts = Texts("Mission", finish.transform, 3);
			finish.missionStats = Texts("MissionStat", finish.transform, 3);
			finish.coinAmmount = Text("Coins", finish.transform);
			finish.distanceAmmount = Text("Distance", finish.transform);
			finish.audioButton = Renderer("AudioButton", finish.transform, 2);
			finish.audioButtonSprites = Sprites("audio_off", "audio_on");

			MissionNotification notes = Make.Add<MissionNotification>("MissionNotification");
			notes.notifications = new Transform[3];
			notes.texts = new TextMesh[3];
			for (int i = 0; i < 3; i++)
			{
				// All three notifications start at the same point, y 4.5, each with one text
				// child.
				notes.notifications[i] = Make.Object("Notification" + i, notes.transform, 0, 4.5f).transform;
				notes.texts[i] = Text("Text", notes.notifications[i]);
			}
			notes.yMovement = 1.5f;
			notes.displayTime = 2;
			notes.speed = 0.5f;

			Make.Add<KGFCustomGUITutorial>("KGFCustomGUITutorial");
		}

		static SpriteRenderer Renderer(string name, Transform parent, float x) { return Make.Add<SpriteRenderer>(name, parent, x, 0); }
		static TextMesh Text(string name, Transform parent) { return Make.Add<TextMesh>(name, parent); }
		/// <summary>
		/// Each Sprite has only its name set.
		/// </summary>
		static Sprite[] Sprites(string first, string second) { return new[] { new Sprite { name = first }, new Sprite { name = second } }; }
		static Transform Inactive(string name, Transform parent)
		{
			GameObject go = Make.Object(name, parent);
			// The object is inactive from creation, so it stays hidden until something activates
			// it.
			go.SetActive(false);
			return go.transform;
		}
		static TextMesh[] Texts(string name, Transform parent, int count)
		{
			TextMesh[] texts = new TextMesh[count];
			// The texts are named with their index, Mission0 and so on, and stack downward 0.5
			// apart: y 0, -0.5, -1.
			for (int i = 0; i < count; i++) texts[i] = Make.Add<TextMesh>(name + i, parent, 0, -0.5f * i);
			return texts;
		}
	}
}
