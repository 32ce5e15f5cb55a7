/*
 * Slides the object on local x in two quarter-second legs: after startDelay it goes from baseXpos
 * to targetXpos, holds there for delayIn, then goes to offXpos. start begins a run and reset puts
 * it back at baseXpos; at the end the object may be deactivated and callBack runs once.
 */
using System;
using UnityEngine;

public class TransformXMove : MonoBehaviour
{
	public float baseXpos;
	public float targetXpos;
	public float offXpos;
	public float startDelay;
	public float delayIn;
	public bool allowDeactive;
	public bool moveIn;
	public bool moveOut;
	public Action callBack;
	private float t;

	public void reset ()
	{
		moveIn = moveOut = false;
		t = 0;
		setX (baseXpos);
	}

	public void start ()
	{
		gameObject.SetActive (true);
		t = 0;
		moveIn = true;
		moveOut = false;
	}

	private void Update ()
	{
		if (!moveIn && !moveOut) {
			return;
		}
		t += Time.deltaTime;
		float a = t - startDelay;
		if (a < 0) {
			return;
		}
		if (a < 0.25f) {
			setX (Mathf.Lerp (baseXpos, targetXpos, a / 0.25f));
			return;
		}
		moveIn = false;
		moveOut = true;
		// Example: with startDelay 0 and delayIn 1, at t 0.5 a becomes 0.5 - 1.25 = -0.75, so the
		// object still holds at targetXpos.
		a -= 0.25f + delayIn;
		if (a < 0.25f) {
			setX (a < 0 ? targetXpos : Mathf.Lerp (targetXpos, offXpos, a / 0.25f));
			return;
		}
		setX (offXpos);
		moveOut = false;
		if (allowDeactive) {
			gameObject.SetActive (false);
		}
		if (callBack != null) {
			callBack ();
		}
	}

	private void setX (float x)
	{
		Vector3 p = transform.localPosition;
		p.x = x;
		transform.localPosition = p;
	}
}
