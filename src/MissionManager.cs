/*
 * Keeps three mission slots and redraws their panel rows after every change. init restores saved
 * slots and deals new missions into empty ones. sendAllmissions moves progress forward, and
 * checkAllMissions pays out finished missions and replaces them in the same slot. Each new mission
 * depends on the running count in generated, which save writes to the save data along with each
 * slot.
 */
using System;
using AssemblyCSharp;
using UnityEngine;

// Kinds: 1 megapixel at metres, 3 painted shapes (the tutorial is one), 4 revives.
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
	/// <summary>
	/// This counts every mission dealt and sets the kind, target and reward of the next one.
	/// </summary>
	int generated;

	public void init ()
	{
		// The saved missions come back when the panel is first built.
		if (mission [0] == null) {
			// Slots that have no saved kind stay null here and are filled by the loop below.
			load ();
		}
		for (int i = 0; i < mission.Length; i++) {
			if (mission [i] == null) {
				mission [i] = newMission ();
			}
		}
		draw ();
	}

	Mission newMission ()
	{
		// The counter is raised first, so the first mission ever dealt sees generated equal to 1.
		generated++;
		if (!stats.showTutorial && generated == 1) {
			// The very first mission is the tutorial: one painted shape for a reward of 10.
			return count (new Mission (3, -1, 1, 10));
		}
		if (generated == 2 && ReviveMission.nextDifficult == 0) {
			return new ReviveMission (1, 10);
		}
		int kind = generated % 2 == 0 ? 1 : 3;
		// Odd counts give shape missions and even counts give distance missions. At 3 this is kind
		// 3 with target 15 and reward 15. At 4 it is kind 1 with param 200, target 1 and reward
		// 20.
		return count (new Mission (kind, kind == 1 ? 50 * generated : -1, kind == 1 ? 1 : 5 * generated, 5 * generated));
	}

	// Each painted-shape mission dealt counts toward the bought-shape offers.
	Mission count (Mission m)
	{
		// The tutorial mission counts here too.
		if (m.kind == 3) {
			stats.missionGeneratedFromBougtShape++;
			stats.missionGeneratedFromBougtBigShape++;
		}
		return m;
	}

	void load ()
	{
		ReviveMission.nextDifficult = DataSaver.GetInt ("reviveNextDifficult", 0);
		generated = DataSaver.GetInt ("missionsGenerated", 0);
		for (int i = 0; i < mission.Length; i++) {
			int kind = DataSaver.GetInt ("missionKind" + i, -1);
			if (kind < 0) {
				continue;
			}
			int target = DataSaver.GetInt ("missionTarget" + i, 1), reward = DataSaver.GetInt ("missionReward" + i, 0);
			// Kind 4 comes back as a ReviveMission, and every other kind as a Mission with its
			// saved param.
			mission [i] = kind == 4 ? new ReviveMission (target, reward) : new Mission (kind, DataSaver.GetInt ("missionParam" + i, -1), target, reward);
			mission [i].progress = DataSaver.GetInt ("missionProgress" + i, 0);
		}
	}

	public void save ()
	{
		DataSaver.SetInt ("reviveNextDifficult", ReviveMission.nextDifficult);
		DataSaver.SetInt ("missionsGenerated", generated);
		// Every slot must be non-null, as it is after init.
		for (int i = 0; i < mission.Length; i++) {
			DataSaver.SetInt ("missionKind" + i, mission [i].kind);
			DataSaver.SetInt ("missionParam" + i, mission [i].param);
			DataSaver.SetInt ("missionTarget" + i, mission [i].target);
			DataSaver.SetInt ("missionProgress" + i, mission [i].progress);
			DataSaver.SetInt ("missionReward" + i, mission [i].reward);
		}
	}

	public void sendAllmissions (int kind, int value)
	{
		for (int i = 0; i < mission.Length; i++) {
			// Finished missions take no further progress, and missionUpdated stays set once any
			// mission finishes.
			if (mission [i] != null && !mission [i].isComplete ()) {
				mission [i].send (kind, value);
				missionUpdated |= mission [i].isComplete ();
			}
		}
		// Finishing the tutorial mission sets showTutorial, which hides the hint when the panel is
		// redrawn.
		if (!stats.showTutorial && mission [0] != null && mission [0].kind == 3 && mission [0].isComplete ()) {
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
				// The reward is paid before the slot gets its replacement. Slots are refilled in
				// order, so the generated count decides which kinds they get.
				stats.addCoin (mission [i].reward, false);
				mission [i] = newMission ();
			}
		}
		draw ();
	}

	void draw ()
	{
		for (int i = 0; i < missionHolder.Length; i++) {
			// Slots without a panel row are skipped.
			if (missionHolder [i] == null || mission [i] == null) {
				continue;
			}
			missionHolder [i].desc.text = mission [i].description ();
			missionHolder [i].desc.Commit ();
			missionHolder [i].reward.text = mission [i].reward.ToString ();
			missionHolder [i].reward.Commit ();
			// The skip button is hidden once a mission is finished.
			missionHolder [i].skipButton.SetActive (!mission [i].isComplete ());
		}
		bool tutorial = !stats.showTutorial && mission [0] != null && mission [0].kind == 3;
		tutorialMissionHint.gameObject.SetActive (tutorial);
		if (tutorial) {
			// Progress reads like "0/1" for the tutorial.
			tutorialProgress.text = mission [0].progress + "/" + mission [0].target;
			tutorialProgress.Commit ();
		}
	}
}
