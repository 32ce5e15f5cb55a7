using System;
using AssemblyCSharp;
using UnityEngine;

// Kinds: 0 fall metres (the tutorial), 1 megapixel at metres, 2 coins, 3 painted shapes, 4 revives.
public class MissionManager
{
	public class MissionHolder
	{
		public tk2dSprite bg, coinSprite, ico;
		public tk2dTextMesh desc, reward, txt;
		public GameObject skipButton;
		public MissionButton button;
		public bool seeInGame;
	}

	public MissionHolder[] missionHolder = new MissionHolder[3];
	public Mission[] mission = new Mission[3];
	public StatsManager stats;
	public Transform pauseScreen, tutorialMissionHint;
	public tk2dTextMesh tutorialHintLabelText, tutorialProgress;
	public tk2dSprite[] icoCoins;
	public bool missionUpdated, startMissionUpdating;
	int generated;

	public void init ()
	{
		for (int i = 0; i < mission.Length; i++) {
			if (mission [i] == null) {
				mission [i] = newMission ();
			}
		}
		draw ();
	}

	Mission newMission ()
	{
		if (!stats.showTutorial && generated == 0) {
			generated++;
			return new Mission (0, 25, 1, 10);
		}
		generated++;
		if (generated == 2 && ReviveMission.nextDifficult == 0) {
			return new ReviveMission (1, 10);
		}
		int kind = 1 + generated % 3;
		return new Mission (kind, kind == 1 ? 50 * generated : -1, kind == 1 ? 1 : 5 * generated, 5 * generated);
	}

	public void sendAllmissions (int kind, int value)
	{
		for (int i = 0; i < mission.Length; i++) {
			if (mission [i] != null && !mission [i].isComplete ()) {
				mission [i].send (kind, value);
				missionUpdated |= mission [i].isComplete ();
			}
		}
		if (!stats.showTutorial && mission [0] != null && mission [0].kind == 0 && mission [0].isComplete ()) {
			stats.showTutorial = true;
		}
		draw ();
	}

	public void checkAllMissions ()
	{
		for (int i = 0; i < mission.Length; i++) {
			if (mission [i] != null && mission [i].isComplete ()) {
				stats.finishedMissions++;
				if (mission [i] is ReviveMission) {
					ReviveMission.nextDifficult++;
				}
				stats.addCoin (mission [i].reward, false);
				mission [i] = newMission ();
			}
		}
		draw ();
	}

	void draw ()
	{
		for (int i = 0; i < missionHolder.Length; i++) {
			if (missionHolder [i] == null || mission [i] == null) {
				continue;
			}
			missionHolder [i].desc.text = mission [i].description ();
			missionHolder [i].desc.Commit ();
			missionHolder [i].reward.text = mission [i].reward.ToString ();
			missionHolder [i].reward.Commit ();
			missionHolder [i].skipButton.SetActive (!mission [i].isComplete ());
		}
		bool tutorial = !stats.showTutorial && mission [0] != null && mission [0].kind == 0;
		tutorialMissionHint.gameObject.SetActive (tutorial);
		if (tutorial) {
			tutorialProgress.text = mission [0].progress + "/" + mission [0].target;
			tutorialProgress.Commit ();
		}
	}
}
