/*
 * Connects the game to its external services: Facebook friend scores and sharing, Google Play
 * billing, and Google Play Games sign-in and leaderboards. Store events subscribed in initInApps
 * lead into getInventoryOK and inAppBuy. Owned unlocks are applied directly, and consumables are
 * credited only in inAppConsumeOK. Leaderboard replies fill tickerManager's two player lists, and
 * fbOK and gcOK mark each source as finished whether or not it succeeded. reshowTicker then
 * chooses between a friend's score, a Facebook prompt and the promo box.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using Prime31;
using System;
using AssemblyCSharp;

public partial class StatsManager : MonoBehaviour {

    /// <summary>
    /// Rebuilds the Facebook ticker list from a Graph scores reply. With no error and a known own
    /// id, friends are added with their scores, and the player is added as "I". With no own id yet,
    /// getMe runs instead and requests scores again once it has one. A reply or data field of the
    /// wrong type returns early. Every other path ends by resorting the list and setting fbOK.
    /// </summary>
    public void scoreRetrived(string str, object obj) {
        if (str == null || str == string.Empty) {
            if (facebookUserId != null) {
                if (!(obj is Dictionary<string, object>)) { return; }
                tickerManager.facebookPlayers.Clear();
                tickerManager.meFacebookPos = 0;
                Dictionary<string, object> response = (Dictionary<string, object>)obj;
                if (response.ContainsKey("data")) {
                    if (!(response["data"] is List<object>)) { return; }
                    List<object> datas = (List<object>)response["data"];
                    foreach (object data in datas) {
                        if (!(data is Dictionary<string, object>)) { continue; }
                        Dictionary<string, object> scoreData = (Dictionary<string, object>)data;
                        string fbId = string.Empty;
                        string fbName = string.Empty;

                        if (scoreData.ContainsKey("user")) {
                            if (!(scoreData["user"] is Dictionary<string, object>)) { continue; }
                            Dictionary<string, object> scoreUser = (Dictionary<string, object>)scoreData["user"];
                            if (scoreUser.ContainsKey("name")) {
                                fbName = scoreUser["name"].ToString();
                            }
                            if (scoreUser.ContainsKey("id")) {
                                fbId = scoreUser["id"].ToString();
                            }
                        }

                        if (fbId != facebookUserId) {
                            // Friends whose score is missing or not a long are skipped, and scores
                            // are cast to int.
                            if (scoreData.ContainsKey("score") && scoreData["score"] is long) {
                                long scr = (long)scoreData["score"];
                                tickerManager.addFacebookPLayer(fbName, (int)scr, false);
                            }
                        } else {
                            if (scoreData.ContainsKey("score")) {
                                // The player's own entry is added even when its score is not a
                                // long, as 0, so the local best is reposted.
                                long myScore = 0;
                                if (scoreData["score"] is long) {
                                    myScore = (long)scoreData["score"];
                                }
                                tickerManager.addFacebookPLayer("I", (int)myScore, true);
                                // For example, a stored 1200 against a local best of 1500 posts
                                // 1500 when the session has publish permission. The post's result
                                // is ignored.
                                if (myScore < highPixelScore) {
                                    if (FacebookAndroid.isSessionValid()) {
                                        List<object> permissions = FacebookAndroid.getSessionPermissions();
                                        if (permissions.Contains("publish_actions")) {
                                            Facebook.instance.postScoreWithoutAppAcessToken(highPixelScore, (ok, str2) => {


                                            });
                                        }
                                    }
                                }

                            }

                        }

                    }
                }
            } else {
                getMe();
            }
        }
        tickerManager.resortFB(highPixelScore);
        tickerManager.fbOK = true;
    }

    /// <summary>
    /// Scores are requested only with a valid session and accepted terms. Otherwise the Facebook
    /// list is emptied and marked done at once, so the ticker goes on without it.
    /// </summary>
    public void getFacebookScores() {
        if (FacebookAndroid.isSessionValid() && MenuManager.TermsOK) {
            Facebook.instance.getScores("YOUR_FACEBOOK_APP_ID", scoreRetrived);
        } else {
            tickerManager.facebookPlayers.Clear();
            tickerManager.meFacebookPos = 0;
            tickerManager.fbOK = true;
        }
    }

    /// <summary>
    /// Reached from the submit button and from session-open and reauthorization events. It first
    /// drops every subscription that can lead here, then subscribes tryShareHighscoreOnFacebook for
    /// a later permission grant. With publish permission it posts at once. With a session but no
    /// permission it asks for permission and subscribes failReauth. With no session it opens the
    /// login reminder, whose cancel string restores the button's message.
    /// </summary>
    public void shareHighscoreOnFacebook() {
        // The button's message is blanked here and restored by scoreCallback, failReauth and
        // failLogin when sharing fails.
        submitFaceBook.messageName = string.Empty;
        FacebookManager.sessionOpenedEvent -= shareHighscoreOnFacebook;
        FacebookManager.loginFailedEvent -= failLogin;
        FacebookManager.reauthorizationSucceededEvent -= shareHighscoreOnFacebook;
        FacebookManager.reauthorizationFailedEvent -= failReauth;

        FacebookManager.reauthorizationSucceededEvent += tryShareHighscoreOnFacebook;

        if (FacebookAndroid.isSessionValid()) {
            List<object> permissions = FacebookAndroid.getSessionPermissions();
            if (permissions.Contains("publish_actions")) {
                //Share highscore
                Facebook.instance.postScoreWithoutAppAcessToken(highPixelScore, scoreCallback);
                facebookLoginInProgres = false;
                facebookTryLogin = false;
            } else {
                FacebookManager.reauthorizationFailedEvent += failReauth;
                StartCoroutine(facebookGetPublisshActionwaitStart());
            }

        } else {
            dialog.initFacebookReminder(facebookLoginConfirmed, facebookLoginNotconfirmed, false, anyConnectedToFB);
            dialog.cancelStr = "shareHighscoreOnFacebook";
        }
    }

    /// <summary>
    /// Permission refused: removes the share subscriptions, restores the button's message, shows
    /// the failure dialog and refreshes the options button. It also subscribes getMe to the next
    /// session open.
    /// </summary>
    public void failReauth(Prime31.P31Error error) {
        FacebookManager.sessionOpenedEvent += getMe;
        FacebookManager.reauthorizationFailedEvent -= failReauth;
        FacebookManager.reauthorizationSucceededEvent -= shareHighscoreOnFacebook;
        facebookLoginInProgres = false;
        facebookTryLogin = false;
        submitFaceBook.messageName = "shareHighscoreOnFacebook";
        dialog.initDialog(Language.Get("FACEBOOK_PREMISSION_FAILED"), Language.Get("OK"));
        menuManager.optionsMenu.GetComponent<OptionsMenu>().updateFacebookButton();
        FacebookManager.reauthorizationSucceededEvent -= tryShareHighscoreOnFacebook;
    }

    public void preFBlogin() {
    }

    /// <summary>
    /// Login failed: removes the handlers facebookLoginConfirmed subscribed plus the pending share
    /// retry, restores the button's message and shows the failure dialog.
    /// </summary>
    public void failLogin(Prime31.P31Error error) {
        FacebookManager.loginFailedEvent -= failLogin;
        FacebookManager.sessionOpenedEvent -= shareHighscoreOnFacebook;
        FacebookManager.sessionOpenedEvent -= logInFacebook;
        FacebookManager.reauthorizationSucceededEvent -= tryShareHighscoreOnFacebook;

        facebookLoginInProgres = false;
        facebookTryLogin = false;
        submitFaceBook.messageName = "shareHighscoreOnFacebook";
        dialog.initDialog(Language.Get("FACEBOOK_LOGIN_FAILED"), Language.Get("OK"));
        menuManager.optionsMenu.GetComponent<OptionsMenu>().updateFacebookButton();
    }


    public void getInappproducts() {
        // inAppQuerry prevents overlapping queries, and getInventoryOK and getInventoryFail clear
        // it. Before billing is confirmed, GoogleIABManager.myQuerryInventoryFail is called
        // instead of querying the store.
        if (inAppQuerry) { return; }
        inAppQuerry = true;
        if (initFail == true) {
            GoogleIABManager.myQuerryInventoryFail();
        } else {
            GoogleIAB.queryInventory(buyCoinButton.INAPP_NAMES);
        }

    }

    /// <summary>
    /// Inits the in apps.
    /// </summary>
    public void initInApps() {
        // Every handler is subscribed before init, so the billing-supported event that follows
        // init reaches billingOK, which starts the product query.
        GoogleIABManager.billingNotSupportedEvent += billingFail;
        GoogleIABManager.billingSupportedEvent += billingOK;

        GoogleIABManager.purchaseFailedEvent += inAppFail;
        GoogleIABManager.purchaseSucceededEvent += inAppOK;

        GoogleIABManager.queryInventoryFailedEvent += getInventoryFail;
        GoogleIABManager.queryInventorySucceededEvent += getInventoryOK;

        GoogleIABManager.consumePurchaseFailedEvent += inAppConsumeFail;
        GoogleIABManager.consumePurchaseSucceededEvent += inAppConsumeOK;

        GoogleIAB.init(inAppKey);

    }

    public void billingOK() {
        initFail = false;
        getInappproducts();

    }

    public void billingFail(string error) {
    }

    /// <summary>
    /// Finds the purchase's index in INAPP_NAMES. Indices 4, 9 and 10 are permanent unlocks: the
    /// coin doubler, the shape creator and the no-offer flag. Each one refreshes whichever menu is
    /// open. Every other product is sent to consumption, and its reward is granted only in
    /// inAppConsumeOK. An id not in the list is only logged.
    /// </summary>
    public void inAppBuy(GooglePurchase gp) {
        for (int i = 0; i < buyCoinButton.INAPP_NAMES.Length; i++) {

            if (gp.productId == buyCoinButton.INAPP_NAMES[i]) {
                if (i == 4) {
                    bool firstDouble = true;
                    if (gainCoinMultiplier > 1) {
                        firstDouble = false;
                    }

                    gainCoinMultiplier = 2;
                    if (promoBox.checkIsBought != null) { promoBox.checkIsBought(); }
                    if (menuManager.activeMenu == MenuManager.menus.shopCoins) { menuManager.coinShopMenu.GetComponent<BuyCoinMenu>().prepareDraw(); }
                    // The doubler saves whenever the coin shop or end screen is open, even if it
                    // was already owned.
                    if (menuManager.activeMenu == MenuManager.menus.shopCoins || menuManager.activeMenu == MenuManager.menus.endGameMenu) {
                        menuManager.showWaiting(false);
                        savePrefs(true);
                    }
                    return;
                } else if (i == 9) {
                    bool firstCreator = true;
                    if (boughtShapeCreator) {
                        firstCreator = false;
                    }
                    boughtShapeCreator = true;
                    if (menuManager.activeMenu == MenuManager.menus.shapeCreator) {
                        menuManager.shapeCreator.GetComponent<ShapeCreator>().preparDraw();
                        menuManager.shapeCreator.GetComponent<ShapeCreator>().reset();
                    }
                    // The save and the hiding of the wait indicator happen only on the first
                    // grant. getInventoryOK replays every owned purchase through here, and those
                    // replays do not save again.
                    if (firstCreator) {
                        menuManager.showWaiting(false);
                        savePrefs(true);
                    }
                    return;
                } else if (i == 10) {
                    bool first = true;
                    if (buyNoOffer) {
                        first = false;
                    }

                    buyNoOffer = true;
                    if (promoBox.checkIsBought != null) { promoBox.checkIsBought(); }
                    if (menuManager.activeMenu == MenuManager.menus.shopMain) { menuManager.shopMainMenu.GetComponent<ShopMain>().prepareDraw(); }
                    if (menuManager.activeMenu == MenuManager.menus.mainMenu) { menuManager.mainMenu.GetComponent<MainMenuUpdater>().reshowButton(0f, false); }

                    if (first) {
                        menuManager.showWaiting(false);
                        savePrefs(true);
                    }
                    return;
                }
                // Credit waits for consume success, so a failed consume grants nothing.
                GoogleIAB.consumeProduct(gp.productId);
                return;
            }


        }
        Debug.Log("INAPP ERROR: NO IDENTIFIER FOUND");
    }

    /// <summary>
    /// Stores the price list, redraws any open price screen and replays owned purchases through
    /// inAppBuy. It then updates the saving for the doubler and the shape creator. The first price
    /// seen in a currency, in micros, is kept as the base, and savePrefs persists it. Later prices
    /// in that currency become a percent saving: a stored 2,000,000 and a current 1,500,000 give
    /// 25. A new currency or an unparsable stored price resets the base and sets the saving to 0. A
    /// higher current price gives a negative saving, which ShapeCreator does not display.
    /// </summary>
    public void getInventoryOK(List<GooglePurchase> pList, List<GoogleSkuInfo> infoList) {
        inAppQuerry = false;
        inAppProducts = infoList;
        if (menuManager.activeMenu == MenuManager.menus.shopCoins) {
            menuManager.coinShopMenu.GetComponent<BuyCoinMenu>().drawCost();
        }
        if (menuManager.activeMenu == MenuManager.menus.megaToken) {
            menuManager.megatokenMenu.GetComponent<megatokenMenu>().drawCost();
        }
        foreach (GooglePurchase val in pList) {
            inAppBuy(val);
        }
        foreach (GoogleSkuInfo val in infoList) {
            if (val.productId == buyCoinButton.INAPP_NAMES[4]) {
                if (coinDoublerCurrencyCode == val.priceCurrencyCode) {
                    long storedCost = -1;
                    if (!long.TryParse(coinDoublerCost, out storedCost)) {
                        coinDoublerCurrencyCode = val.priceCurrencyCode;
                        coinDoublerCost = val.priceAmountMicrosInt.ToString();
                        coinDoublerSave = 0;
                    } else {

                        if (val.priceAmountMicrosInt < 0) {
                            coinDoublerSave = 0;
                        } else {
                            coinDoublerSave = Mathf.RoundToInt(100f * (((float)(storedCost - val.priceAmountMicrosInt)) / ((float)storedCost)));
                        }
                    }
                } else {
                    coinDoublerCurrencyCode = val.priceCurrencyCode;
                    coinDoublerCost = val.priceAmountMicrosInt.ToString();
                    coinDoublerSave = 0;
                }
            }
            if (val.productId == buyCoinButton.INAPP_NAMES[9]) {
                if (shapeCreatorCurrencyCode == val.priceCurrencyCode) {
                    long storedCost = -1;
                    if (!long.TryParse(shapeCreatorCost, out storedCost)) {
                        shapeCreatorCurrencyCode = val.priceCurrencyCode;
                        shapeCreatorCost = val.priceAmountMicrosInt.ToString();
                        shapeCreatorSave = 0;
                    } else {

                        if (val.priceAmountMicrosInt < 0) {
                            shapeCreatorSave = 0;
                        } else {
                            shapeCreatorSave = Mathf.RoundToInt(100f * (((float)(storedCost - val.priceAmountMicrosInt)) / ((float)storedCost)));
                        }
                    }
                } else {
                    shapeCreatorCurrencyCode = val.priceCurrencyCode;
                    shapeCreatorCost = val.priceAmountMicrosInt.ToString();
                    shapeCreatorSave = 0;
                }
            }


        }
        if (menuManager.activeMenu == MenuManager.menus.mainMenu) { menuManager.mainMenu.GetComponent<MainMenuUpdater>().reshowButton(0f, false); }
    }

    /// <summary>
    /// Only releases the query guard, so a later getInappproducts can query again.
    /// </summary>
    public void getInventoryFail(string error) {
        inAppQuerry = false;
    }

    public void inAppOK(GooglePurchase inApp) {
        inAppBuy(inApp);
    }

    public void inAppFail(string error) {
        menuManager.showWaiting(false);
        dialog.initDialog(Language.Get("PURCHASE_FAILED"), Language.Get("OK"));
    }

    /// <summary>
    /// Credits a consumed product by its index. Indices below 4 add COINST_TO_BUY coins to the
    /// balance and to boughtCoins. Indices above 4 add megatokenMenu.count[i - 5] tokens, so index
    /// 6 uses count[1]. Index 4 only logs. Open token counters are refreshed, then it thanks the
    /// player, saves and plays the purchase sound.
    /// </summary>
    public void inAppConsumeOK(GooglePurchase gp) {

        Debug.Log("PURCHASE CONSUMED: " + gp.productId + " state: " + gp.purchaseState);
        for (int i = 0; i < buyCoinButton.INAPP_NAMES.Length; i++) {
            if (gp.productId == buyCoinButton.INAPP_NAMES[i]) {
                if (i == 4) {
                    Debug.Log("CONSUME COIN DOUBLER!!!");
                    return;
                }
                if (i < 4) {
                    addCoin(buyCoinButton.COINST_TO_BUY[i], false);
                    boughtCoins += buyCoinButton.COINST_TO_BUY[i];
                }
                if (i > 4) {
                    megaTokens += megatokenMenu.count[i - 5];
                    if (menuManager.activeMenu == MenuManager.menus.megaToken) {
                        menuManager.megatokenMenu.GetComponent<megatokenMenu>().tokenCount.text = megaTokens.ToString();
                        menuManager.megatokenMenu.GetComponent<megatokenMenu>().tokenCount.Commit();
                    }

                    boughtMegatokens += megatokenMenu.count[i - 5];
                    if (tokensNumEndscreen.gameObject.activeSelf) {
                        tokensNumEndscreen.text = megaTokens.ToString();
                        tokensNumEndscreen.Commit();
                    }
                }
                dialog.initDialog(Language.Get("PURCHASE_THANKS"), Language.Get("OK"));
                savePrefs(true);
                if (menuManager.pause.gameObject.activeSelf) {
                    menuManager.showWaiting(false);
                }
                audioPlay.playBoughtCoins();
                return;
            }

        }
        // An unknown product still hides the wait indicator while the pause object is active.
        if (menuManager.pause.gameObject.activeSelf) {
            menuManager.showWaiting(false);
        }
        Debug.Log("INAPP CONSUME ERROR: PRODUCTID NOT FOUND");
    }

    public void inAppConsumeFail(string error) {
        if (menuManager.pause.gameObject.activeSelf) {
            menuManager.showWaiting(false);
            dialog.initDialog(Language.Get("PURCHASE_FAILED"), Language.Get("OK"));
        }
    }


    public void showNotImplementedDialog() {
        dialog.initDialog("NOT ALLOWED IN\nTHE TEST BUILD", "OK");
    }

    //GOOGLE PLAY SERVICES




    public void initGameServices() {

        // The true argument requests a silent sign-in, and the result arrives in gpgsAutenticate.
        GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(gpgsAutenticate, true);

    }

    /// <summary>
    /// Interactive sign-in. It is flagged as manual, so gpgsAutenticate shows a failure dialog only
    /// for attempts the player started.
    /// </summary>
    public void playGameServicesLogIn(int num, string str) {
        if (!gameServicesAutenticateResult) {

            playGameServicesManualConnect = true;
            GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(gpgsAutenticate,false);
        }
    }

    public void playGameServicesLoginOut() {
        // Ignored while the options menu is blocking clicks. When signed in, the dialog's callback
        // signs out and refreshes the options button; otherwise the player is offered a connect
        // dialog.
        if (menuManager.optionsMenu.GetComponent<OptionsMenu>().allowClick == false) { return; }
        if (gameServicesAutenticateResult) {
            dialog.initDialog(Language.Get("G+_OUT"), Language.Get("NOPE"), Language.Get("YES"),null,0,string.Empty,delegate(int num,string str) {
                GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
                gameServicesAutenticateResult = false;
                if (OptionsMenu._instance != null) { OptionsMenu._instance.updatePlayGameServicesButton(); }


            });

        } else {
            dialog.initDialogW2(Language.Get("G+_TEXT"), Language.Get("GOOGLE+"), Language.Get("CONNECT"), playGameServicesLogIn, 0, string.Empty, Language.Get("NO"));
        }
    }

    public void revealTrophyOK(string str) {
    }

    public void revealTrophyFail(string error1, string error2) {
    }

    public void licenseCheckFailedEvent() {
    }

    /// <summary>
    /// Records the result, refreshes the options button and shows a failure dialog only for manual
    /// attempts, clearing the manual flag either way. On success it stores the player id, loads up
    /// to 100 social, player-centred, all-time scores for leaderboards 1, 3 and 4, and then loads
    /// achievements.
    /// </summary>
    public void gpgsAutenticate(bool state) {

        gameServicesAutenticateResult = state;

        if (OptionsMenu._instance != null) {
            OptionsMenu._instance.updatePlayGameServicesButton();
            if (playGameServicesManualConnect && state == false) {
                OptionsMenu._instance.stats.dialog.initDialog(Language.Get("PLAYGAMESERVICES_FAIL"), Language.Get("OK"));
            }
        }
        playGameServicesManualConnect = false;

        if (state) {
            gameServicesId = Social.localUser.id;
            GooglePlayGames.PlayGamesPlatform.Instance.LoadScores(leaderboardIds[1], GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered, 100, GooglePlayGames.BasicApi.LeaderboardCollection.Social, GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime, loadGPGSLeaderboard);
            GooglePlayGames.PlayGamesPlatform.Instance.LoadScores(leaderboardIds[3], GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered, 100, GooglePlayGames.BasicApi.LeaderboardCollection.Social, GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime, loadGPGSLeaderboard);
            GooglePlayGames.PlayGamesPlatform.Instance.LoadScores(leaderboardIds[4], GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered, 100, GooglePlayGames.BasicApi.LeaderboardCollection.Social, GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime, loadGPGSLeaderboard);

            trophymanager.loadGPGSachievements();

        }

    }


    void loadGPGSLeaderboard(GooglePlayGames.BasicApi.LeaderboardScoreData obj) {

        // Statuses at or above Success, such as a stale success, count as loaded.
        if (obj.Status >= GooglePlayGames.BasicApi.ResponseStatus.Success) {
            // For the per-run pixel board: clears the ticker list, reports the local best if the
            // board holds less, and resolves names with LoadUsers before adding entries.
            if (obj.Id == leaderboardIds[1]) {
                tickerManager.gamecenterPlayers.Clear();
                tickerManager.meGamecenterPos = 0;
                List<string> userIds = new List<string>();
                foreach (UnityEngine.SocialPlatforms.IScore sc in obj.Scores) {
                    userIds.Add(sc.userID);
                }
                if (obj.PlayerScore.value < highPixelScore) {
                    UnityEngine.Social.ReportScore(highPixelScore, leaderboardIds[1], loadScoresOK);
                }
                UnityEngine.Social.LoadUsers(userIds.ToArray(), delegate(UnityEngine.SocialPlatforms.IUserProfile[] profiles) {
                    bool haveme = false;
                    // Entries without a matching profile are dropped, except the player's own,
                    // which is added as "me". If the player is not on the board at all, a 0 entry
                    // keeps them in the list.
                    foreach (UnityEngine.SocialPlatforms.IScore sc in obj.Scores) {
                        haveme |= sc.userID == gameServicesId;

                        string userName = string.Empty;
                        bool userFound = false;
                        for (int i = 0; i < profiles.Length && !userFound; i++) {
                            if (profiles[i].id == sc.userID) {
                                userName = profiles[i].userName;
                                userFound = true;
                            }
                        }
                        if (userFound) {
                            tickerManager.addGamecenterWithName((int)sc.value, sc.userID == gameServicesId, userName);
                        } else {
                            if (sc.userID == gameServicesId) {
                                tickerManager.addGamecenterWithName((int)sc.value, true, "me");
                            }
                        }
                    }
                    if (!haveme) {
                        tickerManager.addGamecenterWithName(0, true, "me");
                    }
                    tickerManager.resortGC(highPixelScore);
                    tickerManager.gcOK = true;


                });

            } else if (obj.Id == leaderboardIds[3]) {
                if (obj.PlayerScore.value < bestCoinInOneFall) {
                    UnityEngine.Social.ReportScore(bestCoinInOneFall, leaderboardIds[3], loadScoresOK);
                }
            } else if (obj.Id == leaderboardIds[4]) {
                // Distance is stored in lines: 1000 lines with linesToMeter 4 reports 250 m. The
                // integer division already rounds down.
                int bestMeters = Mathf.FloorToInt(bestDistanceInOneFall / linesToMeter);
                if (obj.PlayerScore.value < bestMeters) {
                    UnityEngine.Social.ReportScore(bestMeters, leaderboardIds[4], loadScoresOK);
                }
            }
        } else {
            // A failed pixel-board load still resorts the list and sets gcOK, so the ticker is not
            // left waiting on this source.
            if (obj.Id == leaderboardIds[1]) {
                tickerManager.resortGC(highPixelScore);
                tickerManager.gcOK = true;
            }
        }
    }

    public void reloadAchievementsOK(string str) {
    }
    public void reloadAchievementsFail(string error) {
    }

    public void loadScoresOK(bool ok) {
    }

    /// <summary>
    /// Dialog callback for the sensitivity hint: marks the hint as shown. Button 0 sets
    /// startMissionUpdate, and any other button opens the options menu.
    /// </summary>
    public void goToOptions(int i, string str) {
        sensitivityDialogShowed = true;
        if (i == 0) {
            startMissionUpdate = 0.5f;
        } else {
            menuManager.initOptionsMenu();
        }
    }

    /// <summary>
    /// Slides the ticker line in from beyond the left edge to x 10 and fills it from dataToShow. A
    /// name longer than 10 characters in French, Spanish or Italian, or 20 in other languages,
    /// moves the score to a new line. '#' and '^' in the name are doubled, and PIXEL is used for
    /// scores of 1 or less.
    /// </summary>
    public void tickerCallback() {
        if (dataToShow == null) { return; }
        TransformXMove last = gamecenterText.GetComponent<TransformXMove>();
        last.baseXpos = -(menuManager.gameManager.cam.ScaledResolution.x + 100f);
        last.targetXpos = 10f;
        last.offXpos = 0f;
        last.callBack = null;
        last.reset();
        last.start();

        LanguageCode lansel = Language.CurrentLanguage();
        char nl = (dataToShow.name.Length) > ((lansel == LanguageCode.FR || lansel == LanguageCode.ES || lansel == LanguageCode.IT) ? 10 : 20) ? '\n' : ' ';
        gamecenterText.text = string.Format(Language.Get("ENDSCREEN_SOCIAL_TEXT1"), dataToShow.name.ToUpper().Replace("#", "##").Replace("^","^^"), nl, AssemblyCSharp.Mission.addColorSymbols(dataToShow.score.ToString()), Language.Get(dataToShow.score > 1 ? "PIXELS" : "PIXEL"));
        gamecenterText.color = new Color(0f, 0f, 0f, 0.5f);
        gamecenterText.Commit();
        gamecenterText.gameObject.SetActive(true);
        gamecenterTextIco.spriteId = tickerManager.isLastFB() ? 134 : 118;
        Vector3 fbpos = gamecenterTextIco.transform.localPosition;
        // Puts the icon 20 units left of the centred text's left edge.
        fbpos.x = -gamecenterText.myLineWidth / 2 - 20;
        gamecenterTextIco.transform.localPosition = fbpos;
        gamecentertextButton.SetActive(false);
    }

    public void hideSignIntoFacebookButton() {
        // Swaps the sign-in prompt for the invite text, but only while the prompt button is
        // visible and still shows the sign-in text.
        if (gamecentertextButton.activeSelf && gamecenterText.text == Language.Get("SIGN_FACEBOOK")) {
            gamecenterText.text = Language.Get("INVITE_FRIENDS");
            gamecenterText.color = Color.white;
            gamecenterText.Commit();
            Vector3 fbpos = gamecenterTextIco.transform.localPosition;
            fbpos.x = -gamecenterText.myLineWidth / 2 - 20;
            gamecenterTextIco.transform.localPosition = fbpos;
        }

    }

    /// <summary>
    /// Returns true only when a new entry starts showing. An active promo box hides the ticker.
    /// While neither source is finished and nothing is showing, a Facebook prompt appears only with
    /// accepted terms, no online global board data, and a valid session with a known user id.
    /// </summary>
    public bool reshowTicker() {
        if (promoBox.gameObject.activeSelf) {
            gamecenterText.gameObject.SetActive(false);
            return false;
        }
        if (!tickerManager.fbOK && !tickerManager.gcOK && !gamecenterText.gameObject.activeSelf) {
            if (MenuManager.TermsOK) {
                if (leaderbordsBG.GetComponent<FacebookLeaderboards>().data.Count > 0 && (!leaderbordsBG.GetComponent<FacebookLeaderboards>().offlineLDB) ||
                    (FacebookAndroid.isSessionValid() && (facebookUserId == null || facebookUserId == string.Empty)
                    || (!FacebookAndroid.isSessionValid()))) {
                    gamecentertextButton.SetActive(false);
                    return false;
                }
                gamecenterText.text = FacebookAndroid.isSessionValid() ? Language.Get("INVITE_FRIENDS") : Language.Get("SIGN_FACEBOOK");
                gamecenterText.color = Color.white;
                gamecenterText.Commit();
                gamecenterText.gameObject.SetActive(true);
                gamecenterTextIco.spriteId = 134; //facebookLogo
                Vector3 fbpos = gamecenterTextIco.transform.localPosition;
                fbpos.x = -gamecenterText.myLineWidth / 2 - 20;
                gamecenterTextIco.transform.localPosition = fbpos;
                gamecentertextButton.SetActive(true);
            } else {
                gamecentertextButton.SetActive(false);
            }
            return false;
        }

        // Once both sources are finished, a new entry slides the visible line out to the right,
        // with tickerCallback chained to bring the next one in. If nothing is visible, the new
        // entry is shown at once. An empty list after more than one death gives the slot to the
        // promo box.
        if (tickerManager.fbOK && tickerManager.gcOK) {
            TickerManager.TickerData newDAta = tickerManager.getNext(0);
            if (newDAta != null && newDAta != dataToShow) {
                dataToShow = newDAta;
                if (gamecenterText.gameObject.activeSelf) {
                    TransformXMove outTween = gamecenterText.GetComponent<TransformXMove>();
                    outTween.baseXpos = gamecenterText.transform.localPosition.x;
                    outTween.targetXpos = menuManager.gameManager.cam.ScaledResolution.x + 102;
                    outTween.offXpos = menuManager.gameManager.cam.ScaledResolution.x + 100f;
                    outTween.callBack = null;
                    outTween.reset();
                    outTween.callBack = tickerCallback;
                    outTween.start();
                } else {
                    tickerCallback();
                }
                return true;
            }
            if (newDAta == null && deathCounter > 1) {
                promoBox.initSomePromeBox();
                return false;
            }

        }
        return false;
    }

    /// <summary>
    /// Needs accepted terms, a started menu and a weekly score above zero. The reward sums
    /// tearsData rewards from the first unclaimed tier up to the new level: with 1 tier claimed and
    /// level 3, tiers 1 and 2 are added. If a dialog is already open, the method re-queues itself
    /// on that dialog's OK and cancel callbacks.
    /// </summary>
    public void tryShowTierRemid(int num, string str) {
        if (!MenuManager.TermsOK) { return; }
        if (menuManager.started) {

            if (leaderbordsBG.GetComponent<FacebookLeaderboards>().data[leaderbordsBG.GetComponent<FacebookLeaderboards>().meIndex].allWeekScore > 0) {
                if (dialog.gameObject.activeSelf == false) {
                    int newLevel = menuManager.pixelWallMenu.GetComponent<PixelWallMenu>().getLevel();
                    if (newLevel < 1) { return; }
                    double gain = 0.0;
                    for (int i = leaderbordsBG.GetComponent<FacebookLeaderboards>().data[leaderbordsBG.GetComponent<FacebookLeaderboards>().meIndex].tearClaimed; i < newLevel; i++) {
                        gain += (menuManager.pixelWallMenu.GetComponent<PixelWallMenu>().tearsData[i].rewrd);
                    }
                    dialog.initGlobalwallRemind(menuManager.pixelWallMenu.GetComponent<PixelWallMenu>().tearsData[newLevel -1].limit, gain, goToGlobalpixelwall,null,gainCoinMultiplier);
                    leaderbordsBG.GetComponent<FacebookLeaderboards>().tierSee = newLevel;
                } else {
                    dialog.okCallBack += tryShowTierRemid;
                    dialog.cancelCallBack += tryShowTierRemid;
                }
            }
        }
    }

    /// <summary>
    /// Shown only when no dialog is open. Closing it clears showMegatoken, so Update stops raising
    /// it, and sets startMissionUpdate to 0.25.
    /// </summary>
    public void showMegatokenDialog() {
        if (dialog.gameObject.activeSelf == false) {
            dialog.initDialogMenuTutorial(Language.Get("MEGATOKEN"), Language.Get("MEGATOKEN_TXT"), Language.Get("COOL"), MenuManager.menus.megaToken,delegate(int num,string str) {
                showMegatoken = false;
                startMissionUpdate = 0.25f;
            });
        }
    }

    /// <summary>
    /// An n of 0 is the end-screen reminder. Confirming sets giveFacebookCoins, starts the login
    /// and subscribes the after-reminder handlers, which finish the flow on any outcome. Declining
    /// sets startMissionUpdate to 0.5. Any other n shows a plain login reminder without those
    /// handlers.
    /// </summary>
    public void showFBConnectDialog(int n,string s) {
        if (n == 0) {
            dialog.initFacebookReminder(                delegate(int num, string str) {
                giveFacebookCoins = true;
                facebookLoginConfirmed(num,str);
                FacebookManager.reauthorizationSucceededEvent += facebookLoginAfterRemind;
                FacebookManager.reauthorizationFailedEvent += facebookLoginAfterRemindError;
                FacebookManager.loginFailedEvent += facebookLoginAfterRemindError;
                FacebookManager.sessionOpenedEvent += facebookLoginAfterReminderOK;
            }, delegate (int num, string str) {
                startMissionUpdate = 0.5f;
            }, false, anyConnectedToFB);
        } else {
            dialog.initFacebookReminder(facebookLoginConfirmed,null,false,anyConnectedToFB);
        }
    }
}
