/*
 * Plays a short pulse on the object's scale, then restores the base scale and calls cb.
 */
using System;
using UnityEngine;

public class Scaler : MonoBehaviour
{
	public Action cb;
	private Vector3 baseScale;
	private float t = -1f;

	public void startScale ()
	{
		// The base scale is captured only when idle, so restarting mid-pulse never records the
		// enlarged scale as the base.
		if (t < 0) {
			baseScale = transform.localScale;
		}
		t = 0;
	}

	private void Update ()
	{
		if (t < 0) {
			return;
		}
		t += Time.deltaTime;
		if (t < 0.2f) {
			// A triangle over 0.2 s that peaks at 1.3 times base at t = 0.1. For example, t = 0.05
			// gives 1 + 0.3 × 0.5 = 1.15.
			transform.localScale = baseScale * (1f + 0.3f * (1f - Mathf.Abs (t / 0.1f - 1f)));
			return;
		}
		t = -1f;
		transform.localScale = baseScale;
		if (cb != null) {
			cb ();
		}
	}
}
