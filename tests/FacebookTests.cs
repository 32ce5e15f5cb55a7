/*
 * Runs the Facebook features of StatsManager against the Prime31 Facebook and FacebookAndroid
 * objects. Their static switches decide whether a session exists and whether login and publishing
 * succeed, and their fields hold the server's scores and achievements. go builds a scene with a
 * best of 30 and hides the dialog, promo box and ticker text, so anything that reappears was
 * turned on by the code under test. Replies arrive as the engine loop advances, so tests step or
 * run it before reading posted scores, the ticker list, or the dialog text through D.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class FacebookTests
{
	/// <summary>
	/// One static instance shared by every test; postedScore, friendScores and achievements are set
	/// by each test before use.
	/// </summary>
	static Facebook F = Facebook.instance;
	static Scene S;
	static string D { get { return S.stats.dialog.text.text; } }
	/// <summary>
	/// Name the share flow stores in submitFaceBook.messageName so that the dialog's answer retries
	/// the share.
	/// </summary>
	const string SH = "shareHighscoreOnFacebook";

	static StatsManager go (bool v)
	{
		S = Play.start (null, true);
		var s = S.stats;
		FacebookAndroid.sessionValid = v;
		s.highPixelScore = 30;
		s.dialog.gameObject.SetActive (false);
		s.promoBox.gameObject.SetActive (false);
		s.gamecenterText.gameObject.SetActive (false);
		return s;
	}

	[Fact]
	public void Me ()
	{
		var s = go (false);
		FacebookAndroid.loginAllowed = true;
		F.achievements ["0"] = new () { "fatsMegapixel" };
		// Logging in as user "0" loads that user's server achievements into the trophy manager and
		// saves the connected flag.
		FacebookAndroid.login ();
		EngineLoop.Run (0.1f);
		Assert.True (s.facebookUserId == "0" && s.anyConnectedToFB && DataSaver.GetInt ("fbConnec", 0) == 1 && s.tickerManager.fbOK);
		Assert.Contains ("fatsMegapixel", s.trophymanager.earned);
		// Zed starts with a best above his posted score: the answers come once the profile is loaded.
		s.highPixelScore = 1200;
		s.savePrefs (true);
		F.postedScore = 300;
		F.friendScores ["Ann"] = 2500;
		F.friendScores ["Bob"] = 700;
		FacebookAndroid.permissions.Add ("publish_actions");
		// Rebuilding the scene reconnects from saved data; with publish permission the 1200 best
		// replaces the posted 300, and the local player, named I, sits between the two friends by
		// score.
		s = Scene.Build (Play.server.address).stats;
		EngineLoop.Run (0.1f);
		Assert.Equal (1200, F.postedScore);
		Assert.Equal ("Ann I1200 Bob", string.Join (" ", s.tickerManager.facebookPlayers.Select (p => p.me ? p.name + p.score : p.name)));
	}

	[Fact]
	public void Scores ()
	{
		var s = go (true);
		var t = s.tickerManager;
		F.friendScores ["Ann"] = 40;
		F.postedScore = 50;
		s.facebookUserId = "0";
		FacebookAndroid.permissions.Add ("publish_actions");
		// A posted 50 is already above the best of 30 and stays; a posted 5 is raised to 30.
		s.getFacebookScores ();
		EngineLoop.Step ();
		Assert.Equal (50, F.postedScore);
		F.postedScore = 5;
		s.getFacebookScores ();
		EngineLoop.Step ();
		Assert.Equal (30, F.postedScore);
		Assert.Equal ("AnnI", t.facebookPlayers [0].name + t.facebookPlayers [1].name);
		// The friend at 40 leads, and the local player follows at index 1, which meFacebookPos
		// records.
		Assert.True (t.facebookPlayers [1].me && t.meFacebookPos == 1 && t.fbOK);
		t.fbOK = false;
		MenuManager.TermsOK = false;
		s.getFacebookScores ();
		// Before the terms are accepted the request empties the list and still marks the ticker
		// ready.
		Assert.True (t.facebookPlayers.Count == 0 && t.fbOK);
	}

	[Fact]
	public void TickerBefore ()
	{
		var s = go (false);
		// With no session the ticker button stays hidden; a session with a user id turns it into
		// an invite button with icon sprite 134.
		s.reshowTicker ();
		Assert.False (s.gamecentertextButton.activeSelf);
		FacebookAndroid.sessionValid = true;
		s.facebookUserId = "0";
		s.reshowTicker ();
		Assert.Equal ("INVITE FRIENDS", s.gamecenterText.text);
		Assert.True (s.gamecentertextButton.activeSelf && s.gamecenterTextIco.spriteId == 134);
		s.gamecenterText.text = "SIGN IN WITH FACEBOOK";
		// Only the sign-in text is swapped for the invite text.
		s.hideSignIntoFacebookButton ();
		Assert.Equal ("INVITE FRIENDS", s.gamecenterText.text);
	}

	// After a fall the end screen asks for the friends' scores and shows each player in turn, then the promo box.
	[Fact]
	public void TickerAfter ()
	{
		var s = go (true);
		var t = s.tickerManager;
		s.init ();
		s.facebookUserId = "0";
		F.friendScores ["Ann"] = 2500;
		s.deathCounter = 1;
		s.updateDeathStats ();
		Assert.Equal ("INVITE FRIENDS", s.gamecenterText.text);
		// A second entry with a score of 1 is added directly, to check the singular PIXEL.
		t.addGamecenterWithName (1, false, "Bob");
		S.menuManager.activeMenu = MenuManager.menus.endGameMenu;
		EngineLoop.Run (5);
		// Entries change after about four seconds each, with names upper-cased, numbers between #
		// marks and a sprite of their own.
		Assert.Equal ("ANN HAS #2500# PIXELS134", s.gamecenterText.text + s.gamecenterTextIco.spriteId);
		EngineLoop.Run (4);
		Assert.Equal ("BOB HAS #1# PIXEL118", s.gamecenterText.text + s.gamecenterTextIco.spriteId);
		Assert.False (s.promoBox.gameObject.activeSelf);
		EngineLoop.Run (4);
		Assert.True (s.promoBox.gameObject.activeSelf);
	}

	[Fact]
	public void ShareAsks ()
	{
		var s = go (true);
		s.shareHighscoreOnFacebook ();
		EngineLoop.Run (1);
		// A valid session without publish rights asks for permission and stores the retry name.
		Assert.Equal ("NO PERMISSION TO POST", D);
		Assert.Equal (SH, s.submitFaceBook.messageName);
		FacebookAndroid.publishAllowed = true;
		s.shareHighscoreOnFacebook ();
		EngineLoop.Run (1);
		// Once publishing is allowed the best of 30 is posted after the reply; with the right
		// already granted, a new best of 35 posts at once.
		Assert.Equal (30, F.postedScore);
		s.highPixelScore = 35;
		s.shareHighscoreOnFacebook ();
		Assert.Equal (35, F.postedScore);
	}

	[Fact]
	public void ShareLogin ()
	{
		var s = go (false);
		s.shareHighscoreOnFacebook ();
		// Signed out, sharing asks to sign in, and cancelling still leaves the retry name stored.
		Assert.Equal ("SIGN IN WITH FACEBOOK", D);
		Play.tap (s.dialog.cancelButton);
		Assert.Equal (SH, s.submitFaceBook.messageName);
		s.shareHighscoreOnFacebook ();
		Play.tap (s.dialog.okButton);
		EngineLoop.Step ();
		// Accepting while login is refused reports failure; once login and publishing are allowed,
		// accepting logs in and posts 30.
		Assert.Equal ("FACEBOOK LOGIN FAILED", D);
		FacebookAndroid.loginAllowed = FacebookAndroid.publishAllowed = true;
		s.shareHighscoreOnFacebook ();
		s.dialog.ok ();
		EngineLoop.Run (1);
		Assert.Equal (30, F.postedScore);
	}

	[Fact]
	public void ShareAtDeath ()
	{
		var s = go (true);
		s.init ();
		s.coloredPixels = 40;
		s.updateDeathStats ();
		// Without the publish_actions permission a 40-pixel record is neither posted nor prompted
		// for; with it, the next record of 50 posts at once.
		Assert.False (F.postedScore > 0 || s.dialog.gameObject.activeSelf);
		FacebookAndroid.permissions.Add ("publish_actions");
		s.coloredPixels = 50;
		s.updateDeathStats ();
		Assert.Equal (50, F.postedScore);
	}

	[Fact]
	public void WeekBest ()
	{
		var s = go (false);
		s.init ();
		s.coloredPixels = 20;
		s.updateDeathStats ();
		// The weekly best updates only while anyConnectedToFB is set, and it also writes the local
		// player's weekly leaderboard row.
		Assert.Equal (0, s.highWeekPixel);
		s.anyConnectedToFB = true;
		s.updateDeathStats ();
		Assert.Equal (20, s.highWeekPixel);
		Assert.Equal (20, S.leaderboards.data [S.leaderboards.meIndex].allWeekScore);
		Assert.Equal (SH, s.submitFaceBook.messageName);
	}

	[Fact]
	public void Connect ()
	{
		var s = go (false);
		var on = OptionsMenu._instance.facebookOn;
		// The first pass refuses login and the second allows it; either way OK resets
		// startMissionUpdate to 0.5, while the Facebook toggle and coin reward follow the outcome.
		for (int i = 0; i < 2; i++) {
			FacebookAndroid.loginAllowed = i > 0;
			s.startMissionUpdate = 9;
			s.showFBConnectDialog (0, "");
			Assert.Equal ("SIGN IN WITH FACEBOOK", D);
			s.dialog.ok ();
			EngineLoop.Step ();
			Assert.True (s.giveFacebookCoins == on.activeSelf && on.activeSelf == i > 0);
			Assert.Equal (0.5f, s.startMissionUpdate);
		}
		FacebookAndroid.logout ();
		// After logout, mode 1 opens the same dialog, and OK logs back in.
		s.showFBConnectDialog (1, "");
		Assert.True (s.dialog.gameObject.activeSelf);
		s.dialog.ok ();
		EngineLoop.Step ();
		Assert.True (FacebookAndroid.sessionValid);
	}

	[Fact]
	public void Tier ()
	{
		var s = go (false);
		var w = S.pixelWall;
		var l = S.leaderboards;
		w.globalPixels = 60000;
		w.gameObject.SetActive (false);
		// With no local score added yet, the reminder shows no dialog.
		s.tryShowTierRemid (0, "");
		Assert.False (s.dialog.gameObject.activeSelf);
		l.addMeScore (5);
		l.data [0].tearClaimed = 1;
		s.dialog.initDialog ("X", "OK");
		// With a score added and tier 1 claimed, the reminder waits behind the open dialog and
		// appears when it is dismissed, announcing 50000 pixels and +50 and moving tierSee to 2;
		// its OK opens the pixel wall.
		s.tryShowTierRemid (0, "");
		Assert.Equal ("X", D);
		s.dialog.ok ();
		Assert.Equal ("50000 PIXELS\n+50", D);
		Assert.Equal (2, l.tierSee);
		s.dialog.ok ();
		Assert.True (w.gameObject.activeSelf);
	}

	[Fact]
	public void Twitter ()
	{
		var s = go (false);
		var b = s.twitterButton.GetComponent<tk2dButton> ();
		b.enabled = false;
		// Each Twitter callback, success or failure, enables the button again; only failure shows
		// a message.
		s.twitterTweetComplete (false);
		Assert.True (b.enabled);
		b.enabled = false;
		s.twitterPostSuccesfull (null);
		Assert.True (b.enabled);
		b.enabled = false;
		s.twitterPostFailed ("");
		Assert.True (b.enabled);
		Assert.Equal ("THE TWEET FAILED", D);
	}
}
