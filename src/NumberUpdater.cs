/*
 * Makes the number on the same object's text mesh count toward val instead of jumping to it. While
 * blocked, the shown number stays frozen.
 */
using UnityEngine;

public class NumberUpdater : MonoBehaviour
{
	public int val;
	public bool blocked;
	private int shown;

	public void reset ()
	{
		reset (0);
	}

	public void reset (int v)
	{
		val = shown = v;
		show ();
	}

	private void Update ()
	{
		if (blocked || shown == val) {
			return;
		}
		// Each frame the number moves by an eighth of the gap, but at least 1: from 0 to 100 it
		// shows 12, then 23.
		int step = Mathf.Max (1, Mathf.Abs (val - shown) / 8);
		shown += shown < val ? step : -step;
		show ();
	}

	private void show ()
	{
		tk2dTextMesh mesh = GetComponent<tk2dTextMesh> ();
		mesh.text = shown.ToString ();
		mesh.Commit ();
	}
}
