/*
 * Processes the end of a run and drives the social and server traffic around it. updateDeathStats
 * works through a fixed sequence: it resets per-run screen flags, updates the all-time and weekly
 * bests, fills the pixel wall bar, shifts the ten-fall history, and awards distance coins and
 * megatokens. It then reports scores, checks missions and picks which unlock promo or shop dialog
 * comes next. displayStats turns a rotating index into one localized stats line. sendFBtoDBCo
 * waits while onlineCheckResult is 0, and the version callbacks move it off 0, so askVersionIsOK
 * gates every request not sent with sendAlways.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Prime31;
using UnityEngine;

public partial class StatsManager : MonoBehaviour
{
	/// <summary>
	/// Returns true when this run beat the all-time best or, with Facebook connected and terms
	/// accepted, the weekly best. Every call also increments deathCounter.
	/// </summary>
	public bool updateDeathStats()
	{
		// The connect button appears only when there is no valid Facebook session and the terms
		// are accepted.
		leaderbordsBG.GetComponent<FacebookLeaderboards>().connectButton.gameObject.SetActive(!FacebookAndroid.isSessionValid() && MenuManager.TermsOK);
		missionManager.missionUpdated = false;
		hats.putBack();
		leaderbordsBG.GetComponent<FacebookLeaderboards>().someError = false;
		tickerManager.resetNext();
		// With the terms declined, both ticker flags start true. gcOK is also forced true further
		// down when game services are not authenticated.
		tickerManager.fbOK = !MenuManager.TermsOK;
		tickerManager.gcOK = !MenuManager.TermsOK;
		dataToShow = null;
		friendTextUpdate = 0f;
		missionManager.startMissionUpdating = false;
		showTierRemind = false;
		someTutorialShowed = false;
		bool newHighScore = false;
		deathCounter++;
		setPixelWallProgres();
		// smallScoreInLine counts consecutive runs below scoreLimit. A run at or above the limit
		// resets it, so the scores 5, 5, 50 with a limit of 10 give 1, 2, 0.
		if (coloredPixels < scoreLimit)
		{
			smallScoreInLine++;
		}
		else
		{
			smallScoreInLine = 0;
		}
		// The new score must be strictly greater. Tying the best does not count as a new high
		// score.
		if (coloredPixels > highPixelScore)
		{
			leaderbordsBG.GetComponent<FacebookLeaderboards>().addMeScore(coloredPixels);
			newHighScore = true;
			highPixelScore = coloredPixels;
			highScoreInHighScoreMenu.GetComponent<AplhaBlick>().stopBlick();
			highScoreInHighScoreMenu.reset();
			highScoreInHighScoreMenu.blocked = true;
			highScoreInHighScoreMenu.val = highPixelScore;
			highScoreInMainMenu.texts[0] = string.Format(Language.Get("BEST_ALL_TIME"), highPixelScore);
			highScoreInMainMenu.display();
			if (anyConnectedToFB && MenuManager.TermsOK)
			{
				highScoreInMainMenu.startBlick();
			}
			if (MenuManager.TermsOK)
			{
				tryShareHighscoreOnFacebook();
				twitterButton.gameObject.SetActive(false);
			}
			twitterButton.gameObject.SetActive(false);
		}
		// The reset moment from the leaderboard minus seven days gives the start of the current
		// week. The comparison with MinValue catches the case where no reset time is known.
		DateTime dateTime = leaderbordsBG.GetComponent<FacebookLeaderboards>().when.AddSeconds(leaderbordsBG.GetComponent<FacebookLeaderboards>().resetAfter);
		if (dateTime == DateTime.MinValue)
		{
			dateTime = DateTime.UtcNow;
			// This steps back to Sunday 00:00 UTC, because DayOfWeek counts Sunday as 0, and then
			// forward to Wednesday 08:00. On a Monday at 10:00 that Wednesday is still ahead, so
			// the previous Wednesday is used.
			dateTime -= new TimeSpan((int)dateTime.DayOfWeek, dateTime.Hour, dateTime.Minute, dateTime.Second);
			dateTime += new TimeSpan(3, 8, 0, 0);
			if (dateTime > DateTime.UtcNow)
			{
				dateTime = dateTime.AddDays(-7.0);
			}
		}
		else
		{
			dateTime = dateTime.AddDays(-7.0);
		}
		// A weekly best recorded before the week start is cleared, together with the cached
		// leaderboard position.
		if (dateTime > highWeekPixelTime)
		{
			highWeekPixel = 0;
			lastPosInLeaderboard = -1;
		}
		// The weekly best only moves when Facebook is connected and the terms are accepted.
		// Otherwise highWeekPixel stays at its old or cleared value.
		if (coloredPixels > highWeekPixel && anyConnectedToFB && MenuManager.TermsOK)
		{
			leaderbordsBG.GetComponent<FacebookLeaderboards>().addMeScore(coloredPixels);
			highWeekPixel = coloredPixels;
			highWeekPixelTime = DateTime.UtcNow;
			highScoreInMainMenu.texts[1] = string.Format(Language.Get("BEST_THIS_WEEK"), highWeekPixel);
			highScoreInMainMenu.display();
			highScoreInMainMenu.startBlick();
			// If only the weekly best was beaten, the high score menu shows the weekly value
			// instead of the all-time one.
			if (!newHighScore)
			{
				highScoreInHighScoreMenu.GetComponent<AplhaBlick>().stopBlick();
				highScoreInHighScoreMenu.reset();
				highScoreInHighScoreMenu.blocked = true;
				highScoreInHighScoreMenu.val = highWeekPixel;
				submitFaceBook.messageName = "shareHighscoreOnFacebook";
				twitterButton.GetComponent<tk2dButton>().enabled = true;
				twitterButton.color = Color.white;
				twitterButton.gameObject.SetActive(false);
			}
			newHighScore = true;
		}
		coloredPixelsByColorSchema[ColorManager.aktual] += coloredPixels;
		repaintEndMenu();
		reshowTicker();
		if (!gamecentertextButton.activeSelf)
		{
			friendTextUpdate += 4f;
		}
		if (MenuManager.TermsOK)
		{
			sendMyScore(coloredPixels);
		}
		// This adds the extra multiples of the run's coins. For example, 30 coins with a
		// multiplier of 2 adds 30 more.
		if (gainCoinMultiplier > 1)
		{
			addCoin(coinsInRun * (gainCoinMultiplier - 1));
		}
		paintedPixelsTextInEndscreen.color = Color.black;
		paintedPixelsTextInEndscreen.Commit();
		initPixelWallunlock = false;
		// allColoretPixels already includes this run, so subtracting coloredPixels gives the total
		// before the run. startLevel keeps 9 when no level limit is reached by that total.
		int startLevel = 9;
		int targetLevel = 0;
		for (int i = 0; i < PixelWallMenu.limitToPassLevel.Length; i++)
		{
			// The first loop finds the level the pre-run total sat in and shows its static fill.
			// With limits 100, 300 and a pre-run total of 150, it picks i = 1 with a range of 200
			// and a progress of 50, giving a fill of 0.25.
			if (PixelWallMenu.limitToPassLevel[i] >= allColoretPixels - coloredPixels)
			{
				float levelRange = PixelWallMenu.limitToPassLevel[i] - ((i == 0) ? i : PixelWallMenu.limitToPassLevel[i - 1]);
				float levelProgress = (allColoretPixels - coloredPixels) - ((i == 0) ? i : PixelWallMenu.limitToPassLevel[i - 1]);
				Filler.setFill(levelProgress / levelRange, i);
				int wallNumber = i + 1;
				if (wallNumber > PixelWallMenu.limitToPassLevel.Length)
				{
					wallNumber = PixelWallMenu.limitToPassLevel.Length;
				}
				pixelWallButtonLabel.text = string.Format(Language.Get("PIXEL_WALL_NUM"), wallNumber);
				pixelWallButtonLabel.Commit();
				startLevel = i;
				break;
			}
		}
		// The second loop starts at the pre-run level and animates to the level holding the new
		// total. With limits 100, 300, 600 and totals going from 150 to 320, level 2 fills to
		// 20/300, and the unlock flag is set because the level changed.
		for (int j = startLevel; j < PixelWallMenu.limitToPassLevel.Length; j++)
		{
			if (PixelWallMenu.limitToPassLevel[j] >= allColoretPixels)
			{
				float newLevelRange = PixelWallMenu.limitToPassLevel[j] - ((j == 0) ? j : PixelWallMenu.limitToPassLevel[j - 1]);
				float newLevelProgress = allColoretPixels - ((j == 0) ? j : PixelWallMenu.limitToPassLevel[j - 1]);
				Filler.startFillAnim(newLevelProgress / newLevelRange, j);
				initPixelWallunlock = j != startLevel;
				targetLevel = j;
				break;
			}
		}
		// This branch only handles the case where Filler reports no boost running. It then checks
		// whether the total before the run was already past the last limit: if so the bar is shown
		// full with no unlock, and if not it animates to full and flags an unlock.
		if (!Filler.boosting)
		{
			if (allColoretPixels - coloredPixels > PixelWallMenu.limitToPassLevel[PixelWallMenu.limitToPassLevel.Length - 1])
			{
				Filler.setFill(1f, PixelWallMenu.limitToPassLevel.Length - 1);
				pixelWallButtonLabel.text = string.Format(Language.Get("PIXEL_WALL_NUM"), PixelWallMenu.limitToPassLevel.Length);
				pixelWallButtonLabel.Commit();
				initPixelWallunlock = false;
			}
			else
			{
				Filler.startFillAnim(1f, PixelWallMenu.limitToPassLevel.Length - 1);
				initPixelWallunlock = true;
				targetLevel = 10;
			}
		}
		deathsFromBoughtShape++;
		deathsFromLastBoughtHat++;
		deathsFromColorBought++;
		// This counts falls in which a bonus had an upgrade left and its mission lock already
		// reached. It uses finishedMissions from before this run's mission check.
		for (int k = 0; k < fallsWithoutBuyAvalibleBonus.Length; k++)
		{
			// A bonus counts here while it is below its maximum level and the mission lock for its
			// next level is already met.
			if (gridObjectGenerator.allowedBonuses[k] < BonusItem.maxBonusIndividualLevel[k] && BonusItem.missionLock[k, gridObjectGenerator.allowedBonuses[k]] <= finishedMissions)
			{
				fallsWithoutBuyAvalibleBonus[k]++;
			}
		}
		// The window shifts by one: slots 0 to 8 take the values of 1 to 9, the oldest value is
		// dropped and slot 9 receives this run. Each array needs at least ten entries.
		for (int slot = 0; slot < 9; slot++)
		{
			coinGainedInLast10Falls[slot] = coinGainedInLast10Falls[slot + 1];
			fallStepsInLast10Falls[slot] = fallStepsInLast10Falls[slot + 1];
			shapesPaintedInLast10Falls[slot] = shapesPaintedInLast10Falls[slot + 1];
			whitePixelsInLast10Falls[slot] = whitePixelsInLast10Falls[slot + 1];
		}
		coinGainedInLast10Falls[9] = coinsInRun;
		fallStepsInLast10Falls[9] = fallSteps;
		shapesPaintedInLast10Falls[9] = coloredObjects;
		whitePixelsInLast10Falls[9] = whitePixelsInOneFall;
		if (megaPixelsInRun > 0)
		{
			fallsWithoutMegapixels = 0;
		}
		else
		{
			fallsWithoutMegapixels++;
		}
		float coinDelay = 0f;
		distanceCoinInEndMenu.enabled = false;
		// One distance coin is awarded per 250 meters, where a meter is linesToMeter steps. The
		// count is floored and then multiplied. For example, 2.7 such spans give 2 coins, or 4
		// with a multiplier of 2.
		if (fallSteps >= 250 * linesToMeter)
		{
			distanceCoinInEndMenu.gameObject.SetActive(true);
			int distanceCoins = Mathf.FloorToInt(fallSteps / (250f * linesToMeter));
			addCoin(distanceCoins * gainCoinMultiplier);
			distanceCoinText.text = distanceCoins.ToString("+ #");
			distanceCoinText.Commit();
			// Each mission that is complete adds 4 seconds to the start delay of the coin
			// animation.
			for (int missionIndex = 0; missionIndex < missionManager.mission.Length; missionIndex++)
			{
				if (missionManager.mission[missionIndex] != null && missionManager.mission[missionIndex].isComplete())
				{
					coinDelay += 4f;
				}
			}
			distanceCoinInEndMenu.startMove(76f, 0f, -29f, 0.5f, 1.5f, 2f + coinDelay);
			if (gainCoinMultiplier > 1)
			{
				// With a multiplier active, the double icon is shown when the move callback fires
				// and hidden through backCB.
				distanceCoinInEndMenu.cb += distanceCoinText.transform.FindChild("doubleIco").GetComponent<blickShower>().show;
				distanceCoinInEndMenu.backCB = distanceCoinText.transform.FindChild("doubleIco").GetComponent<blickShower>().hide;
			}
			distanceCoinInEndMenu.GetComponent<tk2dSprite>().color = ColorManager.coloredColor[1, 1];
		}
		// Integer division floors the count of megatoken spans covered by the total fall distance
		// since the last award. The award is skipped while any of the first three mission slots
		// holds a ReviveMission, so the mission array needs at least three slots.
		int newTokens = (fallStepsAll - lastMegatokenGained) / (megatokenMeters * linesToMeter);
		if (newTokens >= 1 && ReviveMission.nextDifficult >= 1 && (missionManager.mission[0] == null || !(missionManager.mission[0] is ReviveMission)) && (missionManager.mission[1] == null || !(missionManager.mission[1] is ReviveMission)) && (missionManager.mission[2] == null || !(missionManager.mission[2] is ReviveMission)))
		{
			// showMegatoken is true only when the award counter has not yet reached one span,
			// which is the first award.
			showMegatoken = lastMegatokenGained < megatokenMeters * linesToMeter;
			megaTokens += newTokens;
			// The counter advances by whole spans only, so the remainder carries over. With a span
			// of 1000, a total of 2500 and a counter of 0, the player gets 2 tokens, the counter
			// becomes 2000 and the leftover 500 counts toward the next token.
			lastMegatokenGained += newTokens * megatokenMeters * linesToMeter;
			tokenDistance.gameObject.SetActive(true);
			tokenDistance.startMove(-76f, 0f, -29f, 0.5f, 1.5f, -1f);
			// Assigning cb with = replaces any earlier callback. The token count on the end screen
			// updates when the move finishes.
			tokenDistance.cb = delegate
			{
				tokensNumEndscreen.text = megaTokens.ToString();
				tokensNumEndscreen.Commit();
			};
			tokenDistance.GetComponent<tk2dSprite>().color = ColorManager.coloredColor[1, 1];
			tokenDistanceText.text = newTokens.ToString("+ #");
			tokenDistanceText.Commit();
		}
		else
		{
			showMegatoken = false;
		}
		// Per-fall records are kept. Only the distance and coin records show a "best" label on the
		// end screen.
		if (fallSteps > bestDistanceInOneFall)
		{
			bestDistanceInOneFall = fallSteps;
			fallBestLabel.gameObject.SetActive(true);
			fallBestLabel.color = ColorManager.coloredColor[1, 1];
		}
		if (coinsInRun > bestCoinInOneFall)
		{
			bestCoinInOneFall = coinsInRun;
			coinBestLabel.gameObject.SetActive(true);
			coinBestLabel.color = ColorManager.coloredColor[1, 1];
		}
		if (coloredObjects > bestColoredObjectsInOneFall)
		{
			bestColoredObjectsInOneFall = coloredObjects;
		}
		if (megaPixelsInRun > bestmegapixelsInOneFall)
		{
			bestmegapixelsInOneFall = megaPixelsInRun;
		}
		if (whitePixelsInOneFall > bestWhitePixelsInOneFall)
		{
			bestWhitePixelsInOneFall = whitePixelsInOneFall;
		}
		if (maxStepsWithoutColoredpixels < maxStepsWithoutColoredpixelsInFall)
		{
			maxStepsWithoutColoredpixels = maxStepsWithoutColoredpixelsInFall;
		}
		if (maxStepsWithoutCollectCoinAll < maxStepsWihtoutCollectCoinInRun)
		{
			maxStepsWithoutCollectCoinAll = maxStepsWihtoutCollectCoinInRun;
		}
		if (bestPaintPixelsByCrash < paintPixelsByCrash)
		{
			bestPaintPixelsByCrash = paintPixelsByCrash;
		}
		if (bestPainObjectByCrash < painObjectByCrash)
		{
			bestPainObjectByCrash = painObjectByCrash;
		}
		if (maxPlayTime < playTime)
		{
			maxPlayTime = playTime;
		}
		if (megaPixelsInRun < 1)
		{
			runsWithoutMegapixel++;
		}
		// Example: three runs without a megapixel and none ever collected turns the dialog on. The
		// second condition needs five runs and a lifetime count between 2 and 9.
		megapixelDialogShow = (runsWithoutMegapixel >= 3 && megapixelAtAll < 1) || (runsWithoutMegapixel >= 5 && megapixelAtAll < 10 && megapixelAtAll > 1);
		if (gameServicesAutenticateResult && MenuManager.TermsOK)
		{
			// The six boards receive, in order: total pixels, this run's pixels, earned coins
			// without bought ones, run coins, meters and deaths. The load afterwards fetches up to
			// 100 social scores centered on the player for the run-pixel board.
			Social.ReportScore(allColoretPixels, leaderboardIds[0], loadScoresOK);
			Social.ReportScore(coloredPixels, leaderboardIds[1], loadScoresOK);
			Social.ReportScore(allGainedCoins - boughtCoins, leaderboardIds[2], loadScoresOK);
			Social.ReportScore(coinsInRun, leaderboardIds[3], loadScoresOK);
			Social.ReportScore(Mathf.FloorToInt(fallSteps / linesToMeter), leaderboardIds[4], loadScoresOK);
			Social.ReportScore(deathCounter, leaderboardIds[5], loadScoresOK);
			PlayGamesPlatform.Instance.LoadScores(leaderboardIds[1], LeaderboardStart.PlayerCentered, 100, LeaderboardCollection.Social, LeaderboardTimeSpan.AllTime, loadGPGSLeaderboard);
		}
		else
		{
			tickerManager.gcOK = true;
		}
		if (musicSet == 1)
		{
			GetComponent<AudioSource>().clip = audioPlay.getMenuMusic();
			GetComponent<AudioSource>().loop = true;
			GetComponent<AudioSource>().Play();
		}
		bonusUnlocked = -1;
		hatsUnlocked = -1;
		trophymanager.finishRun();
		if (firstRun)
		{
			lastGlobalwallSee = DateTime.UtcNow;
		}
		firstRun = false;
		// missionsBefore is taken before checkAllMissions. The unlock loops below use it to find
		// locks with missionsBefore < lock <= finishedMissions, which are the ones crossed in this
		// call.
		int missionsBefore = finishedMissions;
		missionManager.checkAllMissions();
		if (gameServicesAutenticateResult && MenuManager.TermsOK)
		{
			Social.ReportScore(finishedMissions, leaderboardIds[6], loadScoresOK);
		}
		updateShopCounter();
		// The flag is latched. Once a single check completes exactly three missions, it stays
		// true.
		trophymanager.complete3missions = trophymanager.complete3missions || finishedMissions - missionsBefore == 3;
		// Only the first bonus with a crossed lock on any of its remaining levels is promoted. The
		// outer check stops the search after a find.
		for (int bonusIndex = 0; bonusIndex < gridObjectGenerator.allowedBonuses.Length; bonusIndex++)
		{
			if (bonusUnlocked >= 0)
			{
				break;
			}
			for (int level = gridObjectGenerator.allowedBonuses[bonusIndex]; level < BonusItem.maxBonusIndividualLevel[bonusIndex]; level++)
			{
				if (BonusItem.missionLock[bonusIndex, level] > missionsBefore && BonusItem.missionLock[bonusIndex, level] <= finishedMissions)
				{
					bonusUnlocked = bonusIndex;
					promoBox.initBonus(bonusIndex);
					promoBox.repeatShow = true;
					gamecenterText.gameObject.SetActive(false);
					break;
				}
			}
		}
		for (int hatIndex = 0; hatIndex < hats.missionsToUnlock.Length; hatIndex++)
		{
			if (hats.missionsToUnlock[hatIndex] > missionsBefore && hats.missionsToUnlock[hatIndex] <= finishedMissions && !hats.bought[hatIndex])
			{
				hatsUnlocked = hatIndex;
				promoBox.initHat(hatIndex);
				gamecenterText.gameObject.SetActive(false);
				promoBox.repeatShow = true;
				promoBox.isHat = hatIndex;
				break;
			}
		}
		// All crossed shape locks are counted. The first one found is chosen, and each later one
		// replaces it with a one-in-three chance, so a later shape can win.
		shapesUnlocked = 0;
		shapesUnlockedId = -1;
		for (int shapeIndex = 0; shapeIndex < gridObjectGenerator.gridObjects.Count; shapeIndex++)
		{
			if (gridObjectGenerator.gridObjects[shapeIndex].missionToUnlock > 0 && !gridObjectGenerator.gridObjects[shapeIndex].bought && gridObjectGenerator.gridObjects[shapeIndex].missionToUnlock > missionsBefore && gridObjectGenerator.gridObjects[shapeIndex].missionToUnlock <= finishedMissions)
			{
				shapesUnlocked++;
				if (shapesUnlockedId == -1 || UnityEngine.Random.Range(0, 3) == 0)
				{
					shapesUnlockedId = shapeIndex;
				}
			}
		}
		if (shapesUnlocked > 0)
		{
			promoBox.initShape(shapesUnlockedId);
			gamecenterText.gameObject.SetActive(false);
			promoBox.repeatShow = true;
			promoBox.shape = true;
		}
		// A collectible is allowed when none was collected at the start and the current color set
		// has reached its gem limit.
		collectibleAllowed = !collectedOnStart && !(ColorManager.sets[ColorManager.aktual].collectibleCollected < CollectibleItem.GEMLIMIT[ColorManager.aktual]);
		colorUnlocked = -1;
		for (int colorIndex = 0; colorIndex < ColorManager.sets.Length; colorIndex++)
		{
			if (ColorManager.sets[colorIndex].mission > missionsBefore && ColorManager.sets[colorIndex].mission <= finishedMissions && !ColorManager.sets[colorIndex].bought)
			{
				colorUnlocked = colorIndex;
				promoBox.initWorld(colorIndex);
				gamecenterText.gameObject.SetActive(false);
				promoBox.repeatShow = true;
				break;
			}
		}
		trophymanager.saveDataForSync();
		startMissionUpdate = float.MaxValue;
		startSaceCorutine();
		for (int coinTextIndex = 0; coinTextIndex < allCoinsInMenus.Length; coinTextIndex++)
		{
			allCoinsInMenus[coinTextIndex].text = coins.ToString();
			allCoinsInMenus[coinTextIndex].Commit();
		}
		if (MenuManager.TermsOK)
		{
			// Once showFBdialog is set, the condition keeps it set. It also triggers on the first
			// death and on crossing 7, 12 or 21 missions. From 30 on, it triggers when crossing a
			// multiple of ten, for example going from 29 to 31.
			if (!FacebookAndroid.isSessionValid() && (showFBdialog || deathCounter == 1 || (finishedMissions >= 30 && finishedMissions % 10 < 3 && missionsBefore % 10 > 5) || (finishedMissions >= 7 && missionsBefore < 7) || (finishedMissions >= 12 && missionsBefore < 12) || (finishedMissions >= 21 && missionsBefore < 21)))
			{
				showFBdialog = true;
			}
			fbDialogShowed = false;
		}
		showShapeDialog = -1;
		// The shape offer is checked whenever the counter reaches 15, which resets it to 1. The
		// candidate is the last unbought big shape that qualifies.
		if (missionGeneratedFromBougtBigShape >= 15)
		{
			missionGeneratedFromBougtBigShape = 1;
			int boughtBigShapes = 0;
			int candidateShape = -1;
			for (int bigShapeIndex = 0; bigShapeIndex < gridObjectGenerator.sortedObjects[2].Count; bigShapeIndex++)
			{
				if (gridObjectGenerator.sortedObjects[2][bigShapeIndex].bought)
				{
					boughtBigShapes++;
				}
				else if (gridObjectGenerator.sortedObjects[2][bigShapeIndex].missionToUnlock < 0 && allColoretPixels > PixelWallMenu.limitToPassLevel[-gridObjectGenerator.sortedObjects[2][bigShapeIndex].missionToUnlock - 1] || gridObjectGenerator.sortedObjects[2][bigShapeIndex].missionToUnlock >= 0 && (gridObjectGenerator.sortedObjects[2][bigShapeIndex].missionToUnlock <= finishedMissions || candidateShape < 0))
				{
					candidateShape = bigShapeIndex;
				}
			}
			if (boughtBigShapes < 3 && candidateShape >= 0)
			{
				showShapeDialog = gridObjectGenerator.sortedObjects[2][candidateShape].type;
			}
		}
		showHatDialog = -1;
		showBonusDialog = -1;
		lastDeathHatShow++;
		lastDeathBonusShow++;
		// Hat and bonus offers are considered on deaths where deathCounter mod 7 equals the slot.
		// Moving the slot up by one makes the next death match. For example, with a slot of 3,
		// death 10 moves it to 4, so death 11 matches.
		if (deathCounter % 7 == bonusHatDialogShowDeath)
		{
			if (showShapeDialog > 0)
			{
				bonusHatDialogShowDeath = (bonusHatDialogShowDeath + 1) % 7;
			}
			else
			{
				// Bonuses below their maximum level are collected. The most neglected one is the
				// first with the strictly highest count of falls without a purchase, and it stays
				// -1 if every count is 0.
				List<int> availableBonuses = new List<int>(BonusItem.bonusNames.Length);
				int maxFallsWithoutBuy = 0;
				int mostNeglectedBonus = -1;
				for (int availableBonusIndex = 0; availableBonusIndex < BonusItem.bonusNames.Length; availableBonusIndex++)
				{
					if (gridObjectGenerator.allowedBonuses[availableBonusIndex] < BonusItem.maxBonusIndividualLevel[availableBonusIndex])
					{
						availableBonuses.Add(availableBonusIndex);
						if (fallsWithoutBuyAvalibleBonus[availableBonusIndex] > maxFallsWithoutBuy)
						{
							maxFallsWithoutBuy = fallsWithoutBuyAvalibleBonus[availableBonusIndex];
							mostNeglectedBonus = availableBonusIndex;
						}
					}
				}
				int availableHats = 0;
				List<int> lockedHats = new List<int>(hats.names.Length - 1);
				List<int> unlockedHats = new List<int>(hats.names.Length - 1);
				for (int availableHatIndex = 0; availableHatIndex < hats.names.Length; availableHatIndex++)
				{
					if (!hats.bought[availableHatIndex])
					{
						// Hats 9 and 16 also require the pixel wall limits at indices 9 and 10, so
						// limitToPassLevel needs at least eleven entries.
						if ((availableHatIndex != 9 || allColoretPixels >= PixelWallMenu.limitToPassLevel[9]) && (availableHatIndex != 16 || allColoretPixels >= PixelWallMenu.limitToPassLevel[10]))
						{
							availableHats++;
							if (hats.missionsToUnlock[availableHatIndex] > finishedMissions)
							{
								lockedHats.Add(availableHatIndex);
							}
							else
							{
								unlockedHats.Add(availableHatIndex);
							}
						}
					}
				}
				// A hat is offered when it has waited at least as long as the bonus, there are
				// hats left and seven deaths have passed since the last hat offer. When any locked
				// hats remain, a locked hat comes with a one-in-four chance, or always if no
				// unlocked hat remains.
				if ((lastDeathHatShow >= lastDeathBonusShow || availableBonuses.Count == 0) && availableHats > 0 && lastDeathHatShow >= 7)
				{
					lastDeathHatShow = 0;
					if (lockedHats.Count > 0 && (unlockedHats.Count == 0 || UnityEngine.Random.Range(0, 4) == 0))
					{
						showHatDialog = lockedHats[UnityEngine.Random.Range(0, lockedHats.Count)];
					}
					else
					{
						showHatDialog = unlockedHats[UnityEngine.Random.Range(0, unlockedHats.Count)];
					}
				}
				else if ((lastDeathBonusShow >= lastDeathHatShow || availableHats == 0) && availableBonuses.Count > 0 && lastDeathBonusShow >= 7)
				{
					lastDeathBonusShow = 0;
					// When a bonus has gone more than ten falls without a purchase, it is picked
					// with a one-in-four chance. Otherwise a random available bonus is picked.
					if (maxFallsWithoutBuy > 10 && UnityEngine.Random.Range(0, 4) == 0)
					{
						showBonusDialog = mostNeglectedBonus;
					}
					else
					{
						showBonusDialog = availableBonuses[UnityEngine.Random.Range(0, availableBonuses.Count)];
					}
				}
				else
				{
					bonusHatDialogShowDeath = (bonusHatDialogShowDeath + 1) % 7;
				}
			}
		}
		showMissionAnimBG(missionsBefore);
		leaderbordsBG.GetComponent<FacebookLeaderboards>().isShowed = false;
		return newHighScore;
	}

	/// <summary>
	/// Returns num mod 21, or num unchanged when txt is null, so callers can step through the 21
	/// lines. A negative num stays negative after % and ends up on the default text.
	/// </summary>
	public int displayStats(int num, tk2dTextMesh txt)
	{
		if (txt == null)
		{
			return num;
		}
		num %= 21;
		switch (num)
		{
		case 0:
			txt.text = string.Format(Language.Get("STATS_COINS_IN_FALL"), bestCoinInOneFall);
			break;
		case 1:
			txt.text = string.Format(Language.Get("STATS_METERS_IN_FALL"), Mathf.FloorToInt(bestDistanceInOneFall / linesToMeter));
			break;
		case 2:
			txt.text = string.Format(Language.Get("STATS_MEGAPIXEL_IN_FALL"), bestmegapixelsInOneFall);
			break;
		case 3:
			txt.text = string.Format(Language.Get("STATS_PAINTED_SHAPE_FALL"), bestColoredObjectsInOneFall);
			break;
		case 4:
			txt.text = string.Format(Language.Get("STATS_CRASHED_SHAPE_FALL"), bestPainObjectByCrash);
			break;
		case 9:
			txt.text = string.Format(Language.Get("STATS_MISSIONS_COMPLETE"), finishedMissions);
			break;
		case 8:
			txt.text = string.Format(Language.Get("STATS_HIGH_SCORE"), highPixelScore);
			break;
		case 7:
			txt.text = string.Format(Language.Get("STATS_WHITEPIXELS_ALL"), whitePixelsGain);
			break;
		case 6:
			txt.text = string.Format(Language.Get("STATS_WHITE_PIXELS_FALL"), bestWhitePixelsInOneFall);
			break;
		case 5:
			txt.text = string.Format(Language.Get("STATS_NO_PAINT_METERS"), Mathf.FloorToInt(maxStepsWithoutColoredpixels / linesToMeter));
			break;
		case 10:
			txt.text = string.Format(Language.Get("STATS_MISSIONS_SKIPED"), missionsSkiped);
			break;
		case 11:
			txt.text = string.Format(Language.Get("STATS_COINS_ALL"), coinsInAllRuns);
			break;
		case 12:
			txt.text = string.Format(Language.Get("STATS_METERS_ALL"), Mathf.FloorToInt(fallStepsAll / linesToMeter));
			break;
		case 13:
		{
			// Total seconds are split into hours, minutes and seconds. For example, 3725 gives 1,
			// 2 and 5.
			int hours = Mathf.FloorToInt(playAllTime / 3600f);
			int minutes = Mathf.FloorToInt((playAllTime - hours * 3600) / 60f);
			int seconds = Mathf.FloorToInt(playAllTime - hours * 3600 - minutes * 60);
			txt.text = string.Format(Language.Get("STATS_TIME_ALL"), hours, minutes, seconds);
			break;
		}
		case 14:
		{
			int hours = Mathf.FloorToInt(maxPlayTime / 3600f);
			int minutes = Mathf.FloorToInt((maxPlayTime - hours * 3600) / 60f);
			int seconds = Mathf.FloorToInt(maxPlayTime - hours * 3600 - minutes * 60);
			txt.text = string.Format(Language.Get("STATS_TIME_FALL"), hours, minutes, seconds);
			break;
		}
		case 15:
			txt.text = string.Format(Language.Get("STATS_COINS_BOUGHT"), boughtCoins);
			break;
		case 18:
			txt.text = string.Format(Language.Get("STATS_REVIVED"), reviveCount);
			break;
		case 19:
			txt.text = string.Format(Language.Get("STATS_MEGATOKEN_USE"), megatokenUsed);
			break;
		case 17:
			txt.text = string.Format(Language.Get("STATS_WIN_LEADERBOARDS"), firstWeekPos);
			break;
		case 16:
			txt.text = string.Format(Language.Get("STATS_CLAIMED_COINS"), claimedCoins);
			break;
		case 20:
			txt.text = string.Format(Language.Get("DEATH_NO"), deathCounter);
			break;
		default:
			txt.text = "NOT IMPLEMENTED YET";
			break;
		}
		txt.Commit();
		return num;
	}

	public void postTwitterMessage()
	{
	}

	public void shareHighscoreOnTwitter()
	{
	}

	public void twitterLoginSuccesfull(string str)
	{
	}

	public void twitterLoginFailed(string error)
	{
	}

	public void twitterTweetComplete(bool status)
	{
		// Both outcomes re-enable the button and restore its white color.
		if (status)
		{
			twitterButton.GetComponent<tk2dButton>().enabled = true;
			twitterButton.color = Color.white;
		}
		else
		{
			twitterButton.GetComponent<tk2dButton>().enabled = true;
			twitterButton.color = Color.white;
		}
	}

	public void twitterPostFailed(string error)
	{
		dialog.initDialog(Language.Get("TWITTER_MESSAGE_FAIL"), Language.Get("OK"), string.Empty);
		twitterButton.GetComponent<tk2dButton>().enabled = true;
		twitterButton.color = Color.white;
	}

	public void twitterPostSuccesfull(object o)
	{
		twitterButton.GetComponent<tk2dButton>().enabled = true;
		twitterButton.color = Color.white;
	}

	/// <summary>
	/// Resetting the check to 0 makes pending sends wait. The request carries version 1 and an MD5
	/// signature of that version with a fixed suffix. sendAlways lets this request skip the wait on
	/// the check it performs itself.
	/// </summary>
	public void askVersionIsOK()
	{
		onlineCheckResult = 0;
		WWWForm form = new WWWForm();
		int version = 1;
		form.AddField("version", version);
		StartCoroutine(sendFBtoDBCo("https://game-backend.example/mega-dead-pixel/db-interface.php?action=11&signature=" + FacebookLeaderboards.getMD5(version.ToString() + "SIGNATURE_SALT"), form, versionCallbackOK, versionCallbackFailed, 0, true));
	}

	/// <summary>
	/// Results: 0 pending, 1 up to date, 2 update needed, 3 check failed. sendFBtoDBCo drops
	/// requests only on 2.
	/// </summary>
	public void versionCallbackOK(object obj)
	{
		// A reply without the update key counts as a failed check, so queued requests still go out.
		onlineCheckResult = 3;
		if (obj is Dictionary<string, object>)
		{
			Dictionary<string, object> dictionary = (Dictionary<string, object>)obj;
			if (dictionary.ContainsKey("need-to-update"))
			{
				// Only a long value of 0 counts as up to date. Any other value or type opens the
				// update dialog.
				if (dictionary["need-to-update"] is long && (long)dictionary["need-to-update"] == 0)
				{
					onlineCheckResult = 1;
				}
				else
				{
					onlineCheckResult = 2;
					// The game is paused before the dialog only in the GAME menu and while
					// showTutorial is set.
					if (menuManager.activeMenu == MenuManager.menus.GAME && showTutorial)
					{
						menuManager.gameManager.pauseGame();
					}
					dialog.initDialog(Language.Get("WRONG_VERSION"), Language.Get("UPDATE_APP"), Language.Get("CONTINUE"), delegate
					{
						// The update button sets askversionAlways and opens the store link.
						menuManager.askversionAlways = true;
						Application.OpenURL("market://details?id=com.zalrizo.megadeadpixel.android.rowgplay");
					}, 0, string.Empty, null, 0, string.Empty, -101);
				}
			}
		}
	}

	public void versionCallbackFailed(string str, int num)
	{
		Debug.LogError("VERSION ERROR: " + str);
		onlineCheckResult = 3;
	}

	/// <summary>
	/// A coroutine that yields false and sends nothing while the terms are declined. Unless
	/// sendAlways is set, it polls every half second until the version check leaves 0, and it gives
	/// up on 2.
	/// </summary>
	public IEnumerator sendFBtoDBCo(string adres, WWWForm form, Action<object> Json = null, Action<string, int> errorCallback = null, int score = 0, bool sendAlways = false)
	{
		if (!MenuManager.TermsOK)
		{
			yield return false;
			yield break;
		}
		if (!sendAlways)
		{
			while (onlineCheckResult == 0)
			{
				yield return new WaitForSeconds(0.5f);
			}
			if (onlineCheckResult == 2)
			{
				yield break;
			}
		}
		if (serverAddress != null)
		{
			// The override keeps the query from the first '?' onward. For example, a server "S"
			// with "X?action=5" gives "S?action=5", so adres must contain '?'.
			adres = serverAddress + adres.Substring(adres.IndexOf('?'));
		}
		WWW w = new WWW(adres, form);
		yield return w;
		// On an error, the error callback receives the error text and score, and the pixel wall
		// menu is told that a load failed. Success passes the decoded reply of the Prime31 JSON
		// parser to the Json callback.
		if (w.error != null && w.error.Length > 0)
		{
			if (errorCallback != null)
			{
				if (w.error != null && w.error != string.Empty)
				{
					errorCallback(w.error, score);
				}
				else
				{
					errorCallback("unknow error", score);
				}
			}
			menuManager.pixelWallMenu.GetComponent<PixelWallMenu>().errorDuringDataLoad("www send () - www error");
		}
		else if (Json != null)
		{
			Json(Prime31.Json.jsonDecode(w.text));
		}
		yield return true;
	}

	public void collectFBcoins()
	{
		// The pending friend coins are credited and then zeroed, and the claim time is stamped, so
		// the same amount is not added twice.
		addCoin(fbCoinsToClaim, false);
		lastFBAddCoins = DateTime.UtcNow;
		fbCoinsToClaim = 0;
		leaderbordsBG.GetComponent<FacebookLeaderboards>().hideFriendsCoinBox();
	}
}
