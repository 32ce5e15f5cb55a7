/*
 * Exercises StatsManager.updateDeathStats, the end-of-fall bookkeeping, by setting run and
 * lifetime counters on a fresh scene and checking records, saved progress, rewards, offers and
 * end-screen text afterwards. go builds the scene and calls init before any death, and die returns
 * whether the fall set a new best, overall or weekly. Several tests advance EngineLoop so timed
 * animations and dialogs can finish, and some restart from Application.persistentDataPath to prove
 * that values were saved. Static values such as ColorManager.aktual, ReviveMission.nextDifficult
 * and the Filler state persist between tests, so each test sets the ones it relies on.
 */
using System;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

public class DeathTests
{
	/// <summary>
	/// Both fields are assigned by go; xUnit creates a new DeathTests instance for every test, so
	/// they never carry over.
	/// </summary>
	Scene s;
	StatsManager m;

	void go (bool t = false)
	{
		s = Play.start (null, t);
		m = s.stats;
		m.init ();
	}

	bool die ()
	{
		return m.updateDeathStats ();
	}

	[Fact]
	public void Record ()
	{
		go ();
		m.coloredPixels = 50;
		m.coinsInRun = 3;
		Assert.True (die ());
		// The first 50-pixel fall becomes the best in three places at once: the stored best, the
		// high-score menu value and the player's weekly leaderboard row.
		Assert.Equal (new[] { 50, 50, 50 }, new[] { m.highPixelScore, m.highScoreInHighScoreMenu.val, s.leaderboards.data [0].allWeekScore });
		Assert.Equal ("BEST: 50", m.highScoreInMainMenu.GetComponent<tk2dTextMesh> ().text);
		m.coinsInRun = 4;
		// A repeat fall that does not beat 50 returns false, yet it still counts as a death and
		// appends its coins.
		Assert.False (die ());
		Assert.Equal (2, m.deathCounter);
		// Coins of the last ten falls form a ten-slot history with the newest at the end, so these
		// two falls land in slots 8 and 9.
		Assert.Equal (new[] { 3, 4 }, m.coinGainedInLast10Falls [8..]);
	}

	[Fact]
	public void WeeklyBest ()
	{
		go (true);
		// The week's start is taken once from the original leaderboard time, so it stays fixed
		// while the loop also tries DateTime.MinValue as that time.
		DateTime start = s.leaderboards.when.AddDays (-7);
		m.anyConnectedToFB = true;
		m.highPixelScore = 100;
		m.coloredPixels = 10;
		foreach (DateTime w in new[] { s.leaderboards.when, DateTime.MinValue }) {
			s.leaderboards.when = w;
			// A weekly best of 77 made one minute after the week began survives a 10-pixel fall;
			// the same best dated one minute earlier is stale and the 10 replaces it, while the
			// all-time best of 100 is untouched.
			m.highWeekPixel = 77;
			m.highWeekPixelTime = start.AddMinutes (1);
			Assert.False (die ());
			Assert.Equal (77, m.highWeekPixel);
			m.highWeekPixelTime = start.AddMinutes (-1);
			Assert.True (die ());
			Assert.Equal ("BEST THIS WEEK: 10", m.highScoreInMainMenu.texts [1]);
		}
	}

	[Fact]
	public void WallProgress ()
	{
		go ();
		m.hats.bought [2] = true;
		m.hats.equiped = 2;
		ColorManager.aktual = 1;
		m.allColoretPixels = 1600;
		// With hat 2 and colour set 1, 1600 lifetime pixels complete two wall levels, and each
		// level records that hat and set.
		die ();
		Assert.Equal (2, s.pixelWall.completedLevels);
		m.hats.equiped = 0;
		m.allColoretPixels = 3000;
		die ();
		s.wallpaperMenu.preparDraw ();
		WallpaperButton b = s.wallpaperMenu.button;
		Assert.Equal (m.hats.hats [2], b.hat.spriteId);
		Assert.Equal (ColorManager.sets [1].oddColor, b.bg.color);
		EngineLoop.Step ();
		// After one step a restart from the saved path shows that the per-level records were
		// written: a third level completed with hat 0, and -1 marking levels not yet reached.
		Play.start (Application.persistentDataPath);
		Assert.Equal (new[] { 2, 2, 0, -1 }, PixelWallMenu.hatsIdWhenWallCompleted [..4]);
		Assert.Equal (new[] { 1, 1, 1, -1 }, PixelWallMenu.colorIdWhenWallCompleted [..4]);
	}

