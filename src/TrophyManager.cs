/*
 * Two trophy flags come from saved ints, from completed achievements loaded through Unity's Social
 * API, or from Facebook achievement ids. Every path ends in finishRun, which copies the name of
 * each set flag into earned. unlock only turns flags on, while loadDataForSync overwrites them
 * with the saved values, which saveDataForSync writes as 1 or 0.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using UnityEngine.SocialPlatforms;

// The trophies earned in runs; they are kept with the save data.
public class TrophyManager : MonoBehaviour
{
	public bool complete3missions, fatsMegapixel;
	public List<string> earned = new List<string> ();

	public void finishRun ()
	{
		// The Contains check keeps earned free of duplicates however often finishRun runs.
		if (complete3missions && !earned.Contains ("complete3missions")) {
			earned.Add ("complete3missions");
		}
		if (fatsMegapixel && !earned.Contains ("fatsMegapixel")) {
			earned.Add ("fatsMegapixel");
		}
	}

	public void loadDataForSync ()
	{
		complete3missions = DataSaver.GetInt ("trophyComplete3missions", 0) == 1;
		fatsMegapixel = DataSaver.GetInt ("trophyFatsMegapixel", 0) == 1;
		finishRun ();
	}

	public void saveDataForSync ()
	{
		DataSaver.SetInt ("trophyComplete3missions", complete3missions ? 1 : 0);
		DataSaver.SetInt ("trophyFatsMegapixel", fatsMegapixel ? 1 : 0);
	}

	// The player's achievements on Facebook: data [{ achievement: { id } }].
	public void getFbAchievements ()
	{
		Facebook.instance.graphRequest ("me/achievements", delegate(string error, object obj) {
			Dictionary<string, object> res = obj as Dictionary<string, object>;
			// An error, or a response without a data list, is ignored with nothing changed.
			if (error != null || res == null || !res.ContainsKey ("data") || !(res ["data"] is List<object>)) {
				return;
			}
			foreach (object a in (List<object>)res ["data"]) {
				Dictionary<string, object> entry = a as Dictionary<string, object>;
				if (entry != null && entry.ContainsKey ("achievement") && entry ["achievement"] is Dictionary<string, object>) {
					// The id is turned into text by string concatenation, so a numeric id compares
					// as its digits.
					unlock (((Dictionary<string, object>)entry ["achievement"]) ["id"] + "");
				}
			}
		});
	}

	public void loadGPGSachievements ()
	{
		Social.LoadAchievements (delegate(IAchievement[] achievements) {
			foreach (IAchievement a in achievements) {
				if (a.completed) {
					unlock (a.id);
				}
			}
		});
	}

	// An achievement the service has unlocked is a trophy earned.
	void unlock (string id)
	{
		// Ids other than the two trophy names leave both flags as they were.
		complete3missions |= id == "complete3missions";
		fatsMegapixel |= id == "fatsMegapixel";
		finishRun ();
	}
}
