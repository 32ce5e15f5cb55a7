/*
 * Links the game's managers together. It starts stats one frame after its own start, shows record
 * banners on the collectibleCollected mover, and pauses the game.
 */
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public MenuManager menuManager;
	public StatsManager stats;
	public Player player;
	public TransformXMove collectibleCollected;
	public tk2dTextMesh collectibleText;
	public burstlyManager burstly;
	public tk2dCamera cam;
	public GameObject missionParticles;
	public float auraTime, speedUpTime;

	// The missions panel is built once the profile is loaded.
	IEnumerator Start ()
	{
		// Waiting one frame lets the other objects finish their own start-up before stats.init
		// runs.
		yield return null;
		stats.init ();
	}

	// The banner that was busy shows the queued record when its move ends.
	public void collectibleCollectedBestCallback ()
	{
		showBanner ("ALL_TIME_GAME");
	}

	public void collectibleCollectedWeekCallback ()
	{
		showBanner ("THIS_WEEK_GAME");
	}

	public void collectibleCollectedReviveCallback ()
	{
		if (collectibleCollected.moveIn || collectibleCollected.moveOut) {
			// While the banner is moving, this method queues itself as the mover's callback and
			// runs again when the move ends.
			collectibleCollected.callBack = collectibleCollectedReviveCallback;
		} else {
			showBanner ("MEGATOKEN");
		}
	}

	void showBanner (string key)
	{
		// The queued callback is cleared, so a banner shown now does not re-run it.
		collectibleCollected.callBack = null;
		collectibleText.text = Language.Get (key);
		collectibleText.scale = Vector3.one;
		collectibleText.nonRecomputeCommit ();
		collectibleCollected.reset ();
		collectibleCollected.start ();
	}

	public void pauseGame ()
	{
		// Time scale 0 sets Time.deltaTime to zero, which stops the timers and animations that are
		// driven by it.
		Time.timeScale = 0f;
		menuManager.pause.gameObject.SetActive (true);
	}

	public void startMissionParticles ()
	{
		missionParticles.SetActive (true);
	}
}
