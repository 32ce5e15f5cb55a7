/*
 * Keeps a Unity game's player statistics. Start reads every saved counter, record and flag from
 * DataSaver, works out the current weekly leaderboard window, hooks Facebook events and lays out
 * menu labels. init wires the mission UI objects into a MissionManager. During a run, addSteps,
 * addCoin, colorObject, crashColoredObject and megaPixelStart update the per-run counters, the
 * lifetime counters and the on-screen counters, and clear zeroes the per-run values before the
 * next run. Most lifetime totals only change while showTutorial is true. colorObject,
 * megaPixelStart and clear use missionManager, so init must run before them.
 */
using UnityEngine;
using System;
using System.Globalization;
using P31.IAP;
using Prime31;
using AssemblyCSharp;

public partial class StatsManager : MonoBehaviour
{
	/// <summary>
	/// Unity entry point. It loads saved state in a fixed order and ends by starting in-app
	/// purchases. It registers Facebook handlers, and it only starts game services and fetches the
	/// Facebook profile when MenuManager.TermsOK is set.
	/// </summary>
	private void Start ()
	{
		askVersionIsOK ();
		LanguageCode language = Language.CurrentLanguage ();
		
		// Facebook needs a host MonoBehaviour, so one is assigned here before the events are
		// hooked and FacebookAndroid.init runs.
		Facebook.instance.EnsureSurrogateMonobehaviour (this);
		FacebookManager.sessionOpenedEvent += getMe;
		FacebookManager.sessionOpenedEvent += trophymanager.getFbAchievements;
		
		FacebookManager.preLoginSucceededEvent += preFBlogin;
		
		FacebookManager.dialogCompletedWithUrlEvent += facebookDialogComplete;
		FacebookManager.dialogFailedEvent += facebookDialogFailed;

		FacebookAndroid.init (true);

        if (MenuManager.TermsOK)
        {
            initGameServices();
            if (FacebookAndroid.isSessionValid())
            {
                getMe();
            }
        }
		
		// Widens the best-fall and best-coin labels for some languages. Any other language keeps
		// the scale set on the labels.
		if (language == LanguageCode.FR) {
			fallBestLabel.scale = coinBestLabel.scale = new Vector3 (1.2f, 1, 1);
		} else if (language == LanguageCode.IT || language == LanguageCode.ES) {
			fallBestLabel.scale = coinBestLabel.scale = new Vector3 (1.4f, 1, 1);
		} else if (language == LanguageCode.KO) {
			fallBestLabel.scale = coinBestLabel.scale = new Vector3 (1.2f, 1.2f, 1);
		} else if (language == LanguageCode.ZZ) {
			fallBestLabel.scale = coinBestLabel.scale = new Vector3 (2f, 1.5f, 1);
		}
		
		// The stored counter is reduced modulo 7, so this field always starts between 0 and 6.
		bonusHatDialogShowDeath = DataSaver.GetInt (bonusHatDialogShowKey, 0) % 7;
		lastDeathBonusShow = DataSaver.GetInt ("deathModToShowBonusHatDialogb", 0);
		lastDeathHatShow = DataSaver.GetInt ("deathModToShowBonusHatDialogh", 0);
		firstRun = DataSaver.GetInt (firstRunKey, 1) == 1;
		
		// Runs before the bonus loops and the version check below, which read
		// gridObjectGenerator's arrays.
		gridObjectGenerator.start ();
		
		// A save that did not load correctly shows a one-button dialog, and loading goes on with
		// defaults.
		if (!DataSaver.loadedOK) {
			dialog.initDialog (Language.Get ("SAVEFILE_CORRUPTED"), Language.Get ("OK"), string.Empty, null, 0, 	string.Empty, null, 0, string.Empty, -1);
		}
		
		colPixelUpdater.reset (coloredPixels);
        
		updateFall ();
		
		lastAccelSteps = 0;
		
		//weekly resetS
		
		
		if (!double.TryParse (DataSaver.GetString (lastWeekEndKey, "0"), out lastWeekEnd)) {
			lastWeekEnd = 0;
		}
		
		// Every stored date string below is parsed with it-IT culture rules. A string that fails
		// to parse falls back to the value assigned just after it.
		CultureInfo culture = new CultureInfo ("it-IT");

		coinDoublerCost = DataSaver.GetString (coinDoublerCostKey, string.Empty);
		coinDoublerCurrencyCode = DataSaver.GetString (coinDoublerCurrencyCodeKey, string.Empty);
		
		shapeCreatorCost = DataSaver.GetString (shapeCreatorCostKey, string.Empty);
		shapeCreatorCurrencyCode = DataSaver.GetString (shapeCreatorCurrencyCodeKey, string.Empty);
		
		menuManager.socialNotification = DataSaver.GetInt ("socialNotificationKey", 1) == 1;
		
		
		highPixelScore = DataSaver.GetInt (maxPaintPixels, 0);
		leaderbordsBG.GetComponent<FacebookLeaderboards> ().setOfflineLeaderBoard (highPixelScore);
		
		highWeekPixel = DataSaver.GetInt (highWeekPixelkey, 0);
		firstWeekPos = DataSaver.GetInt (firstWeekPosKey, 0);
		
		if (!DateTime.TryParse (DataSaver.GetString (highWeekPixelTimekey, string.Empty), culture, 	DateTimeStyles.None, out highWeekPixelTime)) {
			highWeekPixelTime = DateTime.MinValue;
		}
		
		if (!DateTime.TryParse (DataSaver.GetString (lastRateDialogTimeKey, string.Empty), culture, DateTimeStyles.None, out lastRateDialogTime)) {
			lastRateDialogTime = DateTime.MinValue;
		}
		
		if (!DateTime.TryParse (DataSaver.GetString (lastGlobalwallSeeKey, string.Empty), culture, DateTimeStyles.None, out lastGlobalwallSee)) {
			lastGlobalwallSee = DateTime.UtcNow.AddDays (-7);
		}
		
		// The loop-free arithmetic below finds the most recent Wednesday 08:00 UTC. For a Monday
		// at 10:00, subtracting DayOfWeek (1) and the time of day gives Sunday 00:00, and adding 3
		// days and 8 hours gives Wednesday 08:00. That is in the future, so a week is taken off to
		// reach the previous Wednesday.
		DateTime lastWeekStart = DateTime.UtcNow;
		
		lastWeekStart -= new TimeSpan ((int)lastWeekStart.DayOfWeek, lastWeekStart.Hour, lastWeekStart.Minute, lastWeekStart.Second);
		lastWeekStart += new TimeSpan (3, 8, 0, 0);
		
		if (lastWeekStart > DateTime.UtcNow) {
			lastWeekStart = lastWeekStart.AddDays (-7);
		}
		
		
		DateTime resetTime;
		TimeSpan sinceReset;

		// A saved reset time overrides the fixed weekly boundary. For a reset time 10 days in the
		// past, TotalDays/7 truncates to 1. The week start becomes resetTime+7, three days ago,
		// and the next reset becomes resetTime+14, four days ahead. A future reset time keeps
		// itself and puts the week start 7 days before it.
		if (DateTime.TryParse(DataSaver.GetString(resetTimeKey, string.Empty), culture, DateTimeStyles.None, out resetTime))
        {
        	
			if (resetTime > DateTime.MinValue)
			{
				if (resetTime < DateTime.UtcNow)
				{
					sinceReset = DateTime.UtcNow - resetTime;
					
					lastWeekStart = resetTime.AddDays((int)(sinceReset.TotalDays / 7) * 7);
					resetTime = lastWeekStart.AddDays(7);
				}
				else
				{
					lastWeekStart = resetTime.AddDays (-7);
				}
				
				leaderbordsBG.GetComponent<FacebookLeaderboards> ().when = resetTime;
				leaderbordsBG.GetComponent<FacebookLeaderboards> ().resetAfter = 0;
			} else
			{
				// A stored MinValue reset time is treated like a missing one, so the leaderboard
				// resets one week after the computed week start.
				leaderbordsBG.GetComponent<FacebookLeaderboards> ().when = lastWeekStart.AddDays(7);
				leaderbordsBG.GetComponent<FacebookLeaderboards> ().resetAfter = 0;
			}
        }
        else
		{
			leaderbordsBG.GetComponent<FacebookLeaderboards> ().when = lastWeekStart.AddDays(7);
            leaderbordsBG.GetComponent<FacebookLeaderboards> ().resetAfter = 0;
		}
        
        // A weekly best set before the current week began is dropped, and the leaderboard position
        // is reset to -1 as well. The main menu text below therefore shows 0 for this week.
        if (lastWeekStart > highWeekPixelTime) {
			highWeekPixel = 0;
			lastPosInLeaderboard = -1;
		} else {
			lastPosInLeaderboard = DataSaver.GetInt (lastPosInLeaderboardKey, -1);
		}
		
		if (!DateTime.TryParse (DataSaver.GetString (lastBFAddCoinsKey, string.Empty), culture, DateTimeStyles.None, out lastFBAddCoins)) {
			lastFBAddCoins = DateTime.MinValue;
		}
		
		// Receives the same culture and the week start computed above, so it must run after the
		// reset-time logic.
		loadNoSend (culture, lastWeekStart);
		
		//sync data
		coins = DataSaver.GetInt (coinsKey, 0);
		coinsInAllRuns = DataSaver.GetInt (coinsInAllRunsKey, 0);
		deathCounter = DataSaver.GetInt (deathCounterKey, 0);
		finishedMissions = DataSaver.GetInt (finishedMissionKey, 0);
		bestCoinInOneFall = DataSaver.GetInt (bestCoinKey, 0);
		bestDistanceInOneFall = DataSaver.GetInt (bestDistanceKey, 0);
		bestColoredObjectsInOneFall = DataSaver.GetInt (bestObjectKey, 0);
		bestmegapixelsInOneFall = DataSaver.GetInt (bestMegapixelKey, 0);
		allColoretPixels = DataSaver.GetInt (allPixelsKey, 0);
		whitePixelsGain = DataSaver.GetInt (whitePixelAllKey, 0);
		bestWhitePixelsInOneFall = DataSaver.GetInt (whitePixelFallKey, 0);
		missionsSkiped = DataSaver.GetInt (skipedMissionsKey, 0);
		bestPainObjectByCrash = DataSaver.GetInt (bestPainObjectByCrashKey, 0);
		
		sfxSet = DataSaver.GetInt (sfxKey, 1);
		musicSet = DataSaver.GetInt (musicKey, 1);
		
		controlSet = DataSaver.GetInt (controlSetKey, 0) == 1;
		fallStepsAll = DataSaver.GetInt (allStepsKey, 0);
		maxPlayTime = DataSaver.GetFloat (playMaxTimeKey, 0);
		playAllTime = DataSaver.GetFloat (playAllTimeKey, 0);
		boughtCoins = DataSaver.GetInt (coinsBoughtKey, 0); 
		megapixelAtAll = DataSaver.GetInt (megapixelAllKey, 0);
		sensitivityDialogShowed = DataSaver.GetInt (sensitivityDialogShowedKey, 0) == 1;
		megapixelDialogShowed = DataSaver.GetInt (megapixelDialoShowedKey, 0);
		megaTokens = DataSaver.GetInt (megaTokenKey, 5);
		lastMegatokenGained = DataSaver.GetInt (lastMegatokenGainedKey, 0);
		maxStepsWithoutColoredpixels = DataSaver.GetInt (stepsWithoutColoredPixelsKey, 0);
		maxStepsWithoutCollectCoinAll = DataSaver.GetInt (stepsWithoutCollectCoinKey, 0);
		
		
		showTutorial = DataSaver.GetInt (showTutorialKey, 0) == 1;
		sensitivitySet = DataSaver.GetInt (optionSensitivityKey, 1);
		
		// Keeps the sensitivity option within the three settings 0, 1 and 2, even if the stored
		// value is out of range.
		sensitivitySet = Mathf.Clamp (sensitivitySet, 0, 2);
		
		coloredObjectAll = DataSaver.GetInt (coloredObjectAllKey, 0);
		
		bestPaintPixelsByCrash = DataSaver.GetInt (bestPaintPixelsByCrashKey, 0);
		allPaintPixelsByCrash = DataSaver.GetInt (allPaintPixelsByCrashKey, 0);
		allGainedCoins = DataSaver.GetInt (coinsGainedKey, 0);
		
		gainCoinMultiplier = DataSaver.GetInt (coinMultiplierKey, 1);
		buyNoOffer = DataSaver.GetInt (noOfferBuyKye, 0) == 1;
		// Sized by the number of colour sets, with one saved key per index (key prefix + index).
		coloredPixelsByColorSchema = new int[ColorManager.sets.Length];
		for (int i = 0; i < coloredPixelsByColorSchema.Length; i++) {
			coloredPixelsByColorSchema [i] = DataSaver.GetInt (coloredPixelByColorSchemaKey + i, 0);
		}
		
		for (int i = 0; i < gridObjectGenerator.allowedBonuses.Length; i++) {
			
			// Bonuses whose first cost entry is 0 count as owned by default (1). A saved value
			// below that default is raised to it, so a free bonus can never load as unowned.
			int def = BonusItem.costs [i, 0] == 0 ? 1 : 0;
			
			gridObjectGenerator.allowedBonuses [i] = DataSaver.GetInt (boughtBonussesKey + i, def); 
			
			if (gridObjectGenerator.allowedBonuses [i] < def) {
				gridObjectGenerator.allowedBonuses [i] = def;
			}
			
			// The seen flag defaults to 1 for free bonuses. For paid ones it defaults to -1 when
			// maxStartSizeKey already exists in the save, and to 0 on a fresh save. The stored
			// value is then raised to at least that default.
			def = (BonusItem.costs [i, 0] == 0 ? 1 : (DataSaver.hasIntKey (maxStartSizeKey) ? -1 : 0));
			
			gridObjectGenerator.isSeeBonuses [i] = DataSaver.GetInt ("BoughtBonussee" + i, def); 
			
			if (gridObjectGenerator.isSeeBonuses [i] < def) {
				gridObjectGenerator.isSeeBonuses [i] = def;
			}
		}
		
		for (int i = 0; i < PixelWallMenu.hatsIdWhenWallCompleted.Length; i++) {
			PixelWallMenu.hatsIdWhenWallCompleted [i] = DataSaver.GetInt ("HatsEquipedWhenPixelwallCompleted" + i, -1);
			PixelWallMenu.colorIdWhenWallCompleted [i] = DataSaver.GetInt ("ColorSetWhenPixelwallCompleted" + i, -1);
		}
		
		deathsFromBoughtShape = DataSaver.GetInt (deathsFromBoughtShapeKey, 0);
		missionGeneratedFromBougtShape = DataSaver.GetInt (missionsFromBoughtShapeKey, 0);
		missionGeneratedFromBougtBigShape = DataSaver.GetInt (missionsFromBoughtBigShapeKey, 0);
		
		menuManager.pixelWallsMenu.GetComponent<PixelWallSelect> ().load ();
		
		// The last-10-falls history uses -1 to mark a slot that has not been filled yet.
		for (int i = 0; i < 10; i++) {
			coinGainedInLast10Falls [i] = DataSaver.GetInt (coniInLast10FallKey + i, -1);
			fallStepsInLast10Falls [i] = DataSaver.GetInt (fallStepsLast10FallKey + i, -1);
			shapesPaintedInLast10Falls [i] = DataSaver.GetInt (shapesPaintedInLast10FallKey + i, -1);
			whitePixelsInLast10Falls [i] = DataSaver.GetInt (whitePixelsInLast10FallKey + i, -1);
			startSizesInLast10Falls [i] = DataSaver.GetInt (startSizesInLast10FallKey + i, -1);
		}
		
		fallsWithoutMegapixels = DataSaver.GetInt (fallsWitoutMegapixesKey, 0);
		
		deathsFromLastBoughtHat = DataSaver.GetInt (deathsFromBoughtHayKey, 0);
		deathsFromColorBought = DataSaver.GetInt (deathsFromColorBoughtKey, 0);
		
		maxStartSize = DataSaver.GetInt (maxStartSizeKey, 1);
		
		for (int i = 0; i < fallsWithoutBuyAvalibleBonus.Length; i++) {
			fallsWithoutBuyAvalibleBonus [i] = DataSaver.GetInt (fallsWithoutBonusBoughtKey + i, 0);
		}
		
		trophymanager.loadDataForSync ();
		
		for (int i = 0; i < startSizeSee.Length; i++) {
			// Start size 0 always counts as seen, whatever is stored.
			startSizeSee [i] = DataSaver.GetInt (startSizeSeeKey + i, 0) == 1 || i == 0;
		}
		
		starSizeDisplayed = DataSaver.GetInt (starSizeDisplayedKey, 0) == 1;
		
		anyConnectedToFB = DataSaver.GetInt (fbConnecKey, 0) == 1;
		
		allMegagems = DataSaver.GetInt (allMegagemsKey, 0);
		boughtMegatokens = DataSaver.GetInt (boughtMegatokensKey, 0);
		
		boughtShapeCreator = DataSaver.GetInt (boughtShapeCreatorKey, 0) == 1;
		
		reviveCount = DataSaver.GetInt (reviveKey, 0);
		megatokenUsed = DataSaver.GetInt (usedMegatokenKey, 0);
		
		claimedCoins = DataSaver.GetInt (claimedCoinsKey, 0);
		
		lvl5TearClaimed = DataSaver.GetInt (lvl5TearClaimedKey, 0);
		
		skillmovesAll = DataSaver.GetInt (skillmovesAllKey, 0);
		
		// data info verison control
		versionInfo = DataSaver.GetInt (versionSaveKey, DataSaver.hasIntKey (maxStartSizeKey) ? 0 : 1);
		versionData = DataSaver.GetInt ("versionInformationsData", 0);
		acceptedMigration = DataSaver.GetInt (migrationSaveKey, 1) == 1;

		// The migration runs once, because versionInfo becomes 1. It sets bit 1 of versionData if
		// the last object in sortedObjects[2] is bought, always sets bit 2, and opens the
		// new-content dialog.
		if (versionInfo == 0) {
			versionInfo = 1;
			
			if (gridObjectGenerator.sortedObjects [2] [gridObjectGenerator.sortedObjects [2].Count - 1].bought) {
				versionData |= 1;
			}
			
			versionData |= 2;
			dialog.initNewContent1_1 ();
		}
		
		coinsInRun = 0;
		coinsText.reset (coinsInRun);
		// Both score lines are prepared, and the all-time line is shown first.
		highScoreInMainMenu.texts [0] = string.Format(Language.Get("BEST_ALL_TIME"), highPixelScore);
		highScoreInMainMenu.texts [1] = string.Format(Language.Get("BEST_THIS_WEEK"), highWeekPixel);
		highScoreInMainMenu.display (0);
		
		if (anyConnectedToFB && MenuManager.TermsOK) {
			highScoreInMainMenu.startBlick (false);
		}
		
		// On a first run the main menu holder is hidden.
		if (firstRun) {
			menuManager.menuHolder.gameObject.SetActive (false);
		}
		
		// Extra screen height above 960 units is split by four to push the menu texts down. For
		// 1136 that gives offset 44 and doubleOffset 88, so the offset is max(45, 66) = 66.
		float offset = Mathf.Floor ((menuManager.gameManager.cam.ScaledResolution.y - 960f) / 4f);
		float doubleOffset = offset * 2f;
		
		if (doubleOffset > 30) {
			float raisedOffset = Mathf.Max (45f, Mathf.Floor(offset * 1.5f));
			
			gamecenterText.transform.Translate (0, raisedOffset, 0);
			promoBox.transform.Translate (0, raisedOffset, 0);
		} else {
			gamecenterText.transform.Translate (0, offset, 0);
			promoBox.transform.Translate (0, offset, 0);
		}
		
		missionAnimBG.scale = menuManager.gameManager.cam.ScaledResolution / 10f;
		
		initInApps ();
	}
	
