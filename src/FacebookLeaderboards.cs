/*
 * Holds this week's leaderboard entries, with the player's own entry at meIndex. It also opens and
 * closes the box that shows friend coins waiting to be claimed.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class FacebookLeaderboards : MonoBehaviour
{
	public class Entry
	{
		public int allWeekScore, tearClaimed;
	}

	public StatsManager stats;
	public DateTime when;
	public double resetAfter;
	public List<Entry> data = new List<Entry> ();
	public int meIndex, tierSee;
	public bool isShowed, offlineLDB, someError;
	public tk2dButton connectButton;
	public Transform friendCoinBox;
	public tk2dTextMesh friendCoinText;

	public static string getMD5 (string str)
	{
		byte[] hash = MD5.HashData (Encoding.UTF8.GetBytes (str));
		// This gives the lowercase hex MD5 of the string's UTF-8 bytes, always 32 characters.
		return Convert.ToHexString (hash).ToLowerInvariant ();
	}

	// Without the online board only the player stands on it.
	public void setOfflineLeaderBoard (int score)
	{
		data.Clear ();
		data.Add (new Entry ());
		meIndex = 0;
		data [0].allWeekScore = score;
		offlineLDB = true;
	}

	public void addMeScore (int score)
	{
		// On an empty board, the player's entry is created at index 0.
		if (data.Count == 0) {
			data.Add (new Entry ());
			meIndex = 0;
		}
		// Only a higher score replaces the stored one.
		data [meIndex].allWeekScore = Mathf.Max (data [meIndex].allWeekScore, score);
	}

	public void startFriendsCoinBox ()
	{
		// The "+0" format shows 25 as "+25".
		friendCoinText.text = stats.fbCoinsToClaim.ToString ("+0");
		friendCoinText.Commit ();
		friendCoinBox.gameObject.SetActive (true);
	}

	public void hideFriendsCoinBox ()
	{
		friendCoinBox.gameObject.SetActive (false);
	}
}
