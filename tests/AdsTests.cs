/*
 * Drives the ad and coin-label manager of a freshly built scene through its public calls and
 * checks the results through FuseSDK counters, on-screen objects and private fields read by
 * reflection. Ad tests count shown interstitials through FuseSDK.adsShown after configuring the
 * session in at(). Label tests move the engine clock with EngineLoop.Run and compare positions and
 * visibility before and after each slide. Every test starts its own scene, so only static values
 * such as Language.current carry over, and each test sets the ones it relies on.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using L = LanguageCode;

public class AdsTests
{
	/// <summary>
	/// The language and both configuration keys must be set before Scene.Build and the single
	/// EngineLoop.Step, because the manager reads them while the scene starts; the scene returned
	/// by Play.start is discarded in favour of the rebuilt one.
	/// </summary>
	static Scene at (L l, string ads = null, string flood = null)
	{
		Play.start ();
		Play.defaults ();
		Language.current = l;
		var c = FuseSDK.gameConfiguration;
		c ["useAds"] = ads;
		c ["interstitialFloodControl"] = flood;
		Scene s = Scene.Build (Play.server.address);
		EngineLoop.Step ();
		return s;
	}

	/// <summary>
	/// Looks up a private instance field of burstlyManager by exact name; a misspelt name makes
	/// GetField return null, and the following GetValue or SetValue then throws.
	/// </summary>
	static FieldInfo F (string n) => typeof(burstlyManager).GetField (n, BindingFlags.NonPublic | BindingFlags.Instance);

	/// <summary>
	/// Rows read as ads flag, flood text, expected ads after one level end and expected flood
	/// seconds: "1" with "45" shows one ad at a 45 s interval, while "0" or an unparsable "x" falls
	/// back to 30 s, and any flag but "1" shows none.
	/// </summary>
	[Theory]
	[InlineData ("1", "45", 1, 45)]
	[InlineData ("0", "0", 0, 30)]
	[InlineData (null, "x", 0, 30)]
	public void Session (string ads, string flood, int n, int sec)
	{
		burstlyManager b = at (L.EN, ads, flood).burstly;
		Assert.Equal (sec, b.floodSec);
		b.showEndLEvel (0, false);
		Assert.Equal (n, FuseSDK.adsShown);
	}

	[Theory]
	[InlineData (L.JA, 1.16f, 1.1f, 1f)]
	[InlineData (L.PT, 1.6f, 1.4f, 1.7f)]
	[InlineData (L.IT, 1.5f, 1.5f, 1.3f)]
	[InlineData (L.ES, 1.6f, 1.6f, 1.5f)]
	[InlineData (L.DE, 1.7f, 1.8f, 1.4f)]
	public void Widening (L l, float top, float btn, float txt)
	{
		burstlyManager b = at (l).burstly;
		Assert.Equal (top, b.suppersonicButtonTop.GetComponent<tk2dSlicedSprite> ().scale.x, 4);
		Assert.Equal (btn, b.suppersonicButton.GetComponent<tk2dSlicedSprite> ().scale.x, 4);
		Assert.Equal (txt, b.topButtonText.scale.x, 4);
	}

	[Fact]
	public void EndLevelAd ()
	{
		Scene s = at (L.EN, "1");
		burstlyManager b = s.burstly;
		// The no-offer purchase flag on stats suppresses the end-level ad entirely.
		s.stats.buyNoOffer = true;
		b.showEndLEvel (0, false);
		Assert.Equal (0, FuseSDK.adsShown);
		s.stats.buyNoOffer = false;
		// Two level ends in a row yield only one ad, since the second falls inside the default 30
		// s interval.
		b.showEndLEvel (0, false);
		b.showEndLEvel (0, false);
		Assert.Equal (1, FuseSDK.adsShown);
		Assert.True (FuseSDK.IsAdAvailableForZoneID ("Default"));
		// After unregistering, the new session's flood value of 99 must not reach the manager, so
		// floodSec stays at the 0 set here.
		b.floodSec = 0;
		b.unregisterFuse ();
		FuseSDK.gameConfiguration ["interstitialFloodControl"] = "99";
		FuseSDK.StartSession ();
		b.showEndLEvel (0, false);
		object t = F ("lastAdShow").GetValue (b);
		// Even with zero flood seconds, a second call at the same engine time shows nothing and
		// leaves lastAdShow as it was.
		b.showEndLEvel (0, false);
		Assert.Equal (2, FuseSDK.adsShown);
		Assert.Equal (t, F ("lastAdShow").GetValue (b));
		Assert.True (FuseSDK.IsAdAvailableForZoneID ("Default") && b.floodSec == 0);
	}

	[Fact]
	public void CoinLabel ()
	{
		Scene s = Play.start ();
		burstlyManager b = s.burstly;
		Transform l = b.tr.transform, k = l.Find ("collectCoinButton");
		GameObject box = s.leaderboards.friendCoinBox.gameObject;
		F ("coins").SetValue (b, 7);
		b.showLabel ();
		// Seven private coins show as "+7"; the label starts off-screen at x 150 heading for -85,
		// and the collect button stays hidden until the slide ends.
		Assert.True (b.coinsNum.text == "+7" && l.localPosition.x == 150 && b.tr.targetXpos == -85 && !k.gameObject.activeSelf);
		EngineLoop.Run (1);
		// After one second the label rests at -55 and the collect button is shown at (-50, -40).
		Assert.True (l.localPosition.x == -55 && k.gameObject.activeSelf && k.localPosition.x == -50 && k.localPosition.y == -40);
		s.stats.fbCoinsToClaim = 4;
		box.SetActive (false);
		// hideLabel banks the seven coins at once but keeps the friend-coin box hidden until the
		// slide-out completes.
		b.hideLabel ();
		Assert.True (s.stats.coins == 7 && !box.activeSelf);
		EngineLoop.Run (1);
		// Once off at x 650 the label is deactivated, and the box reappears showing the four
		// pending coins.
		Assert.True (l.localPosition.x == 650 && !l.gameObject.activeSelf && box.activeSelf);
		Assert.Equal ("+4", s.leaderboards.friendCoinText.text);
	}

	[Fact]
	public void LabelRules ()
	{
		Scene s = Play.start ();
		burstlyManager b = s.burstly;
		GameObject box = s.leaderboards.friendCoinBox.gameObject;
		Language.current = L.FR;
		b.showLabel ();
		// French text moves the label's target to -120 and its hidden position to -100.
		Assert.True (b.tr.targetXpos == -120 && b.tr.offXpos == -100);
		F ("coins").SetValue (b, 5);
		s.stats.fbCoinsToClaim = 4;
		box.SetActive (false);
		// onlyHide slides the label away without banking the five coins and without reopening the
		// friend-coin box.
		b.onlyHide ();
		EngineLoop.Run (1);
		Assert.False (s.stats.coins != 0 || b.tr.gameObject.activeSelf || box.activeSelf);
		s.menuManager.activeMenu = MenuManager.menus.NONE;
		// With no active menu hideCallback does nothing; on the end-game menu it leaves the box
		// hidden when no friend coins are pending.
		b.hideCallback ();
		s.menuManager.activeMenu = MenuManager.menus.endGameMenu;
		s.stats.fbCoinsToClaim = 0;
		b.hideCallback ();
		Assert.False (box.activeSelf);
		box.SetActive (true);
		s.leaderboards.friendCoinText.text = "x";
		s.stats.fbCoinsToClaim = 4;
		// An already visible box keeps its text even when four coins are pending.
		b.hideCallback ();
		Assert.Equal ("x", s.leaderboards.friendCoinText.text);
		b.hideForceSupersonicButton ();
		Assert.False (b.suppersonicButton.gameObject.activeSelf || b.suppersonicButtonTop.gameObject.activeSelf);
		// cahe shows the coin-menu button only while superSonicAvailable is set.
		b.cahe ();
		Assert.False (b.buttonInCoinMenu.activeSelf);
		b.superSonicAvailable = true;
		b.cahe ();
		Assert.True (b.buttonInCoinMenu.activeSelf);
	}

	[Fact]
	public void CollectFBcoins ()
	{
		Scene s = Play.start ();
		s.stats.fbCoinsToClaim = 40;
		// Claiming moves all 40 pending coins to the balance, zeroes the claim without touching
		// coinsInRun, hides the box and stamps lastFBAddCoins with the current UTC time.
		s.stats.collectFBcoins ();
		Assert.True (s.stats.coins == 40 && s.stats.fbCoinsToClaim == 0 && s.stats.coinsInRun == 0 && !s.leaderboards.friendCoinBox.gameObject.activeSelf);
		Assert.InRange ((System.DateTime.UtcNow - s.stats.lastFBAddCoins).TotalSeconds, 0, 1);
	}

	[Fact]
	public void MusicOnResume ()
	{
		Scene s = Play.start ();
		AudioSource a = s.stats.GetComponent<AudioSource> ();
		a.clip = new AudioClip ();
		s.stats.musicSet = 0;
		// Resuming with music off starts nothing; after a pause with music on, resuming plays the
		// clip on the stats object.
		EngineLoop.Pause (false);
		s.stats.musicSet = 1;
		EngineLoop.Pause (true);
		Assert.False (a.isPlaying);
		EngineLoop.Pause (false);
		Assert.True (a.isPlaying);
	}
}
