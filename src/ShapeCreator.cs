/*
 * Shows the shape creator's store price, or nothing once it is bought, and shows the lock overlay
 * until it is bought.
 */
using UnityEngine;

public class ShapeCreator : MonoBehaviour
{
	public StatsManager stats;
	public tk2dTextMesh cost;
	public GameObject locked;

	public void preparDraw ()
	{
		// The price comes from product index 9. A positive saving such as 20 appends " -20%", and
		// zero or negative savings add nothing.
		cost.text = stats.boughtShapeCreator ? string.Empty : buyCoinButton.price (stats.inAppProducts, 9) + (stats.shapeCreatorSave > 0 ? " -" + stats.shapeCreatorSave + "%" : string.Empty);
		cost.Commit ();
	}

	public void reset ()
	{
		locked.SetActive (!stats.boughtShapeCreator);
	}
}
