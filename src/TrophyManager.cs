using System.Collections.Generic;
using UnityEngine;

// The trophies earned in runs; they are kept with the save data.
public class TrophyManager : MonoBehaviour
{
	public bool complete3missions, fatsMegapixel;
	public List<string> earned = new List<string> ();

	public void finishRun ()
	{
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

	public void getFbAchievements ()
	{
		Debug.Log ("FB ACHIEVEMENTS: " + earned.Count);
	}

	public void loadGPGSachievements ()
	{
		Debug.Log ("GPGS ACHIEVEMENTS: " + earned.Count);
	}
}
