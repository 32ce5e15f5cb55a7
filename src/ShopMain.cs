/*
 * Shows the no-offer product as bought, or shows its store price from product index 10 if it is
 * not bought.
 */
using UnityEngine;

public class ShopMain : MonoBehaviour
{
	public StatsManager stats;
	public tk2dTextMesh noAdsCost;
	public GameObject noAdsBought;

	public void prepareDraw ()
	{
		noAdsBought.SetActive (stats.buyNoOffer);
		noAdsCost.text = stats.buyNoOffer ? string.Empty : buyCoinButton.price (stats.inAppProducts, 10);
		noAdsCost.Commit ();
	}
}
