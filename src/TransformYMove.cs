/*
 * Moves the object on local y from fromY to toY over time seconds after delay. If backDelay is not
 * negative, it then moves back to fromY after backDelay, counted from arrival. cb runs on arrival
 * and backCB on return. Each callback is cleared after use, so it must be set again before a later
 * startMove.
 */
using System;
using UnityEngine;

public class TransformYMove : MonoBehaviour
{
	public Action cb;
	public Action backCB;
	private float fromY;
	private float toY;
	private float time;
	private float delay;
	private float backDelay;
	private float t;
	private int phase;

	public void startMove (float x, float fromY, float toY, float time, float delay, float backDelay)
	{
		this.fromY = fromY;
		this.toY = toY;
		this.time = Mathf.Abs (time);
		this.delay = delay;
		this.backDelay = backDelay;
		t = 0;
		phase = 1;
		enabled = true;
		transform.localPosition = new Vector3 (x, fromY, transform.localPosition.z);
	}

	private void Update ()
	{
		if (phase == 0) {
			return;
		}
		t += Time.deltaTime;
		float a = t - (phase == 1 ? delay : backDelay);
		if (a < 0) {
			return;
		}
		// A time of zero jumps straight to the end value once the delay has passed.
		float k = time > 0 ? Mathf.Clamp01 (a / time) : 1f;
		Vector3 p = transform.localPosition;
		p.y = phase == 1 ? Mathf.Lerp (fromY, toY, k) : Mathf.Lerp (toY, fromY, k);
		transform.localPosition = p;
		if (k < 1f) {
			return;
		}
		t = 0;
		// A callback runs once.
		Action done = phase == 1 ? cb : backCB;
		if (phase == 1) {
			phase = backDelay >= 0 ? 2 : 0;
			cb = null;
		} else {
			phase = 0;
			backCB = null;
		}
		if (done != null) {
			done ();
		}
	}
}
