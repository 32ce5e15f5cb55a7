/*
 * Switches the options menu's on and off button pairs to match the Facebook session and the
 * game-services sign-in.
 */
using Prime31;
using UnityEngine;

public class OptionsMenu : MonoBehaviour
{
	public static OptionsMenu _instance;
	public StatsManager stats;
	public bool allowClick = true;
	public GameObject facebookOn;
	public GameObject facebookOff;
	public GameObject playGamesOn;
	public GameObject playGamesOff;

	private void Awake ()
	{
		// _instance points at the most recently awakened options menu.
		_instance = this;
	}

	public void updateFacebookButton ()
	{
		bool on = FacebookAndroid.isSessionValid ();
		facebookOn.SetActive (on);
		facebookOff.SetActive (!on);
	}

	public void updatePlayGameServicesButton ()
	{
		playGamesOn.SetActive (stats.gameServicesAutenticateResult);
		playGamesOff.SetActive (!stats.gameServicesAutenticateResult);
	}
}
