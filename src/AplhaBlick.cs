/*
 * Makes the text mesh on the same object blink while enabled: its alpha switches between 1 and 0.3
 * every half second of game time.
 */
using UnityEngine;

public class AplhaBlick : MonoBehaviour
{
	private float t;

	public void stopBlick ()
	{
		enabled = false;
		setAlpha (1f);
	}

	private void Update ()
	{
		t += Time.deltaTime;
		// At t = 0.6, floor(1.2) is 1, which is odd, so alpha is 0.3.
		setAlpha (Mathf.FloorToInt (t * 2f) % 2 == 0 ? 1f : 0.3f);
	}

	private void setAlpha (float a)
	{
		tk2dTextMesh mesh = GetComponent<tk2dTextMesh> ();
		Color c = mesh.color;
		c.a = a;
		mesh.color = c;
		mesh.Commit ();
	}
}