	[Fact]
	public void WallBar ()
	{
		go ();
		m.highPixelScore = 1000;
		m.coloredPixels = 300;
		m.allColoretPixels = 1600;
		die ();
		// 1600 lifetime pixels leave the bar at 0.8 of level 1 and flag the unlock of wall 2;
		// three seconds later the bar has rolled into level 2 at one fifteenth.
		Assert.Equal (0.8f, Filler.fill, 3);
		Assert.True (Filler.level == 1 && m.initPixelWallunlock);
		Assert.Equal ("PIXEL WALL 2", m.pixelWallButtonLabel.text);
		EngineLoop.Run (3f);
		Assert.Equal (2, Filler.level);
		Assert.Equal (1f / 15, Filler.fill, 3);
		m.allColoretPixels = 2100;
		die ();
		// 2100 pixels stay inside level 2, so no unlock is flagged.
		Assert.False (m.initPixelWallunlock);
		m.coloredPixels = 2000;
		m.allColoretPixels = 56000;
		die ();
		// A jump to 56000 pixels flags an unlock and makes the bar boost; at 60000 the bar is full
		// and the label reads wall 11.
		Assert.True (m.initPixelWallunlock && Filler.boosting);
		EngineLoop.Run (3f);
		m.allColoretPixels = 60000;
		die ();
		Assert.False (m.initPixelWallunlock || Filler.fill < 1);
		Assert.Equal ("PIXEL WALL 11", m.pixelWallButtonLabel.text);
	}

	[Fact]
	public void Coins ()
	{
		go ();
		m.showTutorial = true;
		m.gainCoinMultiplier = 2;
		m.coinsInRun = 30;
		m.fallSteps = 2300;
		die ();
		// Thirty run coins with a multiplier of 2 and 2300 fall steps end with 34 coins banked,
		// while the distance line shows "+ 2".
		Assert.Equal (34, m.coins);
		Assert.Equal ("+ 2", m.distanceCoinText.text);
		GameObject ico = m.distanceCoinText.transform.FindChild ("doubleIco").gameObject;
		// The double icon is hidden here so the test can see the end screen turn it on after three
		// seconds and off three seconds later.
		ico.SetActive (false);
		EngineLoop.Run (3f);
		Assert.True (ico.activeSelf);
		EngineLoop.Run (3f);
		Assert.False (ico.activeSelf);
	}

	[Fact]
	public void Tokens ()
	{
		go ();
		ReviveMission.nextDifficult = 1;
		m.missionManager.mission [1] = new Mission (2, -1, 5, 5);
		m.fallStepsAll = 9500;
		die ();
		// 9500 lifetime steps earn a megatoken recorded at the 8000 mark; the end-screen count
		// shows 5 at once and 7 after three seconds on the end-game menu, when the megatoken
		// dialog also opens.
		Assert.True (m.showMegatoken && m.lastMegatokenGained == 8000);
		Assert.Equal ("5", m.tokensNumEndscreen.text);
		s.menuManager.activeMenu = MenuManager.menus.endGameMenu;
		EngineLoop.Run (3f);
		Assert.Equal ("7MEGATOKEN", m.tokensNumEndscreen.text + m.dialog.title.text);
		m.fallStepsAll = 20000;
		m.missionManager.mission [2] = new ReviveMission (1, 1);
		// A further death past 20000 steps, with a revive mission in slot 2, leaves the megatoken
		// total at 7.
		die ();
		Assert.Equal (7, m.megaTokens);
	}

	[Fact]
	public void Missions ()
	{
		go ();
		m.finishedMissions = 2;
		foreach (Mission x in m.missionManager.mission) {
			// Every mission is forced complete, so a single death finishes all three.
			x.progress = x.target;
		}
		m.gridObjectGenerator.gridObjects.ForEach (g => g.missionToUnlock = 0);
		// Only grid object 15 waits on mission 4, so it is the shape unlocked when the finished
		// count goes from 2 to 5.
		m.gridObjectGenerator.gridObjects [15].missionToUnlock = 4;
		die ();
		// Completing three at once grants the trophy and puts a fresh, incomplete mission in slot
		// 0; the rewards are one hat, one colour named BLUE in the promo box, and shape 15.
		Assert.True (m.finishedMissions == 5 && m.trophymanager.complete3missions);
		Assert.False (m.missionManager.mission [0].isComplete ());
		Assert.Equal (new[] { 0, 1, 15, 1 }, new[] { m.bonusUnlocked, m.hatsUnlocked, m.shapesUnlockedId, m.colorUnlocked });
		Assert.Equal ("BLUE", m.promoBox.text.text);
		Assert.True (m.missionAnimBG.gameObject.activeSelf);
		// The next death clears the hat reward to -1 and hides the mission animation background.
		die ();
		Assert.Equal (-1, m.hatsUnlocked);
		Assert.False (m.missionAnimBG.gameObject.activeSelf);
	}

