/*
 * Coordinates interstitial ads and a sliding coin-reward label. The Fuse events, registered in
 * Start and removed in OnDestroy, keep canShowFuse and fuseCacheFinished current and may enable
 * ads or change floodSec from server configuration. showEndLEvel shows an ad only when ads are
 * allowed, stats.buyNoOffer is false and floodSec seconds have passed since lastAdShow. The AdMob
 * overlay handlers freeze timeScale and pause music while an ad is up. showLabel, showButton,
 * backButton, onlyHide and hideLabel chain TransformXMove and TransformYMove animations through
 * callbacks, and hideLabel credits the pending coins.
 */
using FuseMisc;
using Prime31;
using Prime31.WinPhoneAdMob;
using System;
using UnityEngine;

public class burstlyManager : MonoBehaviour {
	public const bool fuseInTerms = true;

	public const bool ssInTerms = true;

	private const string idText = "YOUR_ID_TEXT";

	private const string offerwallID = "YOUR_OFFERWALL_ID";

	private const string InterstitialId = "YOUR_INTERSTITIAL_ID";

	public StatsManager stats;

	public GameObject fbCoins;

	public tk2dTextMesh coinsNum;

	public TransformXMove tr;

    public bool superSonicAvailable;

	public TransformXMove suppersonicButton;

	public TransformYMove suppersonicButtonTop;
    
	public tk2dTextMesh topButtonText;

	public tk2dButton topButton;

	public GameObject buttonInCoinMenu;

	private static string fuseZone = "Default";

	public bool couldShowMiddleSS;

	private bool tryShow;

	private int coins;

	private bool first = true;

	private bool firstI = true;

    /// <summary>
    /// MinValue lets the first flood-control check pass at once.
    /// </summary>
    private DateTime lastAdShow = DateTime.MinValue;

	/// <summary>
	/// Minimum number of seconds between interstitials; fuseGotAppParams can replace it with a
	/// positive server value.
	/// </summary>
	public int floodSec = 30;

	private bool startMusicAgain;

	private bool admobCached;

	private bool loadinAdmob = true;

	public bool showAddsAllowdFromServer;
    
    private string fuseAppKey = "YOUR_FUSE_APP_KEY";
        
    /// <summary>
    /// True when no preload is pending; adWillClose starts a new preload only while this is true.
    /// </summary>
    private bool fuseCacheFinished = true;
    private bool canShowFuse = false;
    private bool started = false;

    private string extraParamName = "demoCampaigns";

    private string extraParamValue = "1";

    private string appKey = "YOUR_APP_KEY";

    private string userID = "111";

    public void hideForceSupersonicButton() {
        suppersonicButton.gameObject.SetActive(false);
        suppersonicButtonTop.gameObject.SetActive(false);
    }

    /// <summary>
    /// Enables ads and hooks the overlay and load events; loadinAdmob tracks a pending load, and
    /// admobCached tracks whether an ad arrived.
    /// </summary>
    private void initAdmob() {
        showAddsAllowdFromServer = true;
        WinPhoneAdMob.dismissingOverlayEvent += hideAdmob;
        WinPhoneAdMob.showingOverlayEvent += showAdmob;
        WinPhoneAdMob.interstitialReceivedAdEvent += delegate
        {
            admobCached = true;
            loadinAdmob = false;
        };
        WinPhoneAdMob.interstitialFailedToReceiveAdEvent += delegate(string error)
        {
            admobCached = false;
            loadinAdmob = false;
        };
        loadinAdmob = false;
        cacheEndLevel();
    }

    private void hideAdmob() {
        Time.timeScale = 1f;
        if (startMusicAgain) {
            stats.GetComponent<AudioSource>().Play();
        }
        startMusicAgain = false;
        cacheEndLevel();
    }

    /// <summary>
    /// Records the show time and freezes game time. Music is paused only if it was playing, and
    /// startMusicAgain makes hideAdmob resume it.
    /// </summary>
    private void showAdmob() {
        lastAdShow = System.DateTime.UtcNow;
        Time.timeScale = 0f;
        if (stats.GetComponent<AudioSource>().isPlaying) {
            stats.GetComponent<AudioSource>().Pause();
            startMusicAgain = true;
        }
    }
    
    /// <summary>
    /// Handlers are attached before StartSession so that the session and configuration events are
    /// not missed.
    /// </summary>
    public void registerFuse() {
        FuseSDK.SessionStartReceived += sessionStarted;
        FuseSDK.AdAvailabilityResponse += adAvailabilityResponse;
        FuseSDK.AdWillClose += adWillClose;
		FuseSDK.GameConfigurationReceived += fuseGotAppParams;
        FuseSDK.StartSession();
    }

    public void unregisterFuse() {
        FuseSDK.SessionStartReceived -= sessionStarted;
        FuseSDK.AdAvailabilityResponse -= adAvailabilityResponse;
        FuseSDK.AdWillClose -= adWillClose;
        FuseSDK.GameConfigurationReceived -= fuseGotAppParams;
    }
	
