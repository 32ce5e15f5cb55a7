/*
 * Runs StatsManager's online requests against the GameServer test server: the version check, score
 * sending, kept and resent scores, and the global pixel-wall data. A test points serverAddress at
 * another server or at a stopped one, steps EngineLoop so the requests complete, then reads
 * onlineCheckResult, Play.server.scores and saved keys. The result values 1, 2 and 3 appear as an
 * accepted version, an old version and an unreachable server.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServerTests
{
	/// <summary>
	/// A server that is started and then stopped gives an address on which no request succeeds.
	/// </summary>
	static GameServer dead ()
	{
		GameServer g = new GameServer ();
		g.Start ();
		g.Stop ();
		return g;
	}

	[Fact]
	public void VersionOk ()
	{
		Assert.Equal (1, Play.start (null, true).stats.onlineCheckResult);
	}

	[Fact]
	public void VersionOldAsksUpdate ()
	{
		Scene s = Play.start (null, true);
		GameServer v2 = new GameServer (2);
		v2.Start ();
		s.stats.serverAddress = v2.address;
		s.menuManager.activeMenu = MenuManager.menus.GAME;
		s.stats.showTutorial = true;
		// The server reports version 2, so the check yields 2 and opens the update dialog with the
		// game paused.
		s.stats.askVersionIsOK ();
		EngineLoop.Step ();
		v2.Stop ();
		Dialog d = s.stats.dialog;
		Assert.Equal (2, s.stats.onlineCheckResult);
		Assert.True (Time.timeScale == 0 && s.menuManager.pause.gameObject.activeSelf);
		Assert.Equal (Language.Get ("WRONG_VERSION"), d.text.text);
		Assert.Equal (Language.Get ("UPDATE_APP"), d.okText.text);
		Assert.Equal (Language.Get ("CONTINUE"), d.cancelText.text);
		d.ok ();
		Assert.True (s.menuManager.askversionAlways);
		Assert.StartsWith ("market://", Application.lastOpenedURL);
	}

	// No server: the check gives 3, and the wall's request still goes out and fails.
	[Fact]
	public void NoServer ()
	{
		GameServer keep = Play.server;
		Play.server = dead ();
		Scene s;
		// Play.server is shared by all tests, so it is restored even when start fails.
		try {
			s = Play.start (null, true);
			EngineLoop.Run (1);
		} finally {
			Play.server = keep;
		}
		Assert.Equal (3, s.stats.onlineCheckResult);
		Assert.Contains (Debug.errors, e => e.StartsWith ("VERSION ERROR"));
		Assert.Equal (2, Debug.errors.Count (e => e.StartsWith ("PIXEL WALL DATA")));
	}

	[Fact]
	public void RequestsWait ()
	{
		Scene s = Play.start ();
		StatsManager m = s.stats;
		// Of the three scores, only 1102, sent after the terms were accepted, ever reaches the
		// server; 1101 is sent before acceptance and 1103 while the result is 2.
		m.sendMyScore (1101);
		EngineLoop.Run (1);
		Assert.Equal (0, m.onlineCheckResult);
		MenuManager.TermsOK = true;
		m.sendMyScore (1102);
		EngineLoop.Run (2);
		Assert.DoesNotContain (1102, Play.server.scores);
		m.onlineCheckResult = 3;
		EngineLoop.Run (1);
		m.onlineCheckResult = 2;
		m.sendMyScore (1103);
		EngineLoop.Run (1);
		Assert.Equal (new[] { 1102 }, Play.server.scores.Where (x => x > 1100 && x < 1104));
	}

	[Fact]
	public void ScoreSentKeptResent ()
	{
		Scene s = Play.start (null, true);
		string folder = Application.persistentDataPath;
		s.stats.init ();
		s.stats.coloredPixels = 1201;
		s.stats.updateDeathStats ();
		EngineLoop.Run (1);
		Assert.Contains (1201, Play.server.scores);
		// Once the server is unreachable, the unsent score is kept under notSendScore and resent
		// on the next start, just once.
		s.stats.serverAddress = dead ().address;
		s.stats.coloredPixels = 1202;
		s.stats.updateDeathStats ();
		EngineLoop.Run (1);
		Assert.Equal (1202, DataSaver.GetInt ("notSendScore", 0));
		Play.start (folder, true);
		EngineLoop.Run (1);
		Assert.Contains (1202, Play.server.scores);
		Play.start (folder, true);
		EngineLoop.Run (1);
		Assert.Single (Play.server.scores, 1202);
	}

	[Fact]
	public void OldUnsentScoreDropped ()
	{
		Play.start (null, true);
		DataSaver.SetInt ("notSendScore", 1301);
		// The timestamp is eight days old and written in an Italian date format, and the score is
		// dropped and cleared instead of sent.
		DataSaver.SetString ("notSendScoreTime", DateTime.UtcNow.AddDays (-8).ToString (new CultureInfo ("it-IT")));
		Play.start (Application.persistentDataPath, true);
		EngineLoop.Run (1);
		Assert.DoesNotContain (1301, Play.server.scores);
		Assert.Equal (0, DataSaver.GetInt ("notSendScore", 0));
	}

	/// <summary>
	/// Builds a scene whose server holds the given scores and reports whether wallpaper tile 11 is
	/// visible after drawing.
	/// </summary>
	static (PixelWallMenu, bool) wall (params int[] scores)
	{
		Play.start ();
		Play.server.scores.Clear ();
		Play.server.scores.AddRange (scores);
		Scene s = Play.start (null, true);
		EngineLoop.Run (1);
		s.wallpaperMenu.preparDraw ();
		Transform h = s.wallpaperMenu.holder.transform;
		return (s.pixelWall, Enumerable.Range (0, h.childCount).Any (i => h.GetChild (i).GetComponent<WallpaperButton> ().id == 11 && h.GetChild (i).gameObject.activeSelf));
	}

	[Fact]
	public void GlobalWall ()
	{
		// The scores add up to 1000000 here and 199999 below, and the progress matches each sum
		// divided by 1000000.
		var (w, tile) = wall (600000, 400000);
		Assert.Equal (1f, w.globalDataProgres);
		Assert.Equal (4, w.getLevel ());
		Assert.True (tile);
		(w, tile) = wall (49999, 150000);
		Assert.Equal (0.199999f, w.globalDataProgres);
		Assert.Equal (2, w.getLevel ());
		Assert.False (tile);
	}
}
