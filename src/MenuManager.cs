/*
 * Holds the menu objects, the active menu and a few flags. Awake reads whether the terms were
 * accepted from the save data.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
	public enum menus
	{
		NONE,
		GAME,
		mainMenu,
		endGameMenu,
		shopCoins,
		shopMain,
		shapeCreator,
		megaToken
	}

	public static bool TermsOK;

	public GameManager gameManager;
	public WallpaperMenu wallpaperMenu;
	public GameObject coinShopMenu, mainMenu, megatokenMenu, optionsMenu, pixelWallMenu, pixelWallsMenu, shapeCreator, shopMainMenu, wallpapersShow, waiting;
	public Transform menuHolder, pause;
	public bool askversionAlways, socialNotification, started;
	public menus activeMenu = menus.mainMenu;

	void Awake ()
	{
		// Only a stored 1 counts as accepted, and a missing key counts as not accepted.
		TermsOK = DataSaver.GetInt ("TermsOK", 0) == 1;
	}

	void Start ()
	{
		started = true;
	}

	public void initOptionsMenu ()
	{
		// The menu is activated before its two buttons are refreshed.
		optionsMenu.SetActive (true);
		optionsMenu.GetComponent<OptionsMenu> ().updateFacebookButton ();
		optionsMenu.GetComponent<OptionsMenu> ().updatePlayGameServicesButton ();
	}

	// A layout has just been drawn: the menu's layouts go into the save data.
	public void initWallpapersShow ()
	{
		wallpaperMenu.save ();
		wallpapersShow.SetActive (true);
	}

	public void showWaiting (bool show)
	{
		waiting.SetActive (show);
	}
}