    private void fuseGotAppParams() {
		string value = FuseSDK.GetGameConfigurationValue("useAds");
		// This only turns ads on; Start leaves them off until the server sends useAds as 1.
		if (value == "1") {
			showAddsAllowdFromServer = true;
		}
		value = FuseSDK.GetGameConfigurationValue("interstitialFloodControl");
		if (value != null && value != string.Empty) {
			int value2 = 0;
			// Example: "45" sets floodSec to 45, while zero, negative or non-numeric values keep
			// the current setting.
			if (int.TryParse(value,out value2) && value2 > 0) {
				floodSec = value2;
			}
		}
	}
    
    private void sessionStarted() {
        // While a preload is pending, fuseCacheFinished stays false so adWillClose won't start
        // another.
        fuseCacheFinished = false;
        if (!FuseSDK.IsAdAvailableForZoneID(fuseZone)) {
            FuseSDK.PreloadAdForZoneID(fuseZone);
        } else {
            canShowFuse = true;
            fuseCacheFinished = true;
        }
    }

    private void adWillClose() {
        lastAdShow = System.DateTime.UtcNow;
        // Records the close time for flood control, then either starts one preload or marks an ad
        // as ready. While a preload is pending, it does nothing more.
        if(fuseCacheFinished){
             if (!FuseSDK.IsAdAvailableForZoneID(fuseZone)) {
                fuseCacheFinished = false;
                FuseSDK.PreloadAdForZoneID(fuseZone);
             } else {
                canShowFuse = true;
                fuseCacheFinished = true;
             }
        }
    }

    private void adAvailabilityResponse(bool isAdAvailable, FuseError hasError) {
        // A hasError of 0 takes the success path. canShowFuse is only ever raised here, and
        // fuseCacheFinished is set either way so the next close can preload again.
        if (hasError == 0) {
            if (isAdAvailable) {
                canShowFuse = true;
            }
        } else {
            Debug.Log("fuse ad error: " + hasError);
        }
        fuseCacheFinished = true;
    }

	private void OnDestroy() {
		// Detaches the static FuseSDK events so they don't call into a destroyed component.
		this.unregisterFuse ();
	}

	private void Start() {
		// Ads stay off until fuseGotAppParams enables them.
		this.showAddsAllowdFromServer = false;
		this.registerFuse ();
		// Widens the suppersonic buttons and enlarges topButtonText for each language. JA adds to
		// the existing x scale, while the others set absolute values.
		if (Language.CurrentLanguage() == LanguageCode.JA) {
			tk2dSlicedSprite component = this.suppersonicButtonTop.GetComponent<tk2dSlicedSprite> ();
			Vector3 scale = component.scale;
			scale.x += 0.16f;
			component.scale = scale;
			component = this.suppersonicButton.GetComponent<tk2dSlicedSprite> ();
			scale = component.scale;
			scale.x += 0.1f;
			component.scale = scale;
		} else if (Language.CurrentLanguage () == LanguageCode.PT) {
			tk2dSlicedSprite component = this.suppersonicButtonTop.GetComponent<tk2dSlicedSprite> ();
			Vector3 scale = component.scale;
			scale.x = 1.6f;
			component.scale = scale;
			this.topButtonText.scale = new Vector3 (1.7f, 1.7f, 1f);
			this.topButtonText.Commit ();
			component = this.suppersonicButton.GetComponent<tk2dSlicedSprite> ();
			scale = component.scale;
			scale.x = 1.4f;
			component.scale = scale;
		} else if (Language.CurrentLanguage () == LanguageCode.IT) {
			tk2dSlicedSprite component = this.suppersonicButtonTop.GetComponent<tk2dSlicedSprite> ();
			Vector3 scale = component.scale;
			scale.x = 1.5f;
			component.scale = scale;
			this.topButtonText.scale = new Vector3 (1.3f, 1.3f, 1f);
			this.topButtonText.Commit ();
			component = this.suppersonicButton.GetComponent<tk2dSlicedSprite> ();
			scale = component.scale;
			scale.x = 1.5f;
			component.scale = scale;
		} else if (Language.CurrentLanguage () == LanguageCode.ES) {
			tk2dSlicedSprite component = this.suppersonicButtonTop.GetComponent<tk2dSlicedSprite> ();
			Vector3 scale = component.scale;
			scale.x = 1.6f;
			component.scale = scale;
			this.topButtonText.scale = new Vector3 (1.5f, 1.5f, 1f);
			this.topButtonText.Commit ();
			component = this.suppersonicButton.GetComponent<tk2dSlicedSprite> ();
			scale = component.scale;
			scale.x = 1.6f;
			component.scale = scale;
		} else if (Language.CurrentLanguage () == LanguageCode.DE) {
			tk2dSlicedSprite component = this.suppersonicButtonTop.GetComponent<tk2dSlicedSprite> ();
			Vector3 scale = component.scale;
			scale.x = 1.7f;
			component.scale = scale;
			this.topButtonText.scale = new Vector3 (1.4f, 1.4f, 1f);
			this.topButtonText.Commit ();
			component = this.suppersonicButton.GetComponent<tk2dSlicedSprite> ();
			scale = component.scale;
			scale.x = 1.8f;
			component.scale = scale;
		}
	}