	/// <summary>
	/// Creates the MissionManager on first call and reuses it on later calls. Each index of mBg is
	/// paired with the same index of the other mission UI arrays, so those arrays and
	/// missionManager.missionHolder must be at least as long as mBg. missionManager.init runs only
	/// after every holder is filled.
	/// </summary>
	public void init ()
	{
		if (missionManager == null) {
			missionManager = new MissionManager ();
		}
		
		missionManager.tutorialMissionHint = missionHolder.FindChild ("tutorialMissionHint");
		missionManager.tutorialProgress = missionManager.tutorialMissionHint.FindChild ("progres").GetComponent<tk2dTextMesh> ();
		missionManager.tutorialHintLabelText = missionManager.tutorialMissionHint.FindChild ("hint text").GetComponent<tk2dTextMesh> ();
		missionManager.tutorialHintLabelText.mySecondColor = ColorManager.coloredColor [1, 0];
		missionManager.tutorialHintLabelText.setTextDirty ();
		missionManager.tutorialHintLabelText.Commit ();
		
		missionManager.stats = this;
		
		for (int i = 0; i < mBg.Length; i++) {
			missionManager.missionHolder [i] = new MissionManager.MissionHolder ();
			missionManager.missionHolder [i].bg = mBg [i];
			missionManager.missionHolder [i].desc = mDescription [i];
			missionManager.missionHolder [i].reward = mReward [i];
			missionManager.missionHolder [i].coinSprite = mmissionIcoCoin [i];
			missionManager.missionHolder [i].skipButton = mskipMission [i];
			missionManager.missionHolder [i].ico = mIco [i];
			missionManager.missionHolder [i].ico.GetComponent<Scaler> ().cb = menuManager.gameManager.startMissionParticles;
			missionManager.missionHolder [i].button = mButton [i];
			mButton [i].txt = mButtonText [i];
			missionManager.missionHolder [i].txt = mButtonText [i];
		}
		
		missionManager.icoCoins = allIcoCoin;
		missionManager.init ();
		missionManager.pauseScreen = menuManager.pause;
		
		for (int i = 0; i < allCoinsInMenus.Length; i++) {
			// Refreshes every menu coin label from the loaded coin total.
			allCoinsInMenus [i].text = coins.ToString ();
			allCoinsInMenus [i].Commit ();
		}
	}

