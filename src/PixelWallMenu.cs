/*
 * Asks the server for this week's global pixel sum when the menu starts, through
 * stats.sendFBtoDBCo with action 2. It then turns the answer into a progress fraction and a tier
 * level.
 */
using System.Collections.Generic;
using UnityEngine;

// The pixel walls: eleven personal walls by total painted pixels, and this week's global wall from the server.
public class PixelWallMenu : MonoBehaviour
{
	public class TearData
	{
		public int limit;
		public double rewrd;

		public TearData (int limit, double rewrd)
		{
			this.limit = limit;
			this.rewrd = rewrd;
		}
	}

	public static int[] limitToPassLevel = new int[] { 500, 1500, 3000, 5000, 8000, 12000, 17000, 23000, 30000, 40000, 55000 };
	public static int[] hatsIdWhenWallCompleted = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
	public static int[] colorIdWhenWallCompleted = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };

	public StatsManager stats;
	/// <summary>
	/// The four tiers are ordered by rising limit, and getLevel relies on that order.
	/// </summary>
	public TearData[] tearsData = new TearData[] { new TearData (10000, 20), new TearData (50000, 50), new TearData (200000, 100), new TearData (1000000, 200) };
	public int completedLevels;
	public float globalDataProgres;
	public long globalPixels;

	void Start ()
	{
		WWWForm form = new WWWForm ();
		form.AddField ("week", 0);
		StartCoroutine (stats.sendFBtoDBCo (stats.serverAddress + "?action=2", form, globalDataLoaded));
	}

	void globalDataLoaded (object obj)
	{
		Dictionary<string, object> answer = obj as Dictionary<string, object>;
		// Any other answer is logged, and the earlier values are kept.
		if (answer == null || !(answer.ContainsKey ("sum") && answer ["sum"] is long)) {
			errorDuringDataLoad ("global wall - bad answer");
			return;
		}
		globalPixels = (long)answer ["sum"];
		// This is measured against the last tier's limit of 1,000,000: 250,000 pixels gives 0.25,
		// and progress can exceed 1.
		globalDataProgres = (float)globalPixels / tearsData [tearsData.Length - 1].limit;
	}

	public int getLevel ()
	{
		int level = 0;
		// This counts the tiers that have been reached: 60,000 pixels passes 10,000 and 50,000 but
		// not 200,000, which gives level 2. The highest level is 4.
		while (level < tearsData.Length && globalPixels >= tearsData [level].limit) {
			level++;
		}
		return level;
	}

	public void errorDuringDataLoad (string str)
	{
		Debug.LogError ("PIXEL WALL DATA: " + str);
	}
}
