/*
 * Checks how StatsManager scores a fall in progress: steps and distance, coins, painted pixels
 * with hat effects, record banners, crashes and megapixels, the per-run reset, and mission
 * progress. run builds a scene, initialises and clears the stats, then sets showTutorial, which in
 * these tests decides whether picked-up coins are banked at once. T reads a component's text mesh.
 * Animated counters and banners change only after EngineLoop.Step or Run, so tests check both the
 * immediate and the settled values.
 */
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

public class FallTests
{
	static StatsManager run (bool tut = true)
	{
		StatsManager st = Play.start ().stats;
		st.init ();
		st.clear ();
		st.showTutorial = tut;
		return st;
	}

	static string T (Component c)
	{
		return c.GetComponent<tk2dTextMesh> ().text;
	}

	[Fact]
	public void Distance ()
	{
		StatsManager st = run ();
		GameManager gm = st.menuManager.gameManager;
		ReviveMission.nextDifficult = 1;
		Assert.False (st.addSteps (48, false));
		// 48 steps read "12 M", four steps per metre.
		Assert.Equal ("12 M", st.distanceText.text);
		gm.collectibleCollected.start ();
		// Reaching 400 steps in total still returns false and queues the megatoken banner, which
		// appears only after a second; the 401st step returns true and queues nothing.
		Assert.False (st.addSteps (352, false));
		Assert.Equal ("", gm.collectibleText.text);
		EngineLoop.Run (1);
		Assert.Equal ("MEGATOKEN", gm.collectibleText.text);
		gm.collectibleText.text = "";
		Assert.True (st.addSteps (1, false));
		EngineLoop.Run (1);
		Assert.Equal ("", gm.collectibleText.text);
	}

	[Fact]
	public void Acceleration ()
	{
		StatsManager st = run ();
		// 500 steps with the flag set return false, and so do 400 plain steps after them; the next
		// 500 return true, a zero-step call returns true once more and then false, and after clear
		// 401 plain steps return true.
		Assert.False (st.addSteps (500, true));
		Assert.False (st.addSteps (400, false));
		Assert.True (st.addSteps (500, false));
		Assert.True (st.addSteps (0, false));
		Assert.False (st.addSteps (0, false));
		st.clear ();
		Assert.True (st.addSteps (401, false));
	}

	[Fact]
	public void Coins ()
	{
		StatsManager st = run (false);
		// With showTutorial off, a coin animates the counter, plays a sound and colours the text
		// but is not banked: coins stays 0 while the counter shows 3.
		st.addCoin (3);
		Assert.Equal (ColorManager.okColor, st.coinsText.GetComponent<tk2dTextMesh> ().color);
		Assert.True (st.audioPlay.GetComponent<AudioSource> ().isPlaying);
		EngineLoop.Step ();
		Assert.True (st.coinsText.transform.localScale.x > 1);
		EngineLoop.Run (1);
		Assert.Equal ("3", T (st.coinsText));
		Assert.Equal (0, st.coins);
		st.showTutorial = true;
		st.addCoin (2);
		// With it on, two coins bank at once: balance and all-run total 2, while the run count
		// reaches 5 including the earlier three.
		Assert.Equal (new[] { 2, 2, 5 }, new[] { st.coins, st.coinsInAllRuns, st.coinsInRun });
		st.finishedMissions = 1;
		st.addCoin (60, false);
		// Passing false updates the menu totals and shop counter immediately, while allCoins shows
		// 62 only after a second.
		Assert.Equal ("62", st.allCoinsInMenus [2].text);
		Assert.Equal ("1", st.shopCounter.text);
		EngineLoop.Run (1);
		Assert.Equal ("62", T (st.allCoins));
	}

