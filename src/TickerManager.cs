using System.Collections.Generic;
using UnityEngine;

// The end screen's ticker: friends from Facebook and players from the game service, the player among them.
public class TickerManager : MonoBehaviour
{
	public class TickerData
	{
		public string name;
		public int score;
		public bool me;
	}

	public List<TickerData> facebookPlayers = new List<TickerData> ();
	public List<TickerData> gamecenterPlayers = new List<TickerData> ();
	public int meFacebookPos, meGamecenterPos;
	public bool fbOK, gcOK;
	int next;
	bool lastFB;

	public void addFacebookPLayer (string name, int score, bool me)
	{
		facebookPlayers.Add (new TickerData { name = name, score = score, me = me });
	}

	public void addGamecenterWithName (int score, bool me, string name)
	{
		gamecenterPlayers.Add (new TickerData { name = name, score = score, me = me });
	}

	// Sorts best first, the player with at least the given score, and finds the player's place.
	int resort (List<TickerData> players, int myScore)
	{
		int pos = 0;
		foreach (TickerData d in players) {
			if (d.me) {
				d.score = Mathf.Max (d.score, myScore);
			}
		}
		players.Sort ((a, b) => b.score.CompareTo (a.score));
		for (int i = 0; i < players.Count; i++) {
			if (players [i].me) {
				pos = i;
			}
		}
		return pos;
	}

	public void resortFB (int myScore)
	{
		meFacebookPos = resort (facebookPlayers, myScore);
	}

	public void resortGC (int myScore)
	{
		meGamecenterPos = resort (gamecenterPlayers, myScore);
	}

	public void resetNext ()
	{
		next = 0;
	}

	// The other players in turn, Facebook friends first; null once they have all been shown.
	public TickerData getNext (int skip)
	{
		List<TickerData> others = new List<TickerData> ();
		others.AddRange (facebookPlayers.FindAll (d => !d.me));
		int fbCount = others.Count;
		others.AddRange (gamecenterPlayers.FindAll (d => !d.me));
		int index = next + skip;
		if (index >= others.Count) {
			return null;
		}
		next = index + 1;
		lastFB = index < fbCount;
		return others [index];
	}

	public bool isLastFB ()
	{
		return lastFB;
	}
}