	[Fact]
	public void Offers ()
	{
		go ();
		GridObjectGenerator g = m.gridObjectGenerator;
		Array.Fill (m.hats.bought, true);
		m.hats.bought [3] = false;
		m.deathCounter = 6;
		m.lastDeathHatShow = 6;
		die ();
		// Hat 3, the only one not owned, is the one offered.
		Assert.Equal (3, m.showHatDialog);
		Array.Fill (g.allowedBonuses, 10);
		g.allowedBonuses [2] = 4;
		m.deathCounter = 13;
		m.lastDeathBonusShow = 9;
		die ();
		// Bonus 2, the only one allowed fewer than 10, is offered at death 13, with the last bonus
		// offer at death 9.
		Assert.Equal (2, m.showBonusDialog);
		m.deathCounter = 20;
		die ();
		// At death 20 bonusHatDialogShowDeath becomes 1, and the shape offer below raises it to 2.
		Assert.Equal (1, m.bonusHatDialogShowDeath);
		g.sortedObjects [2].ForEach (o => o.bought = false);
		m.allColoretPixels = 60000;
		m.missionGeneratedFromBougtBigShape = 15;
		m.deathCounter = 7;
		die ();
		// With every shape in group 2 unbought, 60000 lifetime pixels and the big-shape marker at
		// 15, shape 97 is offered.
		Assert.Equal (97, m.showShapeDialog);
		Assert.Equal (2, m.bonusHatDialogShowDeath);
		g.sortedObjects [2].GetRange (0, 3).ForEach (o => o.bought = true);
		m.missionGeneratedFromBougtBigShape = 15;
		die ();
		// Once the first three shapes of group 2 are bought, no shape is offered, shown by -1.
		Assert.Equal (-1, m.showShapeDialog);
	}

	[Fact]
	public void FacebookReminder ()
	{
		go (true);
		die ();
		// A fall while signed out queues the sign-in reminder, which opens once the end-game menu
		// is active.
		Assert.True (m.showFBdialog);
		s.menuManager.activeMenu = MenuManager.menus.endGameMenu;
		EngineLoop.Step ();
		Assert.Equal ("SIGN IN WITH FACEBOOK", m.dialog.text.text);
		Play.tap (m.dialog.cancelButton);
		EngineLoop.Step ();
		// Cancelling closes the dialog and sets startMissionUpdate to 0.5.
		Assert.False (m.dialog.gameObject.activeSelf || m.startMissionUpdate != 0.5f);
		m.showFBdialog = false;
		die ();
		Assert.False (m.showFBdialog);
		// With the flag cleared, a plain death does not raise it again; 29 finished missions plus
		// a mission at progress 99 do.
		m.finishedMissions = 29;
		m.missionManager.mission [1].progress = 99;
		die ();
		Assert.True (m.showFBdialog);
		EngineLoop.Step ();
		Assert.True (m.dialog.gameObject.activeSelf);
	}

	[Fact]
	public void EndScreen ()
	{
		go ();
		AudioSource a = m.GetComponent<AudioSource> ();
		m.coloredPixels = 42;
		m.fallSteps = 40;
		m.coins = 60;
		m.finishedMissions = 3;
		m.musicSet = 0;
		die ();
		// With music off, the menu music stays silent at the end screen.
		Assert.False (a.isPlaying);
		// 40 fall steps show as "10 M", four steps per metre; the shop counter reads 2 for 60
		// coins and three finished missions.
		Assert.Equal ("42 10 M 2", m.paintedPixelsTextInEndscreen.text + " " + m.distanceText.text + " " + m.shopCounter.text);
		m.musicSet = 1;
		die ();
		Assert.True (a.isPlaying && a.clip == m.audioPlay.menuMusic);
		EngineLoop.Step ();
		// After one step the death count is saved, so a restart from the data path reads 2.
		Assert.Equal (2, Play.start (Application.persistentDataPath).stats.deathCounter);
	}

	[Fact]
	public void Dialogs ()
	{
		go ();
		GameObject o = s.menuManager.optionsMenu;
		o.SetActive (false);
		// goToOptions(0, "") only closes the dialog and resets startMissionUpdate to 0.5; the
		// value 1 opens the options menu with the Facebook-off toggle shown.
		m.goToOptions (0, "");
		Assert.False (o.activeSelf || m.startMissionUpdate != 0.5f);
		m.goToOptions (1, "");
		Assert.True (o.activeSelf && o.GetComponent<OptionsMenu> ().facebookOff.activeSelf);
		m.showNotImplementedDialog ();
		Assert.Equal ("NOT ALLOWED IN\nTHE TEST BUILD", m.dialog.text.text);
		// Without showMegatoken the megatoken dialog does not open; ok then dismisses whatever was
		// shown.
		m.showMegatokenDialog ();
		Assert.NotEqual ("MEGATOKEN", m.dialog.title.text);
		m.dialog.ok ();
		m.showMegatoken = true;
		m.showMegatokenDialog ();
		Assert.True (m.dialog.title.text == "MEGATOKEN" && m.dialog.menu == MenuManager.menus.megaToken);
		// Tapping OK clears showMegatoken and sets startMissionUpdate to 0.25.
		Play.tap (m.dialog.okButton);
		Assert.False (m.showMegatoken || m.startMissionUpdate != 0.25f);
		m.openURL ("u");
		Assert.Equal ("u", Application.lastOpenedURL);
	}
}
