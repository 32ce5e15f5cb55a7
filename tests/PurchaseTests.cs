/*
 * Drives the in-app billing flow of StatsManager against the GoogleIAB test double and checks its
 * effects on menus, saved data and ads. Each test starts a scene with Play.start, fills
 * GoogleIAB.products or GoogleIAB.owned, then calls getInappproducts, inAppBuy or a fail callback
 * and reads the resulting fields and UI. The helpers p and sku build purchases and price entries
 * by index into buyCoinButton.INAPP_NAMES, so a test's products are fixed by those indices.
 */
using System;
using System.IO;
using Prime31;
using UnityEngine;
using Xunit;
using M = MenuManager.menus;

public class PurchaseTests
{
	static GooglePurchase p (int i) => new GooglePurchase { productId = buyCoinButton.INAPP_NAMES [i] };

	/// <summary>
	/// The price text is the micros value joined to the currency code, so sku(0, 1) shows as
	/// "1EUR".
	/// </summary>
	static GoogleSkuInfo sku (int i, long c, string cur = "EUR") => new GoogleSkuInfo { productId = p (i).productId, priceCurrencyCode = cur, priceAmountMicrosInt = c, price = c + cur };

	/// <summary>
	/// Replaces the whole product list before querying, so each call sees only the entries passed
	/// in.
	/// </summary>
	static void prices (StatsManager m, params GoogleSkuInfo[] l)
	{
		GoogleIAB.products = new (l);
		m.getInappproducts ();
	}

	[Fact]
	public void StoreStart ()
	{
		var s = Play.start ();
		var m = s.stats;
		Assert.True (!m.initFail && m.inAppProducts.Count == 0);
		var b = s.menuManager.mainMenu.GetComponent<MainMenuUpdater> ().noAdsButton;
		b.SetActive (false);
		// With a query already marked as running, the price call below adds nothing to
		// inAppProducts.
		m.inAppQuerry = true;
		prices (m, sku (0, 1));
		Assert.Empty (m.inAppProducts);
		// After the inventory failure, a new query with index 9 owned yields one product, sets
		// boughtShapeCreator and shows the no-ads button.
		m.getInventoryFail ("");
		GoogleIAB.owned.Add (p (9));
		m.getInappproducts ();
		Assert.Single (m.inAppProducts);
		Assert.True (m.boughtShapeCreator && b.activeSelf);
	}

	[Fact]
	public void FailedInit ()
	{
		Play.start ();
		Play.defaults ();
		// Billing support is switched off before the scene is built, so initialization fails and
		// the product list stays null.
		GoogleIAB.billingSupported = false;
		var m = Scene.Build (Play.server.address).stats;
		EngineLoop.Step ();
		prices (m, sku (0, 1));
		Assert.True (m.initFail && !m.inAppQuerry && m.inAppProducts == null);
	}

	[Fact]
	public void Prices ()
	{
		var s = Play.start ();
		var m = s.stats;
		var mm = s.menuManager;
		mm.activeMenu = M.shopCoins;
		prices (m, sku (0, 1), sku (4, 2000000), sku (9, 4000000));
		Assert.Equal ("1EUR", mm.coinShopMenu.GetComponent<BuyCoinMenu> ().costs [0].text);
		Assert.Equal (("2000000", "4000000"), (m.coinDoublerCost, m.shapeCreatorCost));
		// The second price set is compared with the first: 1500000 against 2000000 gives a save of
		// 25, and 1000000 against 4000000 gives 75.
		mm.activeMenu = M.megaToken;
		prices (m, sku (5, 3), sku (4, 1500000), sku (9, 1000000));
		Assert.Equal ("3EUR", mm.megatokenMenu.GetComponent<megatokenMenu> ().costs [0].text);
		Assert.Equal ((25, 75), (m.coinDoublerSave, m.shapeCreatorSave));
		var c = mm.shapeCreator.GetComponent<ShapeCreator> ();
		var b = mm.coinShopMenu.GetComponent<BuyCoinMenu> ();
		c.preparDraw ();
		b.drawCost ();
		Assert.Equal ("1500000EUR -25%1000000EUR -75%", b.costs [4].text + c.cost.text);
		// With the multiplier already at 2, the doubler cost is drawn without its " -25%" suffix.
		m.gainCoinMultiplier = 2;
		b.drawCost ();
		Assert.Equal ("1500000EUR", b.costs [4].text);
		// After a switch to USD prices, both saves drop to 0 and the costs take the new micros
		// values.
		prices (m, sku (4, 1, "USD"), sku (9, 2, "USD"));
		Assert.Equal ((0, 0, "1", "2"), (m.coinDoublerSave, m.shapeCreatorSave, m.coinDoublerCost, m.shapeCreatorCost));
	}

