/*
 * Flashes the text mesh on the same object in okColor for 0.2 seconds of game time, then restores
 * its earlier colour.
 */
using UnityEngine;

public class Colorer : MonoBehaviour
{
	private Color baseColor;
	/// <summary>
	/// A negative t means no flash is running.
	/// </summary>
	private float t = -1f;

	public void startBlick ()
	{
		tk2dTextMesh mesh = GetComponent<tk2dTextMesh> ();
		// A restart during a flash keeps the original colour instead of capturing the flash
		// colour.
		if (t < 0) {
			baseColor = mesh.color;
		}
		t = 0;
		mesh.color = ColorManager.okColor;
		mesh.Commit ();
	}

	private void Update ()
	{
		if (t < 0) {
			return;
		}
		t += Time.deltaTime;
		if (t >= 0.2f) {
			t = -1f;
			tk2dTextMesh mesh = GetComponent<tk2dTextMesh> ();
			mesh.color = baseColor;
			mesh.Commit ();
		}
	}
}
