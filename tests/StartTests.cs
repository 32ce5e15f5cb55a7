/*
 * Checks the state of a fresh start and of a profile saved with savePrefs and then loaded by a new
 * scene from the same persistentDataPath folder. Values are set on StatsManager, saved, and read
 * back after Play.start(folder).
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartOnEmptyFolder ()
	{
		Scene s = Play.start ();
		Assert.Equal (0, s.stats.coins);
		Assert.Equal (5, s.stats.megaTokens);
		Assert.True (s.stats.firstRun);
		Assert.False (s.menuManager.menuHolder.gameObject.activeSelf);
		Assert.Equal ("BEST: 0", s.stats.highScoreInMainMenu.texts [0]);
		Assert.Equal ("BEST THIS WEEK: 0", s.stats.highScoreInMainMenu.texts [1]);
		DateTime when = s.leaderboards.when;
		// The weekly reset falls on the next Wednesday at 08:00, within seven days of now.
		Assert.Equal (DayOfWeek.Wednesday, when.DayOfWeek);
		Assert.Equal (8, when.Hour);
		Assert.InRange ((when - DateTime.UtcNow).TotalDays, 0, 7);
		Assert.True (s.burstly.floodSec == 30 && !s.burstly.showAddsAllowdFromServer);
	}

	[Fact]
	public void ProfileKeptAcrossScenes ()
	{
		Scene s = Play.start ();
		string folder = Application.persistentDataPath;
		s.stats.coins = 123;
		s.stats.highPixelScore = 456;
		s.stats.musicSet = 0;
		s.stats.highWeekPixel = 77;
		s.stats.highWeekPixelTime = DateTime.UtcNow;
		s.stats.deathsFromBoughtShape = 2;
		s.stats.deathsFromLastBoughtHat = 5;
		PixelWallMenu.hatsIdWhenWallCompleted [2] = 4;
		s.stats.savePrefs (true);
		// The static is cleared after saving, so the value 4 read later can only have come from
		// the save.
		PixelWallMenu.hatsIdWhenWallCompleted [2] = -1;
		s = Play.start (folder);
		Assert.Equal (123, s.stats.coins);
		Assert.Equal ("BEST: 456", s.stats.highScoreInMainMenu.texts [0]);
		Assert.Equal (0, s.stats.musicSet);
		Assert.Equal (77, s.stats.highWeekPixel);
		Assert.True (s.stats.deathsFromBoughtShape == 2 && s.stats.deathsFromLastBoughtHat == 5);
		Assert.Equal (4, PixelWallMenu.hatsIdWhenWallCompleted [2]);
	}

	[Fact]
	public void OldWeeklyBestIsDropped ()
	{
		Scene s = Play.start ();
		string folder = Application.persistentDataPath;
		s.stats.highWeekPixel = 77;
		// A weekly best eight days old is dropped on load, and the leaderboard position falls back
		// to -1.
		s.stats.highWeekPixelTime = DateTime.UtcNow.AddDays (-8);
		s.stats.savePrefs (true);
		s = Play.start (folder);
		Assert.Equal (0, s.stats.highWeekPixel);
		Assert.Equal (-1, s.stats.lastPosInLeaderboard);
	}

	[Fact]
	public void CorruptSaveShowsDialog ()
	{
		string folder = Play.newFolder ();
		// A save file that is not valid JSON leaves the game running with the corruption dialog
		// shown.
		File.WriteAllText (Path.Combine (folder, "save.json"), "{not json");
		Scene s = Play.start (folder);
		Assert.True (s.stats.dialog.gameObject.activeSelf);
		Assert.Equal ("THE SAVE FILE IS CORRUPTED", s.stats.dialog.text.text);
	}
}
