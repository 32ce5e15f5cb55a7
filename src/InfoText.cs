/*
 * Shows the last five added lines, joined with newlines, on the text mesh of the same object.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfoText : MonoBehaviour
{
	private List<string> lines = new List<string> ();

	public void addtext (string s)
	{
		lines.Add (s);
		// Adding a sixth line drops the oldest one.
		if (lines.Count > 5) {
			lines.RemoveAt (0);
		}
		show ();
	}

	public void clear ()
	{
		lines.Clear ();
		show ();
	}

	private void show ()
	{
		tk2dTextMesh mesh = GetComponent<tk2dTextMesh> ();
		mesh.text = string.Join ("\n", lines);
		mesh.Commit ();
	}
}
