/*
 * Runs the Google Play Games sign-in, leaderboard and sign-out flows of StatsManager against
 * PlayGamesPlatform.Instance. Its fields decide whether an account exists or is signed in, and
 * they hold each board's scores by player id. build constructs a scene from the server address and
 * steps once so that startup sign-in runs, and d makes a successful board reply. Scores are
 * reported under the id "local", so tests read them back from P.scores after a sign-in, a board
 * reply or a death.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using Xunit;

public class PlayGamesTests
{
	/// <summary>
	/// One shared static instance; tests set accountAvailable, signedIn, players and scores before
	/// use.
	/// </summary>
	static PlayGamesPlatform P = PlayGamesPlatform.Instance;

	static StatsManager build ()
	{
		StatsManager s = Scene.Build (Play.server.address).stats;
		UnityEngine.EngineLoop.Step ();
		return s;
	}

	static LeaderboardScoreData d (string id)
	{
		// Successful reply with no entries and an own score of 3.
		return new LeaderboardScoreData { Id = id, Status = ResponseStatus.Success, Scores = new IScore[0], PlayerScore = new Score ("local", 3) };
	}

	[Fact]
	public void SignInAtStart ()
	{
		Play.start ();
		P.accountAvailable = true;
		// Without accepted terms no sign-in happens, even with an account available.
		Assert.False (build ().gameServicesAutenticateResult);
		DataSaver.SetInt ("TermsOK", 1);
		DataSaver.SetInt ("maxPaintPixels", 400);
		DataSaver.Save ();
		// Alice's best is loaded before the sign-in answers, so it is reported and placed.
		P.players ["b"] = "Bob";
		P.players ["c"] = "Carol";
		P.scores ["LB_RUN_PIXELS"] = new () { { "b", 900 }, { "c", 150 }, { "local", 100 } };
		P.achievements ["local"] = new () { "complete3missions" };
		StatsManager s = build ();
		Assert.True (s.gameServicesAutenticateResult && s.gameServicesId == "local" && !OptionsMenu._instance.playGamesOff.activeSelf);
		// Sign-in raises the reported best from 100 to the saved 400, loads the achievements and
		// fills the ticker in descending score order.
		Assert.True (s.tickerManager.gcOK && s.trophymanager.complete3missions && P.scores ["LB_RUN_PIXELS"] ["local"] == 400);
		Assert.Equal ("900 400 150", string.Join (" ", s.tickerManager.gamecenterPlayers.Select (p => p.score)));
	}

	// Board 1 fills the ticker ("me" when missing) and reports the best; boards 3/4 report bests; a failed load still resorts.
	[Fact]
	public void Board ()
	{
		StatsManager s = Play.start (null, true).stats;
		TickerManager t = s.tickerManager;
		// Binds the private loadGPGSLeaderboard so the test can hand board replies straight to it;
		// CreateDelegate throws if the name does not match.
		Action<LeaderboardScoreData> cb = (Action<LeaderboardScoreData>)Delegate.CreateDelegate (typeof(Action<LeaderboardScoreData>), s, "loadGPGSLeaderboard");
		P.signedIn = true;
		P.players ["p"] = "Bob";
		P.scores ["LB_RUN_PIXELS"] = new Dictionary<string, long> { { "p", 40 }, { "local", 10 } };
		s.highPixelScore = 25;
		s.bestCoinInOneFall = 7;
		s.bestDistanceInOneFall = 41;
		s.gpgsAutenticate (true);
		Assert.Equal ("BobPlayer", t.gamecenterPlayers [0].name + t.gamecenterPlayers [1].name);
		Assert.True (t.gamecenterPlayers [1].me && t.meGamecenterPos == 1 && t.gcOK);
		// The best of 25 replaces the posted 10, and the local player, named Player, follows the
		// leader at 40.
		Assert.Equal (25, P.scores ["LB_RUN_PIXELS"] ["local"]);
		t.gcOK = false;
		s.highPixelScore = 50;
		cb (new LeaderboardScoreData { Id = "LB_RUN_PIXELS" });
		// The new best of 50 moves the local player to position 0.
		Assert.True (t.gcOK && t.meGamecenterPos == 0 && t.gamecenterPlayers [0].score == 50);
		cb (d ("LB_RUN_PIXELS"));
		Assert.True (t.gamecenterPlayers [0].name == "me" && t.gamecenterPlayers [0].me);
		Assert.Equal (7, P.scores ["LB_RUN_COINS"] ["local"]);
		// 41 distance steps report as 10, consistent with four steps per metre with the remainder
		// dropped.
		Assert.Equal (10, P.scores ["LB_METERS"] ["local"]);
	}

	[Fact]
	public void SignOut ()
	{
		StatsManager s = Play.start (null, true).stats;
		OptionsMenu o = OptionsMenu._instance;
		s.dialog.gameObject.SetActive (false);
		o.allowClick = false;
		// Clicks are ignored while allowClick is false.
		s.playGameServicesLoginOut ();
		Assert.False (s.dialog.gameObject.activeSelf);
		o.allowClick = true;
		s.playGameServicesLoginOut ();
		Assert.Equal ("SIGN IN TO SEE YOUR FRIENDS' SCORES", s.dialog.text.text);
		s.dialog.ok ();
		UnityEngine.EngineLoop.Step ();
		Assert.Equal ("COULD NOT SIGN IN", s.dialog.text.text);
		P.accountAvailable = true;
		s.playGameServicesLoginOut ();
		s.dialog.ok ();
		UnityEngine.EngineLoop.Step ();
		// Without an account the sign-in answer is a failure message; with one it signs in and
		// shows the Play Games toggle on.
		Assert.True (s.gameServicesAutenticateResult && o.playGamesOn.activeSelf);
		s.playGameServicesLoginOut ();
		Assert.Equal ("SIGN OUT OF GOOGLE+?", s.dialog.text.text);
		// Answering the sign-out question with cancel is what signs out here.
		s.dialog.cancel ();
		Assert.False (P.signedIn || s.gameServicesAutenticateResult || o.playGamesOn.activeSelf);
	}

	[Fact]
	public void Death ()
	{
		StatsManager s = Play.start (null, true).stats;
		TickerManager t = s.tickerManager;
		s.init ();
		s.updateDeathStats ();
		Assert.True (t.gcOK);
		// Signed out, a death reports nothing but marks the ticker ready.
		Assert.Empty (P.scores);
		P.accountAvailable = true;
		s.playGameServicesLogIn (0, "");
		UnityEngine.EngineLoop.Step ();
		MenuManager.TermsOK = false;
		s.updateDeathStats ();
		// Signed in, but before the terms are accepted, nothing is reported either.
		Assert.Empty (P.scores);
		MenuManager.TermsOK = true;
		t.gamecenterPlayers.Clear ();
		s.allColoretPixels = 100;
		s.coloredPixels = 20;
		s.allGainedCoins = 50;
		s.boughtCoins = 10;
		s.coinsInRun = 5;
		s.fallSteps = 404;
		s.finishedMissions = 3;
		s.updateDeathStats ();
		// Seven values in leaderboardIds order; 404 steps give 101 at four steps per metre, and
		// the cleared ticker gets back only the local entry.
		Assert.Equal ("100 20 40 5 101 3 3", string.Join (" ", s.leaderboardIds.Select (i => P.scores [i] ["local"])));
		Assert.Single (t.gamecenterPlayers);
	}
}
