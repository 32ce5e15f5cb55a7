using UnityEngine;

// The pixel walls' selection menu; loading it brings the walls' progress up to the saved total.
public class PixelWallSelect : MonoBehaviour
{
	public StatsManager stats;

	public void load ()
	{
		stats.setPixelWallProgres ();
	}
}