	public void cacheEndLevel() {

	}

	public void showEndLEvel(float s, bool b) {
		// Example with floodSec 30 and the last ad at 100 s: a call at 125 s shows nothing, and a
		// call at 131 s goes ahead.
		if (!stats.buyNoOffer && this.lastAdShow.AddSeconds(floodSec) < System.DateTime.UtcNow && this.showAddsAllowdFromServer) {
            if (this.canShowFuse) {
				this.lastAdShow = System.DateTime.UtcNow;
				canShowFuse = false;
				FuseSDK.ShowAdForZoneID(fuseZone, null);
            } else {
				// With no ad ready, adWillClose is reused to start or check a preload, and
				// lastAdShow is restored so that this attempt doesn't restart the flood window.
				DateTime previousAdShow = this.lastAdShow;
				this.adWillClose();
				this.lastAdShow = previousAdShow;
			}
		}
	}

	public void cahe() {
        buttonInCoinMenu.SetActive(superSonicAvailable);
	}

	public void show() {
	}

	public void showLabel() {
        // The custom format adds a plus sign, so 5 shows as +5.
        coinsNum.text = coins.ToString("+0");
        coinsNum.Commit();
		// The collect button stays hidden during the slide-in; showButton, attached as tr's
		// callback after reset, reveals it.
		this.tr.transform.FindChild ("collectCoinButton").gameObject.SetActive (false);
		this.tr.callBack = null;
		this.tr.baseXpos = 150f;
		// French uses wider offsets here, and also for the collect button's moves.
		tr.targetXpos = Language.CurrentLanguage () == LanguageCode.FR ? -120f : -85f;
		tr.offXpos = Language.CurrentLanguage () == LanguageCode.FR ? -100f : -55f;
		tr.delayIn = 0.05f;
		tr.startDelay = 0.05f;
		tr.reset();
		tr.transform.FindChild ("collectCoinButton").gameObject.SetActive (false);
		this.tr.callBack = showButton;
		tr.start();
		tr.allowDeactive = false;
	}

	public void showButton() {
		Transform transform = this.tr.transform.FindChild("collectCoinButton");
		transform.gameObject.SetActive (true);
		// The collect button's move calls backButton through cb, and backButton runs the reverse
		// move.
		transform.GetComponent<TransformYMove>().cb = backButton;
		transform.GetComponent<TransformYMove>().startMove(Language.CurrentLanguage () == LanguageCode.FR ? -25f : -50f,0f,-60f,0.04f,0.05f,-1f);
		tr.startDelay = 0.075f;
	}

	public void backButton() {
		Transform transform = this.tr.transform.FindChild("collectCoinButton");
		transform.GetComponent<TransformYMove>().startMove(Language.CurrentLanguage () == LanguageCode.FR ? -25f : -50f,-60f,-40f,-0.04f,0.05f,-1f);
	}

	public void onlyHide() {
		tr.callBack = null;
		// Slides from the resting spot out to 660 and lets tr deactivate itself.
		tr.baseXpos = Language.CurrentLanguage () == LanguageCode.FR ? -100f : -55f;
		tr.targetXpos = 660f;
		tr.offXpos = 650f;
		tr.delayIn = 0.05f;
		tr.reset();
		tr.start();
		tr.allowDeactive = true;
	}

	public void hideCallback() {
		// Opens the friend coin box only when coins are claimable, the box is not already up and a
		// menu is showing.
		if (this.stats.fbCoinsToClaim > 0 && !this.stats.leaderbordsBG.GetComponent<FacebookLeaderboards>().friendCoinBox.gameObject.activeSelf
			&& this.stats.menuManager.activeMenu != MenuManager.menus.NONE)
		{
			this.stats.leaderbordsBG.GetComponent<FacebookLeaderboards>().startFriendsCoinBox();
		}
	}

	public void hideLabel() {
		// Coins are credited and then zeroed, so a second hide adds nothing. The callback is set
		// after onlyHide because onlyHide clears it.
		this.stats.addCoin(this.coins, false);
		this.coins = 0;
		this.onlyHide();
		this.tr.callBack = hideCallback;
	}

	public void checkCoins() {
	}

	public void BurstlyCallback(string message) {
	}

	private void OnApplicationPause(bool pause) {
		// On resume, restarts the music if musicSet is 1 and the music is not already playing.
		if (!pause && this.stats.musicSet == 1 && !this.stats.GetComponent<AudioSource>().isPlaying)
		{
			this.stats.GetComponent<AudioSource>().Play();
		}
	}
}
