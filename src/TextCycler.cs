/*
 * Shows one string of texts on the object's tk2dTextMesh; after startBlick it moves to the next
 * string every three seconds, wrapping back to the first.
 */
using UnityEngine;

public class TextCycler : MonoBehaviour
{
	public string[] texts = new string[2];
	private int current;
	private bool blick;
	private float t;

	public void display (int i = 0)
	{
		current = i;
		tk2dTextMesh mesh = GetComponent<tk2dTextMesh> ();
		mesh.text = texts [i];
		mesh.Commit ();
	}

	public void startBlick (bool b = true)
	{
		// With false, cycling starts but the current text stays until the first three-second step.
		blick = true;
		t = 0;
		if (b) {
			display ((current + 1) % texts.Length);
		}
	}

	private void Update ()
	{
		if (!blick) {
			return;
		}
		t += Time.deltaTime;
		if (t >= 3f) {
			t = 0;
			display ((current + 1) % texts.Length);
		}
	}
}
