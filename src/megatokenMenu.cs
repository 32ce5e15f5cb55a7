/*
 * Writes the megatoken count and the four token prices into the menu's text meshes.
 */
using UnityEngine;

public class megatokenMenu : MonoBehaviour
{
	public static int[] count = new int[] { 5, 15, 40, 100 };
	public StatsManager stats;
	public tk2dTextMesh tokenCount;
	public tk2dTextMesh[] costs = new tk2dTextMesh[4];

	public void drawCost ()
	{
		tokenCount.text = stats.megaTokens.ToString ();
		tokenCount.Commit ();
		for (int i = 0; i < costs.Length; i++) {
			// Cost i uses INAPP_NAMES index 5 + i, so costs 0 to 3 show tokens_1 to tokens_4.
			costs [i].text = buyCoinButton.price (stats.inAppProducts, 5 + i);
			costs [i].Commit ();
		}
	}
}
