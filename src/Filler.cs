/*
 * Drives a bar from static state shared by every instance. Each frame, the sliced sprite's x scale
 * is set to the current fill.
 */
using UnityEngine;

public class Filler : MonoBehaviour
{
	public static float fill;
	public static int level;
	public static bool boosting;
	private static float target;
	private static int targetLevel;

	public static void setFill (float f, int l)
	{
		// This jumps straight to the given fill and level with no animation.
		fill = target = f;
		level = targetLevel = l;
		boosting = false;
	}

	public static void startFillAnim (float f, int l)
	{
		target = f;
		targetLevel = l;
		boosting = true;
	}

	private void Update ()
	{
		if (boosting) {
			// The animation adds one unit per second. From 0.5 at level 1 to 0.3 at level 2, it
			// fills for 0.5 s, wraps to 0 at level 2, then stops at 0.3 after 0.3 s more.
			fill += Time.deltaTime;
			if (level < targetLevel) {
				if (fill >= 1f) {
					level++;
					fill = 0;
				}
			} else if (fill >= target) {
				fill = target;
				level = targetLevel;
				boosting = false;
			}
		}
		tk2dSlicedSprite bar = GetComponent<tk2dSlicedSprite> ();
		Vector3 s = bar.scale;
		s.x = fill;
		bar.scale = s;
	}
}
