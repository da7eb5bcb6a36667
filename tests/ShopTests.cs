/*
 * Checks the menu shop flow on a fresh save: the shop and go-to-shop panels, the video reward
 * amount taken from the priciest car, and in-app purchases that credit only when completed. The
 * final test checks what each ad call logs when no ad is available.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	[Fact]
	public void TheShopAndTheGoToShopPromptOpenAndCloseAndTheVideoOfferIsHalfTheBestCarCapped()
	{
		Session game = new Session();
		Menu menu = game.Find<Menu>();
		Account account = game.Find<Account>();
		game.Do("call Menu Menu.CloseDailyReward", "call Menu Menu.OpenShop");
		Assert.True(menu.Shop.IsShown);
		Assert.True(menu.HouseAdShop.activeSelf);
		// A fresh save offers $1250 for a video.
		Assert.Equal("Earn $1250\nby watching\na video ad!", menu.VideoAdText.Text);
		game.Do("call Menu Menu.CloseShop", "call Menu Menu.OpenGoToShop");
		Assert.False(menu.Shop.IsShown);
		Assert.True(menu.GoToShop.IsShown);
		// GoShop sets the video reward to half of highestCarPrice: 150000 gives 75000.
		account.highestCarPrice = 150000;
		game.Do("call Menu Menu.GoShop");
		Assert.False(menu.GoToShop.IsShown);
		Assert.Equal(75000, account.videoMoney);
		// Half of 600000 is 300000, but the reward stops at 200000.
		account.highestCarPrice = 600000;
		menu.SetVideoReward();
		Assert.Equal(200000, account.videoMoney);

		// With no video available the call logs it and leaves Money at 0, while giveVideoReward
		// pays videoMoney and saves Money as the string "200000".
		game.Do("call Menu Menu.ShowRewardVideo");
		Assert.Contains("no rewarded video available", game.Log.ToString());
		Assert.Equal(0, account.Money);
		game.Do("call Menu Menu.giveVideoReward");
		Assert.Equal(200000, account.Money);
		Assert.Equal("200000", PlayerPrefs.GetString("Money"));
	}

	[Fact]
	public void PurchasesAreRefusedAsUnpaidAndAPaidOneCreditsAndSaves()
	{
		Session game = new Session();
		Account account = game.Find<Account>();
		Assert.Equal(new[] { "pack_1", "pack_2", "pack_3", "pack_4", "pack_5", "pack_6", "cruciblekey" }, System.Array.ConvertAll(Unibiller.AllPurchasableItems, i => i.Id));
		// Nothing completes these purchases, so no money is credited and CrucibleTokens stays at
		// 3.
		for (int i = 1; i <= 6; i++) game.Do("call UnibillManager UnibillManager.BuyPack" + i);
		game.Do("call UnibillManager UnibillManager.BuyKeys");
		Assert.Equal(0, account.Money);
		Assert.Equal(3, account.CrucibleTokens);
		Assert.Contains("Purchase failed: pack_6", game.Log.ToString());

		long[] amounts = { 20000, 500000, 10000000, 250000000, 1000000000, 25000000000 };
		for (int i = 1; i <= 6; i++)
		{
			// CompleteNextPurchase lets one purchase through, and Money is zeroed after each pack
			// so every check sees one pack's amount alone.
			Unibiller.CompleteNextPurchase();
			game.Do("call UnibillManager UnibillManager.BuyPack" + i);
			Assert.Equal(amounts[i - 1], account.Money);
			account.Money = 0;
		}
		Unibiller.CompleteNextPurchase();
		game.Do("call UnibillManager UnibillManager.BuyKeys");
		Assert.Equal(6, account.CrucibleTokens);
		Assert.Equal("6", PlayerPrefs.GetString("CrucibleTokens"));
		Assert.Equal("X 6", game.Get<dfLabel>("Keys").Text);
		// Without a new CompleteNextPurchase this key purchase is refused, so the count stays at
		// 6.
		game.Do("call UnibillManager UnibillManager.BuyKeys");
		Assert.Equal(6, account.CrucibleTokens);
	}

	[Fact]
	public void HouseAdsMoreGamesAndTheReturnInterstitialGoThroughTheAdStandIns()
	{
		Session game = new Session();
		game.Do("call Menu Menu.CloseDailyReward", "call Menu Menu.MenuAdClicked", "call Menu Menu.OpenShop", "call Menu Menu.ShopAdClicked", "click MoreGames", "call Menu Menu.ResumeGame");
		string log = game.Log.ToString();
		Assert.Contains("House ad: no ad available (HouseAdMenu)", log);
		Assert.Contains("House ad: no ad available (HouseAdShop)", log);
		Assert.Contains("OpenURL market://search?q=pub:", log);
		Assert.Contains("AdMob: no interstitial available", log);
		// ResumeGame goes back to the first group and hides the menu's house ad.
		Assert.True(game.Find<Menu>().FirstGroup.IsShown);
		Assert.False(game.Find<Menu>().HouseAdMenu.activeSelf);
	}
}
