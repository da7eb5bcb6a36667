/*
 * Drives the panel scene through the host's typed commands and checks the main menu, in-game GUI,
 * pause, finish and mission-notification panels. Texts come from the comma-separated lists given
 * to each Setup call, and audio and revive state come from saved prefs. Most tests wait part of a
 * 0.5 s slide to see a value between rest and open, then wait past its end to see the final
 * position. Panels writes the prefs first and restarts the scene on the same save so they are read
 * on start.
 */
using UnityEngine;
using Xunit;

public class PanelTests
{
	static TextMesh Text(Session game, string path) { return game.Get<TextMesh>(path); }
	/// <summary>
	/// Unity's Vector3 == is an approximate comparison, so this tolerates float drift; the message
	/// prints both vectors on failure.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True(expected == actual, expected + " != " + actual); }

	static Session Panels(int audioEnabled = 1, int revive = 0)
	{
		PlayerPrefs.SetInt("audioEnabled", audioEnabled);
		PlayerPrefs.SetInt("revive", revive);
		// Saving puts the values in the prefs file before the Session constructor unloads and
		// rereads it, and keepSave stops the constructor from deleting them.
		PlayerPrefs.Save();
		return new Session("Panels", keepSave: true);
	}

	[Fact]
	public void TheMainMenuPanelFillsItsTextsSlidesItsPanelsOverTheGivenTimeAndHides()
	{
		Session game = new Session("Panels");
		MainMenu menu = game.Find<MainMenu>();
		// Arguments are coins, best distance, mission texts, mission stats, power-up counts and
		// power-up prices; labels count from zero, so MissionStat1 gets the second stat "2/5" and
		// PowerUpPrice3 the fourth price "40".
		game.Do("call MainMenu MainMenu.Setup 120 450 \"Drive 1km,Kill 5,Win\" 0/1,2/5,0/1 1,2,3,4 10,20,30,40",
			"call MainMenu MainMenu.ArrowButtonActivated 0.5", "call MainMenu MainMenu.MissionsActivated 0.5", "call MainMenu MainMenu.ShopActivated 0.5", "wait 0.25");
		Assert.Equal("120", Text(game, "Header/Coins").text);
		Assert.Equal("450M", Text(game, "Header/BestDistance").text);
		Assert.Equal("2/5", Text(game, "MissionMenu/MissionStat1").text);
		Assert.Equal("3", Text(game, "ShopMenu/PowerUpNumber2").text);
		Assert.Equal("40", Text(game, "ShopMenu/PowerUpPrice3").text);
		// At 0.25 s of a 0.5 s slide the header is between its rest height 4 and open height 3,
		// and the overlay between alpha 0 and 0.7.
		Assert.InRange(menu.header.position.y, 3.2f, 3.8f);
		Assert.InRange(menu.overlay.color.a, 0.2f, 0.5f);
		// 0.55 s have now passed, so every slide has ended.
		game.Do("wait 0.3");
		Assert.Equal(3, menu.header.position.y, 3);
		Assert.Equal(0.7f, menu.overlay.color.a, 3);
		// Sprite 1 of arrowTextures marks the top panel as open, and sprite 0 as closed.
		Assert.Same(menu.arrowTextures[1], menu.arrowButton.sprite);
		Assert.Equal(-5, menu.missionMenu.position.y, 3);
		Assert.Equal(-0.25f, menu.shopMenu.position.y, 3);
		// A fresh save starts with audio on, so the toggle turns it off and picks sprite 0.
		game.Do("call MainMenu MainMenu.ShopDeactivated 0.5", "call MainMenu MainMenu.AudioToggle", "call MainMenu MainMenu.HideMenu 0.5", "wait 0.9");
		// The log holds the command followed by the value HideMenu returned, which is 1 here with
		// the top panel open.
		Assert.Contains("HideMenu 0.5\n1\n", game.Log.ToString().Replace("\r", ""));
		Assert.Same(menu.audioButtonTextures[0], menu.audioButton.sprite);
		// The header stays active 0.9 s after a 0.5 s hide and is turned off by 1.1 s.
		Assert.True(menu.header.gameObject.activeSelf);
		game.Do("wait 0.2");
		Assert.False(menu.header.gameObject.activeSelf);
		// These are the rest values: header 4, missions 0, shop -8 and overlay alpha 0.
		Assert.Equal(4, menu.header.position.y, 3);
		Assert.Equal(0, menu.missionMenu.position.y, 3);
		Assert.Equal(-8, menu.shopMenu.position.y, 3);
		Assert.Equal(0, menu.overlay.color.a, 3);
	}

