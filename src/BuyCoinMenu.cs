using UnityEngine;

public class BuyCoinMenu : MonoBehaviour
{
	public StatsManager stats;
	public tk2dTextMesh[] costs = new tk2dTextMesh[5];
	public GameObject doublerBought;

	public void prepareDraw ()
	{
		doublerBought.SetActive (stats.gainCoinMultiplier > 1);
		drawCost ();
	}

	public void drawCost ()
	{
		for (int i = 0; i < costs.Length; i++) {
			costs [i].text = buyCoinButton.price (stats.inAppProducts, i);
			costs [i].Commit ();
		}
		// The doubler's saving since its first price, beside the price while it isn't owned.
		if (stats.gainCoinMultiplier <= 1 && stats.coinDoublerSave > 0) {
			costs [4].text += " -" + stats.coinDoublerSave + "%";
			costs [4].Commit ();
		}
	}
}
