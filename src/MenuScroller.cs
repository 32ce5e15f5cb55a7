/*
 * Works out how far its content may scroll and puts the content back at its start position.
 */
using UnityEngine;

public class MenuScroller : MonoBehaviour
{
	public tk2dCamera cam;
	public float maxTranslateY;
	public float step = 290f;
	public bool allowClick = true;
	private Vector3 startPos;

	public void init ()
	{
		// resetPos returns to the position recorded here, so init must run first.
		startPos = transform.localPosition;
		float lowest = 0;
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild (i);
			// Grandchildren count at their parent's offset plus their own.
			lowest = Mathf.Min (lowest, child.localPosition.y);
			for (int j = 0; j < child.childCount; j++) {
				lowest = Mathf.Min (lowest, child.localPosition.y + child.GetChild (j).localPosition.y);
			}
		}
		// With the lowest point at -1000, screen height 640 and step 290, the limit is 650. The
		// limit never goes below 0.
		maxTranslateY = Mathf.Max (0, -lowest - cam.ScaledResolution.y + step);
	}

	public void resetPos ()
	{
		transform.localPosition = startPos;
		allowClick = true;
	}
}