	[Fact]
	public void Painting ()
	{
		StatsManager st = run ();
		// colorObject returns the pixels scored, shows the name with the gain and adds to
		// coloredPixels; the painted counter catches up after a second.
		Assert.Equal (10, st.colorObject (1, 10, "RED", 5, false));
		Assert.Equal ("RED + 10", T (st.infoTxt));
		Assert.Equal (10, st.coloredPixels);
		EngineLoop.Run (1);
		Assert.Equal ("10", T (st.colPixelUpdater));
	}

	// hat, pix, type, crash, result
	[Fact]
	public void Hats ()
	{
		StatsManager st = run ();
		GameManager gm = st.menuManager.gameManager;
		ColorManager.aktual = 1;
		// Rows run in order, so hat effects carry over: hat 15 on a type -1 object scores -10, hat
		// 7 on consecutive type 2 objects scores 10, 13 and 16 before a type 3 object brings it
		// back to 10, and hat 13 turns 80 pixels into 100.
		foreach (int[] c in new int[][] {
			new[] { 0, 10, 5, 0, 10 }, new[] { 15, 10, -1, 0, -10 }, new[] { 1, 10, 5, 1, 15 }, new[] { 6, 9, 5, 0, 5 },
			new[] { 3, 10, 15, 0, 15 }, new[] { 4, 10, 5, 1, 15 }, new[] { 5, 10, 5, 1, 8 }, new[] { 7, 10, 2, 0, 10 },
			new[] { 7, 10, 2, 0, 13 }, new[] { 7, 10, 2, 0, 16 }, new[] { 7, 10, 3, 0, 10 }, new[] { 13, 80, 0, 0, 100 },
			new[] { 12, 3, 5, 0, 3 }, new[] { 2, 3, 0, 0, 3 }
		}) {
			st.hats.equiped = c [0];
			Assert.Equal (c [4], st.colorObject (1, c [1], "", c [2], c [3] == 1));
		}
		// Side effects of the rows: player size 2, three run coins and a speed-up time of 0.75.
		Assert.Equal (2, gm.player.size);
		Assert.Equal (3, st.coinsInRun);
		Assert.Equal (0.75f, gm.speedUpTime);
		gm.auraTime = 1;
		st.gridObjectGenerator.allowedBonuses [5] = 9;
		// With an aura active and bonus 5 allowed 9, hat 2 from the last row scores 13 on 10
		// pixels.
		Assert.Equal (13, st.colorObject (1, 10, "", 5, false));
	}

	[Fact]
	public void RecordBanner ()
	{
		StatsManager st = run ();
		GameManager gm = st.menuManager.gameManager;
		st.firstRun = false;
		st.anyConnectedToFB = true;
		st.highWeekPixel = 20;
		st.highPixelScore = 40;
		st.colorObject (1, 15, "", 5, false);
		st.colorObject (1, 10, "", 5, false);
		// 25 run pixels pass the weekly best of 20 and slide in the weekly banner.
		Assert.Equal ("BEST THIS WEEK!", gm.collectibleText.text);
		Assert.True (gm.collectibleCollected.moveIn);
		st.colorObject (1, 20, "", 5, false);
		// Passing the overall 40 while that banner shows keeps it for now; "NEW BEST!" follows a
		// second later, and later gains show neither again.
		Assert.Equal ("BEST THIS WEEK!", gm.collectibleText.text);
		EngineLoop.Run (1);
		Assert.Equal ("NEW BEST!", gm.collectibleText.text);
		gm.collectibleText.text = "";
		EngineLoop.Run (1);
		st.colorObject (1, 20, "", 5, false);
		Assert.Equal ("", gm.collectibleText.text);
	}