	public void openURL (string url)
	{
		Application.OpenURL (url);
	}
	
	/// <summary>
	/// Shows the fall distance in whole meters. For example, 1234 steps at 10 lines per meter shows
	/// "123 M".
	/// </summary>
	public void updateFall ()
	{
		distanceText.text = Mathf.Floor (fallSteps / linesToMeter).ToString ("0 M");
		distanceText.nonRecomputeCommit ();
	}

	/// <summary>
	/// Adds fall steps to the run, lifetime and temporary counters. It returns true when the steps
	/// not made as a mega pixel, counted since the last acceleration, exceed linesToAccelerate.
	/// </summary>
	public bool addSteps (int step, bool megaPixel)
	{
		// Fires the revive callback once, on the step that crosses 100 meters, and only when
		// ReviveMission.nextDifficult is at least 1.
		if (ReviveMission.nextDifficult >= 1 && fallSteps < 100 * linesToMeter && fallSteps + step >= 100 * linesToMeter) {
			menuManager.gameManager.collectibleCollectedReviveCallback ();
		}
		
		fallSteps += step;
		fallStepsAll += step;
		tmpSpeps += step;
		
		if (megaPixel) {
			megapixelSteps += step;
		}
		
		updateFall ();
		
		// lastAccelSteps advances by one interval per call, so one big step can leave further
		// accelerations for later calls. With linesToAccelerate 50, fallSteps 120, megapixelSteps
		// 10 and lastAccelSteps 50: 60 > 50 returns true, and lastAccelSteps becomes 100.
		if (fallSteps - megapixelSteps - lastAccelSteps > linesToAccelerate) {
			lastAccelSteps += linesToAccelerate;
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Changes the coin balance. A negative num lowers coins but never allGainedCoins. In game it
	/// also updates the run counter, the effects and the longest gap between coin pickups. Outside
	/// the game it refreshes the menu labels and the shop counter.
	/// </summary>
	public void addCoin (int num, bool inGame = true)
	{
		coins += num;
		
		if (num > 0)
		{
			allGainedCoins += num;
		}
		
		if (inGame) {
			coinsInRun += num;
			coinsInAllRuns += num;
			
			coinsText.val = coinsInRun;
			coinsText.GetComponent<Colorer> ().startBlick ();
			coinsText.GetComponent<Scaler> ().startScale ();
			audioPlay.coinGained ();
			
			if (maxStepsWihtoutCollectCoinInRun < fallSteps - lastStepsWhenCollectCoin) {
				maxStepsWihtoutCollectCoinInRun = fallSteps - lastStepsWhenCollectCoin;
			}
			
			lastStepsWhenCollectCoin = fallSteps;
			
			// While showTutorial is false, the coin is taken back out of the saved totals, but
			// coinsInRun and the on-screen run counter keep it.
			if (!showTutorial) {
				coinsInAllRuns -= num;
				coins -= num;
				allGainedCoins -= num;
			}
		} else {
			allCoins.val = coins;
			
			for (int i = 0; i < allCoinsInMenus.Length; i++) {
				allCoinsInMenus [i].text = coins.ToString ();
				allCoinsInMenus [i].Commit ();
			}
			
			updateShopCounter();
		}
	}

	/// <summary>
	/// Counts every crash. The pixel and per-shape crash statistics are only added for type 0 or
	/// higher while showTutorial is set, and only types below 100 index gridObjects.
	/// </summary>
	public void crashColoredObject (int pix, int type)
	{
		painObjectByCrash++;
		
		if (type >= 0 && showTutorial) {
			if (type < 100) {
				gridObjectGenerator.gridObjects [type].crashed++;
			}
			
			paintPixelsByCrash += pix;
			allPaintPixelsByCrash += pix;
			
			if (menuManager.gameManager.player.isDestroyer) {
				destroyerCrashed += pix;
			}
		}
	}

	/// <summary>
	/// Applies the equipped hat's and the aura's changes to pix and checks for new records. It then
	/// adds pix to the run and lifetime stats and returns the adjusted value. hats.equiped holds a
	/// single id, so only that hat's branches run.
	/// </summary>
	public int colorObject (int obj, int pix, string name, int type, bool crash, bool display = true)
	{
		// Hat 1 on a crash: 10 pixels become 15.
		if (crash && hats.equiped == 1) {
			pix = Mathf.FloorToInt (1.5f * pix);
		}
		
		// Hat 6 without a crash halves the pixels, rounding up: 7 becomes 4.
		if (!crash && hats.equiped == 6) {
			pix = Mathf.CeilToInt (0.5f * pix);
		}
		
		
		if (hats.equiped == 13) {
			if (!crash && ColorManager.aktual == 1) {
				pix = Mathf.CeilToInt (1.25f * pix);
			}
			
			// The coin comes when the running total crosses a multiple of 200. With 390 colored
			// and 20 new, 390/200 is 1 and 410/200 is 2, so one coin is added.
			if (coloredPixels / 200 < (coloredPixels + pix) / 200) {
				audioPlay.playSpecialColor ();
				addCoin (1);
			}
		}
		
		// Hat 15 with type -1 replaces the gain with a loss of 6 on a crash or 60 otherwise. The
		// loss is capped so coloredPixels cannot drop below 0.
		if (hats.equiped == 15 && type == -1) {
			
			if (crash) {
				pix = -6;
			} else {
				pix = -60;
			}
			
			if (coloredPixels < -pix) {
				pix = -coloredPixels;
			}
			
			audioPlay.playBadSound ();
		}
		
		if (hats.equiped == 13 && type == 0) {
			menuManager.gameManager.speedUpTime = 0.75f;
			audioPlay.playBadSound ();
		}
		
		if (!crash && pix < 5 && hats.equiped == 12) {
			menuManager.gameManager.player.changeSize (menuManager.gameManager.player.size + 1);
			audioPlay.playWhite ();
		}
		
		if (hats.equiped == 3 && !crash) {
			if (type == 15 || type == 53 || type == 58) {
				pix = Mathf.FloorToInt (1.5f * pix);
				audioPlay.playSpecialColor ();
			}
		}
		
		if (hats.equiped == 4) {
			pix += 5;
		}
		
		if (hats.equiped == 2 && type == 0 && !crash) {
			addCoin (2);
			audioPlay.playSpecialColor ();
		}
		
		// Hat 7 multiplies repeat hits on the shape that was colored last by a growing combo
		// bonus. The first repeat uses 1.3, then 1.6, and so on, and hitting a different shape
		// resets the bonus to 1.3. lastShapeId only changes for counted types, below.
		if (hats.equiped == 7) {
			if (type == lastShapeId) {
				pix = Mathf.CeilToInt (pix * comboBonus);
				comboBonus += 0.3f;
				audioPlay.playSpecialColor ();
			} else {
				comboBonus = 1.3f;
			}
		}
		
		if (hats.equiped == 5 && crash) {
			pix = Mathf.CeilToInt (0.75f * pix);
		}
		
		// The aura adds 25%, rounded up, but only while it is active and bonus slot 5 is at level
		// 9 or higher.
		if (!crash && menuManager.gameManager.auraTime > 0 && gridObjectGenerator.allowedBonuses [5] >= 9) {
			pix = Mathf.CeilToInt (pix * 1.25f);
		}

		// Compares the total before this gain, so a record banner fires once, on the crossing. The
		// all-time record takes priority over the weekly one. If the banner is already moving, the
		// matching callback is queued instead of restarting it.
		if (coloredPixels <= highPixelScore && coloredPixels + pix > highPixelScore && !firstRun && showTutorial) {
			if (menuManager.gameManager.collectibleCollected.moveIn || menuManager.gameManager.collectibleCollected.moveOut) {
				//ugyan az mint a weeeknél.
				menuManager.gameManager.collectibleCollected.callBack = menuManager.gameManager.collectibleCollectedBestCallback;
			} else {
				menuManager.gameManager.collectibleText.text = Language.Get ("ALL_TIME_GAME");
				menuManager.gameManager.collectibleText.scale = Vector3.one;
				menuManager.gameManager.collectibleText.nonRecomputeCommit ();
				menuManager.gameManager.collectibleCollected.start ();
			}

		} else if (coloredPixels <= highWeekPixel && coloredPixels + pix > highWeekPixel && !firstRun && anyConnectedToFB && showTutorial && highWeekPixel != 0) {
			if (menuManager.gameManager.collectibleCollected.moveIn || menuManager.gameManager.collectibleCollected.moveOut) {
				menuManager.gameManager.collectibleCollected.callBack = menuManager.gameManager.collectibleCollectedWeekCallback;
			} else {
				menuManager.gameManager.collectibleText.text = Language.Get ("THIS_WEEK_GAME");
				
				if (Language.CurrentLanguage () == LanguageCode.FR) {
					menuManager.gameManager.collectibleText.scale = new Vector3 (0.75f, 0.75f, 1);
				}
				
				menuManager.gameManager.collectibleText.nonRecomputeCommit ();
				menuManager.gameManager.collectibleCollected.start ();
			}
		}
		
		coloredObjects += obj;
		coloredPixels += pix;
		colPixelUpdater.val = coloredPixels;

		
		if (crash) {
			painObjectByCrash += obj;
		}
		
		// Lifetime and per-shape stats, the mission events and the combo shape are only updated
		// for type 0 or higher while showTutorial is set. The gridObjects index is only used for
		// types below 100.
		if (type >= 0 && showTutorial) {
			
			coloredObjectAll += obj;
			allColoretPixels += pix;
			
			if (crash) {
				if (type < 100) {
					gridObjectGenerator.gridObjects [type].crashed++;
				}
				
				paintPixelsByCrash += pix;
				allPaintPixelsByCrash += pix;
				
				if (menuManager.gameManager.player.isDestroyer) {
					destroyerCrashed += pix;
				}
			}
			
			if (type < 100) {
				
				gridObjectGenerator.gridObjects [type].colored++;
				
				// otherData marks a shape as already counted, so differentShapes counts each shape
				// once per run until that mark is cleared.
				if (gridObjectGenerator.gridObjects [type].otherData == 0) {
					differentShapes++;
				}
				
				gridObjectGenerator.gridObjects [type].otherData = 1;
			}
			
			if (maxStepsWithoutColoredpixelsInFall < fallSteps - lastStepsWithColoredPixels) {
				maxStepsWithoutColoredpixelsInFall = fallSteps - lastStepsWithColoredPixels;
			}
			
			lastStepsWithColoredPixels = fallSteps;
			
			missionManager.sendAllmissions (3, type);
			
			lastShapeId = type;
		}
		
		// An empty name returns without a floating text. Otherwise the text shows the sign: 15
		// gives "+ 15" and -60 gives "- 60".
		if (name == string.Empty) {
			return pix;
		}
		
		if (display) {
			infoTxt.addtext (string.Format ("{0} {1:+ #; - #}", Language.Get (name), pix));
		}
		
		return pix;
	}

	/// <summary>
	/// Counts a mega pixel and sends mission event 1 with the current meters. Nothing is counted
	/// while showTutorial is false. A playTime of 5 or less also sets the trophy flag.
	/// </summary>
	public void megaPixelStart ()
	{
		if (!showTutorial) {
			return;
		}
		
		megaPixelsInRun++;
		megapixelAtAll++;
		missionManager.sendAllmissions (1, Mathf.FloorToInt (fallSteps / linesToMeter));
		
		if (playTime <= 5) {
			trophymanager.fatsMegapixel = true;
		}
	}

	/// <summary>
	/// Resets only the per-run counters, the run displays, the bonus pickup flags and the in-game
	/// flags of the mission holders. Lifetime totals stay as they are. missionManager must exist,
	/// so init has to run first.
	/// </summary>
	public void clear ()
	{
		megagems = 0;
		shootedShapes = 0;
		destroyerCrashed = 0;
		coloredObjects = 0;
		coloredPixels = 0;
		fallSteps = 0;
		tmpSpeps = 0;
		tmpTime = 0;
		megapixelSteps = 0;
		lastAccelSteps = 0;
		coinsInRun = 0;
		megaPixelsInRun = 0;
		instantMegaPixelInRun = 0;
		whitePixelsInOneFall = 0;
		maxStepsWithoutColoredpixelsInFall = 0;
		lastStepsWithColoredPixels = 0;
		painObjectByCrash = 0;
		playTime = 0;
		paintPixelsByCrash = 0;
		differentShapes = 0;
		lastStepsWhenCollectCoin = 0;
		maxStepsWihtoutCollectCoinInRun = 0;
		
		colPixelUpdater.reset (coloredPixels);
		coinsText.reset (coinsInRun);
		infoTxt.clear ();
		coinIcoInMenu.color = ColorManager.coloredColor [1, 0];
		fallIcoInMenu.color = ColorManager.coloredColor [1, 0];
		// Moves startMissionUpdate to float.MaxValue, so any comparison against a finite time
		// stays false until it is set again.
		startMissionUpdate = float.MaxValue;
		
		for (int i = 0; i < getBonuses.Length; i++) {
			getBonuses [i] = false;
		}
		
		for (int i = 0; i < missionManager.missionHolder.Length; i++) {
			missionManager.missionHolder [i].seeInGame = false;
		}
	}
}
