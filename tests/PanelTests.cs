using UnityEngine;
using Xunit;

public class PanelTests
{
	static TextMesh Text(Session game, string path) { return game.Get<TextMesh>(path); }
	static void Near(Vector3 expected, Vector3 actual) { Assert.True(expected == actual, expected + " != " + actual); }

	[Fact]
	public void TheMainMenuPanelFillsItsTextsPullsItsPanelsTogglesAudioAndHides()
	{
		Session game = new Session("Panels");
		MainMenu menu = game.Find<MainMenu>();
		game.Do("call MainMenu MainMenu.Setup 120 450 \"Drive 1km,Kill 5,Win\" 0/1,2/5,0/1 1,2,3,4 10,20,30,40");
		Assert.Equal("120", Text(game, "Header/Coins").text);
		Assert.Equal("450M", Text(game, "Header/BestDistance").text);
		Assert.Equal("Kill 5", Text(game, "MissionMenu/Mission1").text);
		Assert.Equal("40", Text(game, "ShopMenu/PowerUpPrice3").text);
		Assert.Same(menu.audioButtonTextures[1], menu.audioButton.sprite);
		game.Do("call MainMenu MainMenu.ArrowButtonActivated 0.5", "wait 0.6");
		Assert.Equal(3, menu.header.position.y, 3);
		Assert.Equal(0.7f, menu.overlay.color.a, 3);
		Assert.Same(menu.arrowTextures[1], menu.arrowButton.sprite);
		game.Do("call MainMenu MainMenu.MissionsActivated 0.5", "call MainMenu MainMenu.ShopActivated 0.5", "call MainMenu MainMenu.ShopActivated 0.5", "wait 0.6");
		Assert.Equal(-5, menu.missionMenu.position.y, 3);
		Assert.Equal(-0.25f, menu.shopMenu.position.y, 3);
		game.Do("call MainMenu MainMenu.ShopDeactivated 0.5", "call MainMenu MainMenu.AudioToggle");
		Assert.Same(menu.audioButtonTextures[0], menu.audioButton.sprite);
		Assert.Equal(1, menu.HideMenu(0.5f));
		game.Do("wait 1.1");
		Assert.Equal(0, menu.missionMenu.position.y, 3);
		Assert.Equal(4, menu.header.position.y, 3);
		Assert.Equal(0, menu.overlay.color.a, 3);
		Assert.False(menu.header.gameObject.activeSelf);
		Assert.Equal(0, menu.HideMenu(0.5f));
	}

	[Fact]
	public void TheGameGuiPadsItsNumbersAndLaysOutThePowerupIconsAndRevives()
	{
		PlayerPrefs.SetInt("revive", 2);
		PlayerPrefs.Save();
		Session game = new Session("Panels", keepSave: true);
		MainGUI gui = game.Find<MainGUI>();
		game.Do("call MainGUI MainGUI.Setup true,false,true,false", "wait 0.6");
		Assert.True(gui.reviveShop.gameObject.activeSelf);
		Near(new Vector3(-6, -3.5f, 0), game.Get("Powerups/Magnet").transform.position);
		Near(new Vector3(-4.8f, -3.5f, 0), game.Get("Powerups/Boost").transform.position);
		game.Do("call MainGUI MainGUI.UpdateDistance 42", "call MainGUI MainGUI.UpdateCoins 7", "call MainGUI MainGUI.DisablePowerupButton Magnet", "call MainGUI MainGUI.AddPowerupButton Shield", "wait 0.6");
		Assert.Equal("00042", gui.distanceAmmount.text);
		Assert.Equal("0007", gui.coinAmmount.text);
		Assert.False(gui.powerupIcons[0].gameObject.activeSelf);
		Assert.Equal(-6, game.Get("Powerups/Boost").transform.position.x, 3);
		Near(new Vector3(-4.8f, -3.5f, 0), game.Get("Powerups/Shield").transform.position);
		game.Do("call MainGUI MainGUI.UpdateCoins 12345", "call MainGUI MainGUI.ShowRevive true", "wait 0.6");
		Assert.Equal("12345", gui.coinAmmount.text);
		Assert.False(gui.reviveShop.gameObject.activeSelf);
		Near(new Vector3(0, -3.5f, 0), gui.revive.position);
		game.Do("call MainGUI MainGUI.HideRevive", "call MainGUI MainGUI.RevivePickedUp");
		Assert.False(gui.revive.gameObject.activeSelf);
		Assert.True(gui.revivePickup.gameObject.activeSelf);
	}

	[Fact]
	public void PauseFinishAndNotificationPanelsSlideInAndOutWithTheirTexts()
	{
		Session game = new Session("Panels");
		PauseMenu pause = game.Find<PauseMenu>();
		FinishMenu finish = game.Find<FinishMenu>();
		game.Do("call PauseMenu PauseMenu.Setup a,b,c 1,2,3 0.5", "call FinishMenu FinishMenu.Setup a,b,c 1,2,3 55 900 0.5",
			"call MissionNotification MissionNotification.ShowNotification \"Mission done\"", "call MissionNotification MissionNotification.ShowNotification Second", "wait 0.6");
		Assert.Equal(3, pause.top.position.y, 3);
		Assert.Equal(-1, pause.main.position.y, 3);
		Assert.Equal("c", Text(game, "PauseMenu/Main/Mission2").text);
		Assert.Equal(0, finish.transform.position.y, 3);
		Assert.Equal("900M", finish.distanceAmmount.text);
		Assert.Same(finish.audioButtonSprites[1], finish.audioButton.sprite);
		game.Do("call FinishMenu FinishMenu.UpdateAudioButton");
		Assert.Same(finish.audioButtonSprites[0], finish.audioButton.sprite);
		MissionNotification notes = game.Find<MissionNotification>();
		Assert.Equal(3, notes.notifications[0].position.y, 3);
		Assert.Equal(1.5f, notes.notifications[1].position.y, 3);
		Assert.Equal("Second", notes.texts[1].text);

		game.Do("call PauseMenu PauseMenu.Hide 0.5", "call FinishMenu FinishMenu.Hide 0.5", "wait 3");
		Assert.Equal(6, pause.top.position.y, 3);
		Assert.Equal(-8, pause.main.position.y, 3);
		Assert.False(finish.gameObject.activeSelf);
		Assert.Equal(4.5f, notes.notifications[0].position.y, 3);
		game.Do("call MissionNotification MissionNotification.ShowNotification Third", "wait 0.6");
		Assert.Equal("Third", notes.texts[0].text);
	}

	[Fact]
	public void TheKgfTutorialAnswersItsNameAndHeader()
	{
		Session game = new Session("Panels");
		game.Do("call KGFCustomGUITutorial KGFCustomGUITutorial.GetName", "call KGFCustomGUITutorial KGFCustomGUITutorial.GetHeaderName");
		Assert.Contains("KGFCustomGUITutorial\n", game.Log.ToString().Replace("\r", ""));
		Assert.Contains("Custom GUI Tutorial", game.Log.ToString());
		Assert.Null(game.Find<KGFCustomGUITutorial>().GetIcon());
	}
}
