using UnityEngine;

// A colour's collectible picture; it is collected once its set has gathered GEMLIMIT gems.
public class CollectibleItem : MonoBehaviour
{
	public static int[] GEMLIMIT = new int[] { 12, 16, 20, 24, 30, 36, 44, 60, 96 };

	public int colorId;
	public bool collected;
	public GameObject gem;

	public void preparDraw ()
	{
		collected = ColorManager.sets [colorId].collectibleCollected >= GEMLIMIT [colorId];
	}
}