	[Fact]
	public void CrashAndMegapixel ()
	{
		StatsManager st = run ();
		st.menuManager.gameManager.player.isDestroyer = true;
		st.crashColoredObject (10, 3);
		st.playTime = 6;
		st.megaPixelStart ();
		// The megapixel trophy is granted at a play time of 0 but not at 6.
		Assert.False (st.trophymanager.fatsMegapixel);
		st.playTime = 0;
		st.megaPixelStart ();
		Assert.True (st.trophymanager.fatsMegapixel);
		st.showTutorial = false;
		st.crashColoredObject (10, 3);
		st.megaPixelStart ();
		// After two 10-pixel crashes on object 3, the pixel counters hold 10 and the object's
		// crash count 1, while the crashed-object and both megapixel counts hold 2.
		Assert.Equal (new[] { 2, 10, 10, 10, 1, 2, 2 }, new[] { st.painObjectByCrash, st.paintPixelsByCrash, st.allPaintPixelsByCrash, st.destroyerCrashed, st.gridObjectGenerator.gridObjects [3].crashed, st.megaPixelsInRun, st.megapixelAtAll });
	}

	[Fact]
	public void Clear ()
	{
		StatsManager st = run ();
		st.addSteps (48, false);
		st.addCoin (3);
		st.colorObject (1, 10, "A", 5, true);
		st.megaPixelStart ();
		st.clear ();
		// clear zeroes the run counters and texts but keeps the lifetime totals: 48 steps, 3
		// coins, 10 pixels, 10 crash pixels and one megapixel.
		Assert.Equal (new[] { 0, 0, 0, 0, 0, 0, 48, 3, 10, 10, 1 }, new[] { st.fallSteps, st.coinsInRun, st.coloredPixels, st.paintPixelsByCrash, st.megaPixelsInRun, st.painObjectByCrash, st.fallStepsAll, st.coins, st.allColoretPixels, st.allPaintPixelsByCrash, st.megapixelAtAll });
		Assert.Equal ("", T (st.infoTxt));
		Assert.Equal ("00", T (st.coinsText) + T (st.colPixelUpdater));
	}

	[Fact]
	public void Missions ()
	{
		StatsManager st = run (false);
		MissionManager mm = st.missionManager;
		Assert.True (mm.tutorialMissionHint.gameObject.activeSelf);
		Assert.Equal ("0/1", mm.tutorialProgress.text);
		// Fresh missions are of kinds 3, 4 and 3, and the tutorial hint reads 0/1.
		Assert.Equal (new[] { 3, 4, 3 }, mm.mission.Select (x => x.kind));
		Assert.Equal ((2, 2), (st.missionGeneratedFromBougtShape, st.missionGeneratedFromBougtBigShape));
		mm.sendAllmissions (1, 10);
		// The kind 1 and kind 4 reports leave slot 1 at 1/1 without ending the tutorial; kind 3
		// with 5 completes slot 0, hides the hint and sets showTutorial.
		mm.sendAllmissions (4, 0);
		Assert.Equal ("#1/1#", st.mDescription [1].text);
		Assert.False (st.showTutorial);
		mm.sendAllmissions (3, 5);
		Assert.True (st.showTutorial);
		Assert.False (mm.tutorialMissionHint.gameObject.activeSelf);
		Assert.Equal ("#1/1#", st.mDescription [0].text);
		ReviveMission.nextDifficult = 2;
		// Saved and reloaded missions compare equal field by field, slot 1 keeps its revive type,
		// and both counters read 2.
		st.savePrefs (true);
		StatsManager n = Play.start (Application.persistentDataPath).stats;
		n.init ();
		Assert.Equivalent (mm.mission, n.missionManager.mission, true);
		Assert.IsType<ReviveMission> (n.missionManager.mission [1]);
		Assert.Equal ((2, 2), (ReviveMission.nextDifficult, n.missionGeneratedFromBougtShape));
	}

	[Fact]
	public void Stats ()
	{
		StatsManager st = run ();
		st.playAllTime = 3725;
		// 3725 s splits into 1 h, 2 min and 5 s; the method returns 13 for a start value of 34.
		Assert.Equal (13, st.displayStats (34, st.distanceText));
		Assert.Equal ("PLAY TIME: 1 H 2 MIN 5 S", st.distanceText.text);
	}
}
