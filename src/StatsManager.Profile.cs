/*
 * Holds the player's lifetime stats, settings and UI references, and persists them through
 * DataSaver. It also drives the Facebook login and share flow, score submission to the game server
 * and the end-screen ticker. Storage keys are constants, and savePrefs writes each field under its
 * key. Login steps are chained through FacebookManager events. Each handler removes itself and the
 * handlers it was subscribed with, so one attempt runs each step once. Update runs only on the end
 * screen: it raises queued reminders and advances the social ticker every four seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Prime31;
using AssemblyCSharp;

public partial class StatsManager : MonoBehaviour
{
	/// <summary>
	/// DataSaver key names. Changing a value leaves data saved under the old name unread.
	/// </summary>
	public const string allMegagemsKey = "allMegagems";
	public const string allPaintPixelsByCrashKey = "allPaintPixelsByCrash";
	public const string allPixelsKey = "allPixels";
	public const string allStepsKey = "allSteps";
	public const string bestCoinKey = "bestCoin";
	public const string bestDistanceKey = "bestDistance";
	public const string bestMegapixelKey = "bestMegapixel";
	public const string bestObjectKey = "bestObject";
	public const string bestPainObjectByCrashKey = "bestPainObjectByCrash";
	public const string bestPaintPixelsByCrashKey = "bestPaintPixelsByCrash";
	public const string bonusHatDialogShowKey = "bonusHatDialogShow";
	public const string boughtBonussesKey = "boughtBonusses";
	public const string boughtMegatokensKey = "boughtMegatokens";
	public const string boughtShapeCreatorKey = "boughtShapeCreator";
	public const string claimedCoinsKey = "claimedCoins";
	public const string coinDoublerCostKey = "coinDoublerCost";
	public const string coinDoublerCurrencyCodeKey = "coinDoublerCurrencyCode";
	public const string coinMultiplierKey = "coinMultiplier";
	public const string coinsBoughtKey = "coinsBought";
	public const string coinsGainedKey = "coinsGained";
	public const string coinsInAllRunsKey = "coinsInAllRuns";
	public const string coinsKey = "coins";
	public const string coloredObjectAllKey = "coloredObjectAll";
	public const string coloredPixelByColorSchemaKey = "coloredPixelByColorSchema";
	public const string coniInLast10FallKey = "coniInLast10Fall";
	public const string controlSetKey = "controlSet";
	public const string deathCounterKey = "deathCounter";
	public const string deathsFromBoughtHayKey = "deathsFromBoughtHay";
	public const string deathsFromBoughtShapeKey = "deathsFromBoughtShape";
	public const string deathsFromColorBoughtKey = "deathsFromColorBought";
	public const string fallStepsLast10FallKey = "fallStepsLast10Fall";
	public const string fallsWithoutBonusBoughtKey = "fallsWithoutBonusBought";
	public const string fallsWitoutMegapixesKey = "fallsWitoutMegapixes";
	public const string fbConnecKey = "fbConnec";
	public const string finishedMissionKey = "finishedMission";
	public const string firstRunKey = "firstRun";
	public const string firstWeekPosKey = "firstWeekPos";
	public const string lastBFAddCoinsKey = "lastBFAddCoins";
	public const string lastGlobalwallSeeKey = "lastGlobalwallSee";
	public const string lastMegatokenGainedKey = "lastMegatokenGained";
	public const string lastPosInLeaderboardKey = "lastPosInLeaderboard";
	public const string lastRateDialogTimeKey = "lastRateDialogTime";
	public const string lastWeekEndKey = "lastWeekEnd";
	public const string lvl5TearClaimedKey = "lvl5TearClaimed";
	public const string maxStartSizeKey = "maxStartSize";
	public const string megaTokenKey = "megaToken";
	public const string megapixelAllKey = "megapixelAll";
	public const string megapixelDialoShowedKey = "megapixelDialoShowed";
	public const string migrationSaveKey = "migrationSave";
	public const string missionsFromBoughtBigShapeKey = "missionsFromBoughtBigShape";
	public const string missionsFromBoughtShapeKey = "missionsFromBoughtShape";
	public const string musicKey = "music";
	public const string optionSensitivityKey = "optionSensitivity";
	public const string playAllTimeKey = "playAllTime";
	public const string playMaxTimeKey = "playMaxTime";
	public const string resetTimeKey = "resetTime";
	public const string reviveKey = "revive";
	public const string sensitivityDialogShowedKey = "sensitivityDialogShowed";
	public const string sfxKey = "sfx";
	public const string shapeCreatorCostKey = "shapeCreatorCost";
	public const string shapeCreatorCurrencyCodeKey = "shapeCreatorCurrencyCode";
	public const string shapesPaintedInLast10FallKey = "shapesPaintedInLast10Fall";
	public const string showTutorialKey = "showTutorial";
	public const string skillmovesAllKey = "skillmovesAll";
	public const string skipedMissionsKey = "skipedMissions";
	public const string starSizeDisplayedKey = "starSizeDisplayed";
	public const string startSizeSeeKey = "startSizeSee";
	public const string startSizesInLast10FallKey = "startSizesInLast10Fall";
	public const string stepsWithoutCollectCoinKey = "stepsWithoutCollectCoin";
	public const string stepsWithoutColoredPixelsKey = "stepsWithoutColoredPixels";
	public const string usedMegatokenKey = "usedMegatoken";
	public const string versionSaveKey = "versionSave";
	public const string whitePixelAllKey = "whitePixelAll";
	public const string whitePixelFallKey = "whitePixelFall";
	public const string whitePixelsInLast10FallKey = "whitePixelsInLast10Fall";
	public const string maxPaintPixels = "maxPaintPixels";
	public const string highWeekPixelkey = "highWeekPixel";
	public const string highWeekPixelTimekey = "highWeekPixelTime";
	public const string noOfferBuyKye = "noOfferBuy";
	public const string notSendScoreKey = "notSendScore";
	public const string notSendScoreTimeKey = "notSendScoreTime";

	// The game server's address, by default the one the code names; the scene points it at the server.
	public string serverAddress = "https://game-backend.example/mega-dead-pixel/db-interface.php";

	public int allColoretPixels, allGainedCoins, allMegagems, allPaintPixelsByCrash, bestCoinInOneFall, bestColoredObjectsInOneFall, bestDistanceInOneFall, bestPainObjectByCrash, bestPaintPixelsByCrash, bestWhitePixelsInOneFall, bestmegapixelsInOneFall;
	public int bonusHatDialogShowDeath, boughtCoins, boughtMegatokens, claimedCoins, coins, coinsInAllRuns, coloredObjectAll, deathCounter, deathsFromBoughtShape, deathsFromColorBought, deathsFromLastBoughtHat, fallStepsAll, fallsWithoutMegapixels;
	/// <summary>
	/// gainCoinMultiplier starts at 1, and buying product index 4 sets it to 2. inAppBuy treats a
	/// value above 1 as that purchase already applied.
	/// </summary>
	public int finishedMissions, firstWeekPos, gainCoinMultiplier = 1, highPixelScore, highWeekPixel, lastDeathBonusShow, lastDeathHatShow, lastMegatokenGained, lastPosInLeaderboard = -1, lvl5TearClaimed, maxStartSize = 1;
	public int maxStepsWithoutCollectCoinAll, maxStepsWithoutColoredpixels, megaTokens, megapixelAtAll, megapixelDialogShowed, megatokenUsed, missionGeneratedFromBougtBigShape, missionGeneratedFromBougtShape, missionsSkiped;
	public int musicSet = 1, reviveCount, sensitivitySet = 1, sfxSet = 1, skillmovesAll, versionData, versionInfo, whitePixelsGain;

	/// <summary>
	/// Distance is counted in lines, and dividing by linesToMeter gives meters: 400 lines is 100 m.
	/// </summary>
	public int linesToMeter = 4, linesToAccelerate = 400, megatokenMeters = 1000, scoreLimit = 100;
	public int bonusUnlocked, coinDoublerSave, coinsInRun, colorUnlocked, coloredObjects, coloredPixels, destroyerCrashed, differentShapes, fallSteps, fbCoinsToClaim, hatsUnlocked, instantMegaPixelInRun;
	public int lastAccelSteps, lastShapeId = -1, lastStepsWhenCollectCoin, lastStepsWithColoredPixels, maxStepsWihtoutCollectCoinInRun, maxStepsWithoutColoredpixelsInFall, megaPixelsInRun, megagems, megapixelSteps;
	public int onlineCheckResult, painObjectByCrash, paintPixelsByCrash, runsWithoutMegapixel, shapeCreatorSave, shapesUnlocked, shapesUnlockedId, shootedShapes, showBonusDialog = -1, showHatDialog = -1, showShapeDialog = -1, smallScoreInLine, tmpSpeps, whitePixelsInOneFall;

	public bool acceptedMigration, anyConnectedToFB, boughtShapeCreator, buyNoOffer, controlSet, firstRun, sensitivityDialogShowed, showTutorial, starSizeDisplayed;
	/// <summary>
	/// initFail stays true until billingOK runs. Until then getInappproducts reports an inventory
	/// failure instead of querying the store.
	/// </summary>
	public bool collectedOnStart, collectibleAllowed, facebookLoginInProgres, facebookTryLogin, fbDialogShowed, gameServicesAutenticateResult, giveFacebookCoins, inAppQuerry, initFail = true, initPixelWallunlock;
	public bool megapixelDialogShow, playGameServicesManualConnect, showFBdialog, showMegatoken, showTierRemind, someTutorialShowed;

	/// <summary>
	/// startMissionUpdate starts at float.MaxValue, and dialog and login callbacks set it to 0.25
	/// or 0.5. Update counts friendTextUpdate down and resets it to 4 seconds each time it runs
	/// out.
	/// </summary>
	public float maxPlayTime, playAllTime, playTime, comboBonus = 1.3f, startMissionUpdate = float.MaxValue, friendTextUpdate, tmpTime;
	public double lastWeekEnd;
	public DateTime highWeekPixelTime, lastRateDialogTime, lastGlobalwallSee, lastFBAddCoins;
	public string coinDoublerCost, coinDoublerCurrencyCode, shapeCreatorCost, shapeCreatorCurrencyCode, facebookUserId, gameServicesId;
	public string inAppKey = "YOUR_PUBLIC_KEY";
	/// <summary>
	/// Order matters: gpgsAutenticate loads entries 1, 3 and 4, and loadGPGSLeaderboard tells the
	/// results apart by comparing against those same entries.
	/// </summary>
	public string[] leaderboardIds = new string[] { "LB_ALL_PIXELS", "LB_RUN_PIXELS", "LB_COINS", "LB_RUN_COINS", "LB_METERS", "LB_DEATHS", "LB_MISSIONS" };

	/// <summary>
	/// Fixed ten-slot histories. savePrefs writes each slot under its key plus the index 0 to 9.
	/// </summary>
	public int[] coinGainedInLast10Falls = new int[10], fallStepsInLast10Falls = new int[10], shapesPaintedInLast10Falls = new int[10], whitePixelsInLast10Falls = new int[10], startSizesInLast10Falls = new int[10];
	/// <summary>
	/// Sized by the number of bonus names, so adding a bonus name also extends the range of saved
	/// keys.
	/// </summary>
	public int[] fallsWithoutBuyAvalibleBonus = new int[BonusItem.bonusNames.Length];
	public bool[] startSizeSee = new bool[5];
	public bool[] getBonuses = new bool[BonusItem.bonusNames.Length];
	/// <summary>
	/// Not created here. It must be assigned before savePrefs runs, because savePrefs loops over
	/// its length.
	/// </summary>
	public int[] coloredPixelsByColorSchema;

	public MenuManager menuManager;
	public TickerManager tickerManager;
	public TrophyManager trophymanager;
	public MissionManager missionManager;
	public TickerManager.TickerData dataToShow;
	public List<GoogleSkuInfo> inAppProducts;
	public HatsHolder hats;
	public Dialog dialog;
	public PromoBox promoBox;
	public InfoText infoTxt;
	public AudioPlayer audioPlay;
	public GridObjectGenerator gridObjectGenerator;
	public NumberUpdater coinsText, colPixelUpdater, allCoins, highScoreInHighScoreMenu;
	public TextCycler highScoreInMainMenu;
	public tk2dButton submitFaceBook;
	public MissionButton[] mButton;
	public tk2dSprite twitterButton;
	public tk2dTextMesh fallBestLabel, coinBestLabel;
	public TransformYMove distanceCoinInEndMenu, tokenDistance;
	public GameObject leaderbordsBG, gamecentertextButton;
	public Transform missionHolder;
	public tk2dSprite[] mBg, mIco, mmissionIcoCoin, allIcoCoin;
	public tk2dTextMesh[] mDescription, mReward, mButtonText;
	public GameObject[] mskipMission;
	public tk2dTextMesh distanceText, gamecenterText, paintedPixelsTextInEndscreen, pixelWallButtonLabel, distanceCoinText, tokensNumEndscreen, tokenDistanceText, shopCounter;
	public tk2dTextMesh[] allCoinsInMenus;
	public tk2dSprite missionAnimBG, coinIcoInMenu, fallIcoInMenu, gamecenterTextIco;

	/// <summary>
	/// Asks the Graph API for the logged-in user. On a dictionary reply it keeps the id if present,
	/// marks the account as connected in storage even without an id, and then requests friends'
	/// scores. Errors and other reply shapes change nothing.
	/// </summary>
	public void getMe ()
	{
		Facebook.instance.graphRequest ("me", delegate(string error, object obj) {
			if (error != null || !(obj is Dictionary<string, object>)) {
				return;
			}
			Dictionary<string, object> me = (Dictionary<string, object>)obj;
			if (me.ContainsKey ("id")) {
				facebookUserId = me ["id"].ToString ();
			}
			anyConnectedToFB = true;
			DataSaver.SetInt (fbConnecKey, 1);
			getFacebookScores ();
		});
	}

	public void facebookDialogComplete (string url)
	{
		Debug.Log ("FB DIALOG COMPLETE: " + url);
	}

	public void facebookDialogFailed (P31Error error)
	{
		Debug.Log ("FB DIALOG FAILED: " + error.message);
	}

	// A score the server did not take is sent again at start while its week lasts.
	public void loadNoSend (CultureInfo culture, DateTime lastWeekStart)
	{
		// The stored time is parsed with the caller's culture, which must match the one
		// sendMyScore writes with. An unparsable time, a time before lastWeekStart or a zero score
		// clears the pending score instead of resending it.
		int score = DataSaver.GetInt (notSendScoreKey, 0);
		DateTime time;
		if (score > 0 && DateTime.TryParse (DataSaver.GetString (notSendScoreTimeKey, string.Empty), culture, DateTimeStyles.None, out time) && time >= lastWeekStart) {
			sendMyScore (score);
		} else {
			DataSaver.SetInt (notSendScoreKey, 0);
		}
	}

	/// <summary>
	/// Posts the score as a form field, with a query-string signature from
	/// FacebookLeaderboards.getMD5 over the score text plus a fixed suffix. Success clears any
	/// pending score and saves. Failure stores the callback's notSent value with the current UTC
	/// time, so loadNoSend can retry it later in the same week.
	/// </summary>
	public void sendMyScore (int score)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("score", score);
		StartCoroutine (sendFBtoDBCo (serverAddress + "?action=1&signature=" + FacebookLeaderboards.getMD5 (score.ToString () + "SIGNATURE_SALT"), form, delegate(object obj) {
			DataSaver.SetInt (notSendScoreKey, 0);
			DataSaver.Save ();
		}, delegate(string error, int notSent) {
			DataSaver.SetInt (notSendScoreKey, notSent);
			// Written with the it-IT culture. Parsing it with another culture can swap day and
			// month or fail.
			DataSaver.SetString (notSendScoreTimeKey, DateTime.UtcNow.ToString (new CultureInfo ("it-IT")));
			DataSaver.Save ();
		}, score));
	}

	// Counts the bonus levels that are unlocked and affordable now.
	public void updateShopCounter ()
	{
		// allowedBonuses[i] is bonus i's current level. The max-level test comes first so the
		// later table lookups never index past the last level. For example, level 2 of 5, with
		// missionLock 10 against 12 finished missions and a cost of 300 against 350 coins, counts.
		int count = 0;
		for (int i = 0; i < gridObjectGenerator.allowedBonuses.Length; i++) {
			int level = gridObjectGenerator.allowedBonuses [i];
			if (level < BonusItem.maxBonusIndividualLevel [i] && BonusItem.missionLock [i, level] <= finishedMissions && BonusItem.costs [i, level] <= coins) {
				count++;
			}
		}
		shopCounter.text = count.ToString ();
		shopCounter.Commit ();
		// The badge is hidden at zero, so a 0 is never displayed.
		shopCounter.gameObject.SetActive (count > 0);
	}

	/// <summary>
	/// completed ends as one more than the highest threshold index reached. For example, with
	/// thresholds 1000, 5000 and 20000 and 6000 pixels, it is 2. A reached level still holding -1
	/// gets the equipped hat and current color set recorded. Later calls keep that first snapshot
	/// because the value is no longer -1.
	/// </summary>
	public void setPixelWallProgres ()
	{
		int completed = 0;
		for (int i = 0; i < PixelWallMenu.limitToPassLevel.Length; i++) {
			if (allColoretPixels >= PixelWallMenu.limitToPassLevel [i]) {
				completed = i + 1;
				if (PixelWallMenu.hatsIdWhenWallCompleted [i] == -1) {
					PixelWallMenu.hatsIdWhenWallCompleted [i] = hats.equiped;
					PixelWallMenu.colorIdWhenWallCompleted [i] = ColorManager.aktual;
				}
			}
		}
		menuManager.pixelWallMenu.GetComponent<PixelWallMenu> ().completedLevels = completed;
	}

	// Posts the best only when the session already allows it.
	public void tryShareHighscoreOnFacebook ()
	{
		// Unsubscribes first, so each subscription made by shareHighscoreOnFacebook leads to at
		// most one post.
		FacebookManager.reauthorizationSucceededEvent -= tryShareHighscoreOnFacebook;
		if (FacebookAndroid.isSessionValid () && FacebookAndroid.getSessionPermissions ().Contains ("publish_actions")) {
			Facebook.instance.postScoreWithoutAppAcessToken (highPixelScore, scoreCallback);
		}
	}

	/// <summary>
	/// A failed post restores the submit button's message name, which shareHighscoreOnFacebook
	/// blanks when a share starts.
	/// </summary>
	public void scoreCallback (bool ok, string str)
	{
		if (!ok) {
			submitFaceBook.messageName = "shareHighscoreOnFacebook";
		}
	}

	/// <summary>
	/// Refreshes the end screen's pixel and token counts and runs updateFall. It then leaves the
	/// best-score labels and both distance rows hidden.
	/// </summary>
	public void repaintEndMenu ()
	{
		paintedPixelsTextInEndscreen.text = coloredPixels.ToString ();
		paintedPixelsTextInEndscreen.Commit ();
		tokensNumEndscreen.text = megaTokens.ToString ();
		tokensNumEndscreen.Commit ();
		updateFall ();
		fallBestLabel.gameObject.SetActive (false);
		coinBestLabel.gameObject.SetActive (false);
		distanceCoinInEndMenu.gameObject.SetActive (false);
		tokenDistance.gameObject.SetActive (false);
	}

	/// <summary>
	/// The animation background appears only if finishedMissions grew past the count taken before
	/// the fall.
	/// </summary>
	public void showMissionAnimBG (int missionsBefore)
	{
		missionAnimBG.gameObject.SetActive (finishedMissions > missionsBefore);
	}

	/// <summary>
	/// Runs savePrefs(true) through saveCo, which yields once so the save happens on the next frame
	/// rather than during the current call.
	/// </summary>
	public void startSaceCorutine ()
	{
		StartCoroutine (saveCo ());
	}

	IEnumerator saveCo ()
	{
		yield return null;
		savePrefs (true);
	}

	/// <summary>
	/// Marks a login as in progress, waits half a second, then asks for publish permission. The
	/// outcome arrives through the reauthorization events.
	/// </summary>
	public IEnumerator facebookGetPublisshActionwaitStart ()
	{
		facebookLoginInProgres = true;
		yield return new WaitForSeconds (0.5f);
		FacebookAndroid.reauthorizeWithPublishPermissions (new string[] { "publish_actions" });
	}

	/// <summary>
	/// Dialog callback for a confirmed login. logInFacebook is subscribed before the share handler,
	/// so on session open the login state and options button are updated first. Each of those
	/// handlers removes its own subscription, and failLogin removes all three on failure.
	/// </summary>
	public void facebookLoginConfirmed (int num, string str)
	{
		facebookTryLogin = true;
		facebookLoginInProgres = true;
		FacebookManager.loginFailedEvent += failLogin;
		FacebookManager.sessionOpenedEvent += logInFacebook;
		FacebookManager.sessionOpenedEvent += shareHighscoreOnFacebook;
		FacebookAndroid.login ();
	}

	// The reminder's cancel string names the submit button's message again.
	public void facebookLoginNotconfirmed (int num, string str)
	{
		facebookTryLogin = false;
		facebookLoginInProgres = false;
		// A null or empty cancel string leaves the button's current message unchanged.
		if (str != null && str != string.Empty) {
			submitFaceBook.messageName = str;
		}
	}

	/// <summary>
	/// Ends the login attempt by removing the two subscriptions facebookLoginConfirmed made for it,
	/// then refreshes the options menu's Facebook button.
	/// </summary>
	public void logInFacebook ()
	{
		FacebookManager.sessionOpenedEvent -= logInFacebook;
		FacebookManager.loginFailedEvent -= failLogin;
		facebookLoginInProgres = false;
		facebookTryLogin = false;
		menuManager.optionsMenu.GetComponent<OptionsMenu> ().updateFacebookButton ();
	}

	/// <summary>
	/// Dialog callback that stamps the wall as seen now, in UTC, for savePrefs to store, and then
	/// opens the pixel wall menu.
	/// </summary>
	public void goToGlobalpixelwall (int num, string str)
	{
		lastGlobalwallSee = DateTime.UtcNow;
		menuManager.pixelWallMenu.SetActive (true);
	}

	/// <summary>
	/// Reauthorization success after the reminder follows the same finish as a successful login.
	/// </summary>
	public void facebookLoginAfterRemind ()
	{
		facebookLoginAfterReminderOK ();
	}

	/// <summary>
	/// A failed login or permission request clears giveFacebookCoins, which showFBConnectDialog set
	/// when the player confirmed, before finishing as usual.
	/// </summary>
	public void facebookLoginAfterRemindError (P31Error error)
	{
		giveFacebookCoins = false;
		facebookLoginAfterReminderOK ();
	}

	/// <summary>
	/// Whatever the outcome, removes all four handlers showFBConnectDialog subscribed, so none of
	/// them fires on a later login, and then sets startMissionUpdate to 0.5.
	/// </summary>
	public void facebookLoginAfterReminderOK ()
	{
		FacebookManager.reauthorizationSucceededEvent -= facebookLoginAfterRemind;
		FacebookManager.reauthorizationFailedEvent -= facebookLoginAfterRemindError;
		FacebookManager.loginFailedEvent -= facebookLoginAfterRemindError;
		FacebookManager.sessionOpenedEvent -= facebookLoginAfterReminderOK;
		startMissionUpdate = 0.5f;
	}

	// On the end screen: the reminders a fall set up, while no dialog is open, and the ticker, which
	// moves on each time friendTextUpdate runs out; after a fall the friends' scores are asked for again.
	void Update ()
	{
		// Everything below, including the ticker countdown, is paused outside the end screen.
		if (menuManager.activeMenu != MenuManager.menus.endGameMenu) {
			return;
		}
		// Reminders wait until no dialog is open. The megatoken dialog takes priority, and
		// fbDialogShowed limits the connect reminder to one showing.
		if (!dialog.gameObject.activeSelf) {
			if (showMegatoken) {
				showMegatokenDialog ();
			} else if (showFBdialog && !fbDialogShowed) {
				fbDialogShowed = true;
				showFBConnectDialog (0, string.Empty);
			}
		}
		friendTextUpdate -= Time.deltaTime;
		// Every four seconds, Facebook scores are requested again if they have not arrived yet,
		// and then the ticker tries to move to its next entry.
		if (friendTextUpdate <= 0) {
			friendTextUpdate = 4f;
			if (!tickerManager.fbOK) {
				getFacebookScores ();
			}
			reshowTicker ();
		}
	}

	// Writes every value Start reads, under the same keys; save also writes the file.
	public void savePrefs (bool save)
	{
		// Dates use the it-IT culture and lastWeekEnd uses the invariant culture. Whatever reads
		// them back must parse them with the same culture.
		CultureInfo culture = new CultureInfo ("it-IT");
		FacebookLeaderboards leaderboards = leaderbordsBG.GetComponent<FacebookLeaderboards> ();
		// Some keys are literal strings rather than the constants above, and they must match the
		// names used wherever they are read.
		DataSaver.SetInt ("TermsOK", MenuManager.TermsOK ? 1 : 0);
		DataSaver.SetInt (bonusHatDialogShowKey, bonusHatDialogShowDeath);
		DataSaver.SetInt ("deathModToShowBonusHatDialogb", lastDeathBonusShow);
		DataSaver.SetInt ("deathModToShowBonusHatDialogh", lastDeathHatShow);
		DataSaver.SetInt (firstRunKey, firstRun ? 1 : 0);
		DataSaver.SetString (lastWeekEndKey, lastWeekEnd.ToString (CultureInfo.InvariantCulture));
		DataSaver.SetString (coinDoublerCostKey, coinDoublerCost);
		DataSaver.SetString (coinDoublerCurrencyCodeKey, coinDoublerCurrencyCode);
		DataSaver.SetString (shapeCreatorCostKey, shapeCreatorCost);
		DataSaver.SetString (shapeCreatorCurrencyCodeKey, shapeCreatorCurrencyCode);
		DataSaver.SetInt ("socialNotificationKey", menuManager.socialNotification ? 1 : 0);
		DataSaver.SetInt (maxPaintPixels, highPixelScore);
		DataSaver.SetInt (highWeekPixelkey, highWeekPixel);
		DataSaver.SetInt (firstWeekPosKey, firstWeekPos);
		DataSaver.SetString (highWeekPixelTimekey, highWeekPixelTime.ToString (culture));
		DataSaver.SetString (lastRateDialogTimeKey, lastRateDialogTime.ToString (culture));
		DataSaver.SetString (lastGlobalwallSeeKey, lastGlobalwallSee.ToString (culture));
		// Stores the moment of the next leaderboard reset, when plus resetAfter seconds, rather
		// than the interval itself.
		DataSaver.SetString (resetTimeKey, leaderboards.when.AddSeconds (leaderboards.resetAfter).ToString (culture));
		DataSaver.SetInt (lastPosInLeaderboardKey, lastPosInLeaderboard);
		DataSaver.SetString (lastBFAddCoinsKey, lastFBAddCoins.ToString (culture));
		DataSaver.SetInt (coinsKey, coins);
		DataSaver.SetInt (coinsInAllRunsKey, coinsInAllRuns);
		DataSaver.SetInt (deathCounterKey, deathCounter);
		DataSaver.SetInt (finishedMissionKey, finishedMissions);
		DataSaver.SetInt (bestCoinKey, bestCoinInOneFall);
		DataSaver.SetInt (bestDistanceKey, bestDistanceInOneFall);
		DataSaver.SetInt (bestObjectKey, bestColoredObjectsInOneFall);
		DataSaver.SetInt (bestMegapixelKey, bestmegapixelsInOneFall);
		DataSaver.SetInt (allPixelsKey, allColoretPixels);
		DataSaver.SetInt (whitePixelAllKey, whitePixelsGain);
		DataSaver.SetInt (whitePixelFallKey, bestWhitePixelsInOneFall);
		DataSaver.SetInt (skipedMissionsKey, missionsSkiped);
		DataSaver.SetInt (bestPainObjectByCrashKey, bestPainObjectByCrash);
		DataSaver.SetInt (sfxKey, sfxSet);
		DataSaver.SetInt (musicKey, musicSet);
		DataSaver.SetInt (controlSetKey, controlSet ? 1 : 0);
		DataSaver.SetInt (allStepsKey, fallStepsAll);
		DataSaver.SetFloat (playMaxTimeKey, maxPlayTime);
		DataSaver.SetFloat (playAllTimeKey, playAllTime);
		DataSaver.SetInt (coinsBoughtKey, boughtCoins);
		DataSaver.SetInt (megapixelAllKey, megapixelAtAll);
		DataSaver.SetInt (sensitivityDialogShowedKey, sensitivityDialogShowed ? 1 : 0);
		DataSaver.SetInt (megapixelDialoShowedKey, megapixelDialogShowed);
		DataSaver.SetInt (megaTokenKey, megaTokens);
		DataSaver.SetInt (lastMegatokenGainedKey, lastMegatokenGained);
		DataSaver.SetInt (stepsWithoutColoredPixelsKey, maxStepsWithoutColoredpixels);
		DataSaver.SetInt (stepsWithoutCollectCoinKey, maxStepsWithoutCollectCoinAll);
		DataSaver.SetInt (showTutorialKey, showTutorial ? 1 : 0);
		DataSaver.SetInt (optionSensitivityKey, sensitivitySet);
		DataSaver.SetInt (coloredObjectAllKey, coloredObjectAll);
		DataSaver.SetInt (bestPaintPixelsByCrashKey, bestPaintPixelsByCrash);
		DataSaver.SetInt (allPaintPixelsByCrashKey, allPaintPixelsByCrash);
		DataSaver.SetInt (coinsGainedKey, allGainedCoins);
		DataSaver.SetInt (coinMultiplierKey, gainCoinMultiplier);
		DataSaver.SetInt (noOfferBuyKye, buyNoOffer ? 1 : 0);
		// Indexed keys are the key name plus the index. Shrinking an array only stops writing the
		// higher indices, and the values already stored under them stay.
		for (int i = 0; i < coloredPixelsByColorSchema.Length; i++) {
			DataSaver.SetInt (coloredPixelByColorSchemaKey + i, coloredPixelsByColorSchema [i]);
		}
		for (int i = 0; i < gridObjectGenerator.allowedBonuses.Length; i++) {
			// For each bonus, its current level and its seen flag.
			DataSaver.SetInt (boughtBonussesKey + i, gridObjectGenerator.allowedBonuses [i]);
			DataSaver.SetInt ("BoughtBonussee" + i, gridObjectGenerator.isSeeBonuses [i]);
		}
		for (int i = 0; i < PixelWallMenu.hatsIdWhenWallCompleted.Length; i++) {
			DataSaver.SetInt ("HatsEquipedWhenPixelwallCompleted" + i, PixelWallMenu.hatsIdWhenWallCompleted [i]);
			DataSaver.SetInt ("ColorSetWhenPixelwallCompleted" + i, PixelWallMenu.colorIdWhenWallCompleted [i]);
		}
		DataSaver.SetInt (deathsFromBoughtShapeKey, deathsFromBoughtShape);
		DataSaver.SetInt (deathsFromBoughtHayKey, deathsFromLastBoughtHat);
		DataSaver.SetInt (missionsFromBoughtShapeKey, missionGeneratedFromBougtShape);
		DataSaver.SetInt (missionsFromBoughtBigShapeKey, missionGeneratedFromBougtBigShape);
		// Exactly 10 slots, matching the fixed size of the ten-fall histories.
		for (int i = 0; i < 10; i++) {
			DataSaver.SetInt (coniInLast10FallKey + i, coinGainedInLast10Falls [i]);
			DataSaver.SetInt (fallStepsLast10FallKey + i, fallStepsInLast10Falls [i]);
			DataSaver.SetInt (shapesPaintedInLast10FallKey + i, shapesPaintedInLast10Falls [i]);
			DataSaver.SetInt (whitePixelsInLast10FallKey + i, whitePixelsInLast10Falls [i]);
			DataSaver.SetInt (startSizesInLast10FallKey + i, startSizesInLast10Falls [i]);
		}
		DataSaver.SetInt (fallsWitoutMegapixesKey, fallsWithoutMegapixels);
		DataSaver.SetInt (deathsFromColorBoughtKey, deathsFromColorBought);
		DataSaver.SetInt (maxStartSizeKey, maxStartSize);
		for (int i = 0; i < fallsWithoutBuyAvalibleBonus.Length; i++) {
			DataSaver.SetInt (fallsWithoutBonusBoughtKey + i, fallsWithoutBuyAvalibleBonus [i]);
		}
		// The trophy and mission managers write their own data into the same store before the
		// optional Save. The mission manager is skipped when it is not assigned.
		trophymanager.saveDataForSync ();
		if (missionManager != null) {
			missionManager.save ();
		}
		for (int i = 0; i < startSizeSee.Length; i++) {
			DataSaver.SetInt (startSizeSeeKey + i, startSizeSee [i] ? 1 : 0);
		}
		DataSaver.SetInt (starSizeDisplayedKey, starSizeDisplayed ? 1 : 0);
		DataSaver.SetInt (fbConnecKey, anyConnectedToFB ? 1 : 0);
		DataSaver.SetInt (allMegagemsKey, allMegagems);
		DataSaver.SetInt (boughtMegatokensKey, boughtMegatokens);
		DataSaver.SetInt (boughtShapeCreatorKey, boughtShapeCreator ? 1 : 0);
		DataSaver.SetInt (reviveKey, reviveCount);
		DataSaver.SetInt (usedMegatokenKey, megatokenUsed);
		DataSaver.SetInt (claimedCoinsKey, claimedCoins);
		DataSaver.SetInt (lvl5TearClaimedKey, lvl5TearClaimed);
		DataSaver.SetInt (skillmovesAllKey, skillmovesAll);
		DataSaver.SetInt (versionSaveKey, versionInfo);
		DataSaver.SetInt ("versionInformationsData", versionData);
		DataSaver.SetInt (migrationSaveKey, acceptedMigration ? 1 : 0);
		if (save) {
			DataSaver.Save ();
		}
	}
}