	[Fact]
	public void TheArrowClosesAnOpenMissionPanelFirstThenTheTopPanelThenOpensIt()
	{
		Session game = new Session("Panels");
		MainMenu menu = game.Find<MainMenu>();
		// With the mission panel open, the second arrow press closes only that panel, so the
		// header stays at 3 and the arrow keeps sprite 1.
		game.Do("call MainMenu MainMenu.ArrowButtonActivated 0.5", "call MainMenu MainMenu.MissionsActivated 0.5", "wait 0.6",
			"call MainMenu MainMenu.ArrowButtonActivated 0.5", "wait 0.6");
		Assert.Equal(0, menu.missionMenu.position.y, 3);
		Assert.Equal(3, menu.header.position.y, 3);
		Assert.Same(menu.arrowTextures[1], menu.arrowButton.sprite);
		// The next press closes the top panel, and the one after that reopens it without bringing
		// the mission panel back.
		game.Do("call MainMenu MainMenu.ArrowButtonActivated 0.5", "wait 0.6");
		Assert.Equal(4, menu.header.position.y, 3);
		Assert.Equal(0, menu.overlay.color.a, 3);
		Assert.Same(menu.arrowTextures[0], menu.arrowButton.sprite);
		game.Do("call MainMenu MainMenu.ArrowButtonActivated 0.5", "wait 0.6");
		Assert.Equal(3, menu.header.position.y, 3);
		Assert.Equal(0, menu.missionMenu.position.y, 3);
	}

	[Fact]
	public void TheShopOpensOnceAndHidingNothingTakesNoTime()
	{
		Session game = new Session("Panels");
		MainMenu menu = game.Find<MainMenu>();
		// The second ShopActivated comes mid-slide, yet the shop still ends at -0.25, so the
		// second call does not move it further.
		game.Do("call MainMenu MainMenu.ShopActivated 0.5", "wait 0.3", "call MainMenu MainMenu.ShopActivated 0.5", "wait 0.3");
		Assert.Equal(-0.25f, menu.shopMenu.position.y, 3);
		// With the top panel never opened, HideMenu returns 0 and the header is at 4 at once; 0.02
		// s later it is inactive.
		Assert.Equal(0, menu.HideMenu(0.5f));
		Assert.Equal(4, menu.header.position.y, 3);
		game.Do("wait 0.02");
		Assert.False(menu.header.gameObject.activeSelf);
		game.Do("call MainMenu MainMenu.ShowTop");
		Assert.True(menu.header.gameObject.activeSelf);
	}

	[Fact]
	public void AudioButtonsShowTheSavedSwitchOffAndFlipFromThere()
	{
		Session game = Panels(audioEnabled: 0);
		MainMenu menu = game.Find<MainMenu>();
		FinishMenu finish = game.Find<FinishMenu>();
		// Placeholder lists fill Setup; both audio buttons show sprite 0 from the saved
		// audioEnabled 0.
		game.Do("call MainMenu MainMenu.Setup 1 2 a,b,c a,b,c a,b,c,d a,b,c,d", "call FinishMenu FinishMenu.Setup a,b,c 1,2,3 0 0 0.5");
		Assert.Same(menu.audioButtonTextures[0], menu.audioButton.sprite);
		Assert.Same(finish.audioButtonSprites[0], finish.audioButton.sprite);
		// The main menu flips the setting on, and the finish menu's UpdateAudioButton then shows
		// sprite 1 as well.
		game.Do("call MainMenu MainMenu.AudioToggle", "call FinishMenu FinishMenu.UpdateAudioButton");
		Assert.Same(menu.audioButtonTextures[1], menu.audioButton.sprite);
		Assert.Same(finish.audioButtonSprites[1], finish.audioButton.sprite);
	}

