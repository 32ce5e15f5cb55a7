using System;
using System.IO;
using System.Reflection;
using AssemblyCSharp;
using GooglePlayGames;
using Prime31;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Builds the example's scene on a fresh data folder, with every stand-in back at its defaults.
public static class Play
{
	public static GameServer server;

	public static string newFolder ()
	{
		string dir = Path.Combine (Path.GetTempPath (), "game-tests", Guid.NewGuid ().ToString ("N"));
		Directory.CreateDirectory (dir);
		return dir;
	}

	public static void defaults ()
	{
		// The plug-ins' static events would still call the scripts of earlier scenes.
		foreach (Type t in typeof(FuseSDK).Assembly.GetTypes ()) {
			foreach (FieldInfo f in t.GetFields (BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)) {
				if (typeof(Delegate).IsAssignableFrom (f.FieldType)) {
					f.SetValue (null, null);
				}
			}
		}
		Language.current = LanguageCode.EN;
		MenuManager.TermsOK = false;
		ReviveMission.nextDifficult = 0;
		ColorManager.aktual = 0;
		foreach (ColorSet set in ColorManager.sets) {
			set.collectibleCollected = 0;
		}
		FacebookAndroid.logout ();
		FacebookAndroid.loginAllowed = FacebookAndroid.publishAllowed = false;
		Facebook.instance.friendNames.Clear ();
		Facebook.instance.friendScores.Clear ();
		Facebook.instance.postedScore = -1;
		Facebook.instance.achievements.Clear ();
		PlayGamesPlatform.Instance.achievements.Clear ();
		GoogleIAB.products.Clear ();
		GoogleIAB.owned.Clear ();
		GoogleIAB.billingSupported = true;
		FuseSDK.gameConfiguration.Clear ();
		FuseSDK.availableZones.Clear ();
		FuseSDK.adsShown = 0;
		PlayGamesPlatform.Instance.SignOut ();
		PlayGamesPlatform.Instance.accountAvailable = false;
		PlayGamesPlatform.Instance.players.Clear ();
		PlayGamesPlatform.Instance.scores.Clear ();
		Debug.errors.Clear ();
	}

	// A tap on a button of the scene.
	public static void tap (GameObject b)
	{
		b.GetComponent<tk2dButton> ().Tap ();
	}

	// A new scene on the given folder (a new one when null), started with one frame.
	public static Scene start (string folder = null, bool terms = false)
	{
		defaults ();
		if (server == null) {
			server = new GameServer ();
			server.Start ();
		}
		Application.persistentDataPath = folder ?? newFolder ();
		if (terms) {
			DataSaver.load ();
			DataSaver.SetInt ("TermsOK", 1);
			DataSaver.Save ();
		}
		Scene scene = Scene.Build (server.address);
		EngineLoop.Step ();
		return scene;
	}
}
