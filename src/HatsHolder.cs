/*
 * Holds parallel arrays indexed by hat number: name, hat id, sprite, bought flag and missions
 * needed to unlock. equiped indexes into all of them.
 */
using UnityEngine;

public class HatsHolder : MonoBehaviour
{
	public string[] names = new string[] { "NONE", "CRASHER", "COINER", "SPECIALIST", "PLUS FIVE", "SOFTIE", "HALF", "COMBO", "CAP", "GOD", "BERET", "CROWN", "GROWER", "GOLDEN", "TOP", "PUNISHER", "DEVIL" };
	public int[] hats = new int[] { 0, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55 };
	public int[] sprites = new int[] { 10, 11, 11, 11, 11, 11, 11, 11, 11, 12, 11, 11, 11, 11, 11, 11, 12 };
	/// <summary>
	/// Only hat 0 starts bought, which is why putBack falls back to it.
	/// </summary>
	public bool[] bought = new bool[] { true, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false };
	public int[] missionsToUnlock = new int[] { 0, 3, 5, 8, 10, 12, 15, 18, 20, 25, 28, 30, 33, 36, 40, 45, 50 };
	public int equiped;

	// A hat worn without being bought goes back at the end of the run.
	public void putBack ()
	{
		// equiped must lie within these arrays.
		if (!bought [equiped]) {
			equiped = 0;
		}
	}
}