	[Fact]
	public void TheGameGuiPadsItsNumbersShowsItsPowerupsAndRevives()
	{
		// A saved revive count of 2 makes Setup show the revive shop button.
		Session game = Panels(revive: 2);
		MainGUI gui = game.Find<MainGUI>();
		// Each flag shows one power-up slot; here Magnet and Boost come up.
		game.Do("call MainGUI MainGUI.Setup true,false,true,false", "wait 0.25");
		// Icons rise from rest at y -4.5 to -3.5, so at 0.25 s of the 0.5 s slide the magnet is
		// between them.
		Assert.InRange(game.Get("Powerups/Magnet").transform.position.y, -4.3f, -3.7f);
		game.Do("wait 0.3");
		// Coins are padded to four digits and distance to five.
		Assert.Equal("0000", gui.coinAmmount.text);
		Assert.True(gui.reviveShop.gameObject.activeSelf);
		// Shown icons line up from x -6 in steps of 1.2.
		Near(new Vector3(-6, -3.5f, 0), game.Get("Powerups/Magnet").transform.position);
		Near(new Vector3(-4.8f, -3.5f, 0), game.Get("Powerups/Boost").transform.position);
		// Disabling Magnet moves Boost into the first slot and lets Shield take the second, while
		// ShowRevive true hides the revive shop and slides the revive button to (0, -3.5).
		game.Do("call MainGUI MainGUI.UpdateDistance 42", "call MainGUI MainGUI.UpdateCoins 7", "call MainGUI MainGUI.DisablePowerupButton Magnet",
			"call MainGUI MainGUI.AddPowerupButton Shield", "call MainGUI MainGUI.ShowRevive true", "wait 0.6");
		Assert.Equal("00042", gui.distanceAmmount.text);
		Assert.Equal("0007", gui.coinAmmount.text);
		Assert.False(gui.powerupIcons[0].gameObject.activeSelf);
		Near(new Vector3(-6, -3.5f, 0), game.Get("Powerups/Boost").transform.position);
		Near(new Vector3(-4.8f, -3.5f, 0), game.Get("Powerups/Shield").transform.position);
		Assert.False(gui.reviveShop.gameObject.activeSelf);
		Near(new Vector3(0, -3.5f, 0), gui.revive.position);
		// After the pickup, the revive button is off and the pickup notice is on.
		game.Do("call MainGUI MainGUI.HideRevive", "call MainGUI MainGUI.RevivePickedUp");
		Assert.False(gui.revive.gameObject.activeSelf);
		Assert.True(gui.revivePickup.gameObject.activeSelf);
	}

	[Fact]
	public void NumbersLongerThanTheirPaddingShowAsTheyAre()
	{
		Session game = new Session("Panels");
		MainGUI gui = game.Find<MainGUI>();
		// 123456 has six digits against a padding of five, and 12345 five against four; neither is
		// cut.
		game.Do("call MainGUI MainGUI.UpdateDistance 123456", "call MainGUI MainGUI.UpdateCoins 12345");
		Assert.Equal("123456", gui.distanceAmmount.text);
		Assert.Equal("12345", gui.coinAmmount.text);
	}

	[Fact]
	public void PowerupSlotsIgnoreUnknownAndShownNamesAndResetSendsThemBackToRest()
	{
		Session game = new Session("Panels");
		MainGUI gui = game.Find<MainGUI>();
		// Rocket is not a known power-up and Magnet is already shown, so only Boost is added,
		// taking x -4.8; a fresh save has no revives, so the revive shop stays hidden.
		game.Do("call MainGUI MainGUI.Setup true,false,false,false", "call MainGUI MainGUI.AddPowerupButton Rocket", "call MainGUI MainGUI.AddPowerupButton Magnet",
			"call MainGUI MainGUI.AddPowerupButton Boost", "wait 0.6");
		Assert.False(gui.reviveShop.gameObject.activeSelf);
		Assert.Equal(-3.5f, game.Get("Powerups/Magnet").transform.position.y, 3);
		Near(new Vector3(-4.8f, -3.5f, 0), game.Get("Powerups/Boost").transform.position);
		Assert.False(gui.powerupIcons[1].gameObject.activeSelf);
		// Reset pads distance back to "00000" and drops every icon to rest at (-6, -4.5).
		game.Do("call MainGUI MainGUI.Reset");
		Assert.Equal("00000", gui.distanceAmmount.text);
		Near(new Vector3(-6, -4.5f, 0), game.Get("Powerups/Boost").transform.position);
		// After the reset, Boost added alone takes the first slot, while Magnet stays at rest.
		game.Do("call MainGUI MainGUI.AddPowerupButton Boost", "wait 0.6");
		Near(new Vector3(-6, -3.5f, 0), game.Get("Powerups/Boost").transform.position);
		Near(new Vector3(-6, -4.5f, 0), game.Get("Powerups/Magnet").transform.position);
	}

	[Fact]
	public void ARevivePickedUpInGameHidesThePickupNoticeAndLeavesTheShopOne()
	{
		Session game = Panels(revive: 1);
		MainGUI gui = game.Find<MainGUI>();
		// ShowRevive false, unlike true, leaves the revive shop shown, and it hides the pickup
		// notice turned on just before.
		game.Do("call MainGUI MainGUI.Setup false,false,false,false", "call MainGUI MainGUI.RevivePickedUp", "call MainGUI MainGUI.ShowRevive false", "wait 0.25");
		Assert.False(gui.revivePickup.gameObject.activeSelf);
		Assert.True(gui.reviveShop.gameObject.activeSelf);
		Assert.InRange(gui.revive.position.y, -4.3f, -3.7f);
	}

