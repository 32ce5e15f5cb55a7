/*
 * show makes the sprite blink for 0.6 seconds, switching between opaque and transparent every
 * tenth of a second, and then leaves it opaque; a t of -1 means idle.
 */
using UnityEngine;

public class blickShower : MonoBehaviour
{
	private float t = -1f;

	public void show ()
	{
		gameObject.SetActive (true);
		t = 0;
	}

	public void hide ()
	{
		t = -1f;
		gameObject.SetActive (false);
	}

	private void Update ()
	{
		if (t < 0) {
			return;
		}
		t += Time.deltaTime;
		tk2dSprite sprite = GetComponent<tk2dSprite> ();
		Color c = sprite.color;
		c.a = t >= 0.6f || Mathf.FloorToInt (t * 10f) % 2 == 0 ? 1f : 0f;
		sprite.color = c;
		if (t >= 0.6f) {
			t = -1f;
		}
	}
}
