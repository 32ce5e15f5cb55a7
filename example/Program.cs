using System;
using UnityEngine;

// Starts the game: the server stand-in on loopback, the scene, a few seconds of frames, then the main menu's figures.
public static class Program
{
	public static void Main (string[] args)
	{
		GameServer server = new GameServer ();
		server.Start ();
		Scene scene = Scene.Build (server.address);
		EngineLoop.Run (3f);
		Console.WriteLine (scene.stats.highScoreInMainMenu.texts [0]);
		Console.WriteLine (scene.stats.highScoreInMainMenu.texts [1]);
		Console.WriteLine ("COINS: " + scene.stats.coins);
		server.Stop ();
	}
}