	[Fact]
	public void PauseFinishAndNotificationPanelsSlideInAndOutWithTheirTexts()
	{
		Session game = new Session("Panels");
		PauseMenu pause = game.Find<PauseMenu>();
		FinishMenu finish = game.Find<FinishMenu>();
		MissionNotification notes = game.Find<MissionNotification>();
		// FinishMenu.Setup takes mission texts, stats, coins 55, distance 900 and the slide time.
		game.Do("call PauseMenu PauseMenu.Setup a,b,c 1,2,3 0.5", "call FinishMenu FinishMenu.Setup a,b,c 1,2,3 55 900 0.5",
			"call MissionNotification MissionNotification.ShowNotification \"Mission done\"", "wait 0.25");
		// The pause top slides from 6 to 3, so at 0.25 s of 0.5 s it sits near 4.5.
		Assert.InRange(pause.top.position.y, 4.1f, 4.9f);
		game.Do("wait 0.3");
		Assert.Equal(3, pause.top.position.y, 3);
		Assert.Equal(-1, pause.main.position.y, 3);
		// Labels count from zero, so Mission2 shows the third text "c".
		Assert.Equal("c", Text(game, "PauseMenu/Main/Mission2").text);
		Assert.Equal("3", Text(game, "PauseMenu/Main/MissionStat2").text);
		Assert.Equal(0, finish.transform.position.y, 3);
		Assert.Equal("b", Text(game, "FinishMenu/Mission1").text);
		Assert.Equal("55", finish.coinAmmount.text);
		Assert.Equal("900M", finish.distanceAmmount.text);
		// A fresh save has audio on, so the finish button shows sprite 1.
		Assert.Same(finish.audioButtonSprites[1], finish.audioButton.sprite);
		Assert.Equal(3, notes.notifications[0].position.y, 3);
		Assert.Equal("Mission done", notes.texts[0].text);
		// With no toggle from the main menu, UpdateAudioButton here moves the finish button from
		// sprite 1 to sprite 0.
		game.Do("call FinishMenu FinishMenu.UpdateAudioButton", "call PauseMenu PauseMenu.Hide 0.5", "call FinishMenu FinishMenu.Hide 0.5", "wait 0.45");
		Assert.Same(finish.audioButtonSprites[0], finish.audioButton.sprite);
		Assert.True(finish.gameObject.activeSelf);
		game.Do("wait 2");
		// After 2.45 s more, the panels are at rest: pause top 6 and main -8, finish -8 and
		// inactive, and the notification back at 4.5.
		Assert.Equal(6, pause.top.position.y, 3);
		Assert.Equal(-8, pause.main.position.y, 3);
		Assert.False(finish.gameObject.activeSelf);
		Assert.Equal(-8, finish.transform.position.y, 3);
		Assert.Equal(4.5f, notes.notifications[0].position.y, 3);
	}

	[Fact]
	public void NotificationsTakeTheFirstFreeSlotDropLowerEachAndFreeItOnlyOnceHidden()
	{
		Session game = new Session("Panels");
		MissionNotification notes = game.Find<MissionNotification>();
		// One shows alone for 1 s, then Two, Three and Four come at once.
		game.Do("call MissionNotification MissionNotification.ShowNotification One", "wait 1",
			"call MissionNotification MissionNotification.ShowNotification Two", "call MissionNotification MissionNotification.ShowNotification Three",
			"call MissionNotification MissionNotification.ShowNotification Four", "wait 0.6");
		// Slots sit 1.5 lower each, at y 3, 1.5 and 0; slot 2 keeps "Three", so Four does not
		// replace it.
		Assert.Equal(3, notes.notifications[0].position.y, 3);
		Assert.Equal(1.5f, notes.notifications[1].position.y, 3);
		Assert.Equal(0, notes.notifications[2].position.y, 3);
		Assert.Equal("Three", notes.texts[2].text);
		// Six comes 2.7 s after One and gets slot 0, while Two keeps slot 1.
		game.Do("wait 0.5", "call MissionNotification MissionNotification.ShowNotification Five", "wait 0.6", "call MissionNotification MissionNotification.ShowNotification Six", "wait 0.6");
		Assert.Equal("Six", notes.texts[0].text);
		Assert.Equal(3, notes.notifications[0].position.y, 3);
		Assert.Equal("Two", notes.texts[1].text);
	}

	[Fact]
	public void TheKgfTutorialAnswersItsNameAndHeader()
	{
		Session game = new Session("Panels");
		// The log prints each command followed by its returned value, with a null return written
		// as "null".
		game.Do("call KGFCustomGUITutorial KGFCustomGUITutorial.GetName", "call KGFCustomGUITutorial KGFCustomGUITutorial.GetHeaderName", "call KGFCustomGUITutorial KGFCustomGUITutorial.GetIcon");
		string log = game.Log.ToString().Replace("\r", "");
		Assert.Contains("GetName\nKGFCustomGUITutorial\n", log);
		Assert.Contains("GetHeaderName\nCustom GUI Tutorial\n", log);
		Assert.Contains("GetIcon\nnull\n", log);
	}
}
