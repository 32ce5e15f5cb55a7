/*
 * Shows one promotion item by name: a bonus, hat, shape or collectible set. It also records the
 * item's kind and index. Each init method passes a kind number from 0 to 3 to show, which makes
 * the box visible and arms checkIsBought. A purchase callback can then call checkIsBought to hide
 * the box once that item is owned.
 */
using System;
using UnityEngine;

public class PromoBox : MonoBehaviour
{
	public StatsManager stats;
	public tk2dTextMesh text;
	public bool repeatShow;
	public bool shape;
	public int isHat = -1;
	public Action checkIsBought;
	public int shownKind;
	public int shownId;

	public void initBonus (int i)
	{
		show (0, i, BonusItem.bonusNames [i]);
	}

	public void initHat (int i)
	{
		show (1, i, stats.hats.names [i]);
	}

	public void initShape (int i)
	{
		show (2, i, stats.gridObjectGenerator.gridObjects [i].type.ToString ());
	}

	public void initWorld (int i)
	{
		show (3, i, Language.Get ("COLLECTIBLE_" + i));
	}

	/// <summary>
	/// Shows the first hat not yet bought. If every hat is bought, nothing is shown and the box
	/// stays as it was.
	/// </summary>
	public void initSomePromeBox ()
	{
		for (int i = 0; i < stats.hats.bought.Length; i++) {
			if (!stats.hats.bought [i]) {
				initHat (i);
				return;
			}
		}
	}

	private void show (int kind, int id, string name)
	{
		shownKind = kind;
		shownId = id;
		gameObject.SetActive (true);
		text.text = name;
		text.Commit ();
		checkIsBought = hideIfBought;
	}

	private void hideIfBought ()
	{
		bool bought = shownKind == 1 ? stats.hats.bought [shownId] : shownKind == 2 ? stats.gridObjectGenerator.gridObjects [shownId].bought : shownKind == 3 && ColorManager.sets [shownId].bought;
		if (bought) {
			gameObject.SetActive (false);
		}
	}
}