	[Fact]
	public void Owned ()
	{
		var s = Play.start ();
		var m = s.stats;
		var mm = s.menuManager;
		var w = mm.waiting;
		bool r = false;
		m.promoBox.checkIsBought = () => r = true;
		w.SetActive (true);
		// Outside the coin shop, the doubler purchase sets the multiplier and runs checkIsBought,
		// but the waiting screen stays up and nothing is saved yet.
		m.inAppBuy (p (4));
		Assert.True (r && m.gainCoinMultiplier == 2 && w.activeSelf && DataSaver.GetInt ("coinMultiplier", 0) != 2);
		mm.activeMenu = M.shopCoins;
		var d = mm.coinShopMenu.GetComponent<BuyCoinMenu> ().doublerBought;
		d.SetActive (false);
		m.inAppBuy (p (4));
		Assert.True (d.activeSelf && !w.activeSelf && DataSaver.GetInt ("coinMultiplier", 0) == 2);
		mm.activeMenu = M.shapeCreator;
		w.SetActive (true);
		m.inAppBuy (p (9));
		Assert.True (m.boughtShapeCreator && !mm.shapeCreator.GetComponent<ShapeCreator> ().locked.activeSelf && !w.activeSelf && DataSaver.GetInt ("boughtShapeCreator", 0) == 1);
		// A second shape-creator purchase leaves the waiting screen up.
		w.SetActive (true);
		m.inAppBuy (p (9));
		Assert.True (w.activeSelf);
		mm.activeMenu = M.shopMain;
		d = mm.shopMainMenu.GetComponent<ShopMain> ().noAdsBought;
		d.SetActive (false);
		m.inAppBuy (p (10));
		// Ads are allowed from the server here, so the zero count of shown ads depends only on the
		// no-offer purchase.
		s.burstly.showAddsAllowdFromServer = true;
		s.burstly.showEndLEvel (0, false);
		Assert.True (m.buyNoOffer && d.activeSelf && !w.activeSelf && FuseSDK.adsShown == 0 && DataSaver.GetInt ("noOfferBuy", 0) == 1);
		mm.activeMenu = M.mainMenu;
		m.inAppBuy (p (10));
		Assert.False (mm.mainMenu.GetComponent<MainMenuUpdater> ().noAdsButton.activeSelf);
	}

	[Fact]
	public void Packs ()
	{
		var s = Play.start ();
		var m = s.stats;
		// Start has 5 mega tokens, so the two owned packs together add 3000 coins and 40 tokens,
		// and both are consumed from the owned list.
		m.coins = 10;
		s.menuManager.activeMenu = M.megaToken;
		GoogleIAB.owned.Add (p (1));
		GoogleIAB.owned.Add (p (7));
		m.getInappproducts ();
		Assert.Empty (GoogleIAB.owned);
		Assert.Equal ((3010, 3000, 45, 40, 3010), (m.coins, m.boughtCoins, m.megaTokens, m.boughtMegatokens, DataSaver.GetInt ("coins", 0)));
		Assert.Equal (("45", "45", Language.Get ("PURCHASE_THANKS")), (s.menuManager.megatokenMenu.GetComponent<megatokenMenu> ().tokenCount.text, m.tokensNumEndscreen.text, m.dialog.text.text));
		var a = m.audioPlay.GetComponent<AudioSource> ();
		Assert.True (a.isPlaying && a.clip == m.audioPlay.boughtCoins);
	}

	[Fact]
	public void Failures ()
	{
		var s = Play.start ();
		var m = s.stats;
		GameObject w = s.menuManager.waiting, ps = s.menuManager.pause.gameObject;
		string f = Language.Get ("PURCHASE_FAILED");
		w.SetActive (true);
		ps.SetActive (false);
		// While the pause menu is hidden, the purchase keeps waiting and no failure dialog is
		// shown until inAppFail is called.
		m.inAppBuy (p (0));
		Assert.True (w.activeSelf && m.dialog.text.text != f);
		m.inAppFail ("");
		Assert.True (!w.activeSelf && m.dialog.text.text == f);
		m.dialog.text.text = "";
		w.SetActive (true);
		ps.SetActive (true);
		// With the pause menu shown, the same purchase fails at once and grants no coins.
		m.inAppBuy (p (0));
		Assert.True (!w.activeSelf && m.dialog.text.text == f && m.coins == 0);
		// Console output is captured to read the log for a purchase with no product id, then the
		// original writer is put back.
		var o = Console.Out;
		var l = new StringWriter ();
		Console.SetOut (l);
		m.inAppBuy (new ());
		Console.SetOut (o);
		Assert.Contains ("NO IDENTIFIER", l + "");
	}
}
