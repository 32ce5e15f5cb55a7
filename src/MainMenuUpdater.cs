/*
 * Hides the no-ads button, then shows it again after a delay unless stats.buyNoOffer is set.
 */
using System.Collections;
using UnityEngine;

public class MainMenuUpdater : MonoBehaviour
{
	public StatsManager stats;
	public GameObject noAdsButton;

	public void reshowButton (float delay, bool b)
	{
		noAdsButton.SetActive (false);
		StartCoroutine (reshow (delay));
	}

	private IEnumerator reshow (float delay)
	{
		// With no delay, the coroutine shows the button within the same StartCoroutine call.
		if (delay > 0) {
			yield return new WaitForSeconds (delay);
		}
		noAdsButton.SetActive (!stats.buyNoOffer);
	}
}
