/*
 * Holds the game's shared colour constants and the nine colour sets. The scene builder gives
 * collectible i the two colours of sets[i].
 */
using UnityEngine;

public static class ColorManager
{
	public static int aktual;

	public static Color okColor = new Color (0.2f, 0.7f, 0.3f);

	public static Color whitetransparent = new Color (1f, 1f, 1f, 0.5f);

	/// <summary>
	/// This is a two-by-two table of colours, read as coloredColor[row, column].
	/// </summary>
	public static Color[,] coloredColor = new Color[,] { { Color.white, Color.black }, { new Color (0.9f, 0.2f, 0.4f), new Color (1f, 0.8f, 0.1f) } };

	/// <summary>
	/// Only the first set starts bought and has mission 0. The others carry mission numbers rising
	/// from 4 to 35.
	/// </summary>
	public static ColorSet[] sets = new ColorSet[] {
		new ColorSet (new Color (0.9f, 0.2f, 0.4f), new Color (0.8f, 0.1f, 0.3f), true, 0),
		new ColorSet (new Color (0.2f, 0.6f, 0.9f), new Color (0.1f, 0.5f, 0.8f), false, 4),
		new ColorSet (new Color (0.3f, 0.8f, 0.3f), new Color (0.2f, 0.7f, 0.2f), false, 8),
		new ColorSet (new Color (1f, 0.6f, 0.1f), new Color (0.9f, 0.5f, 0f), false, 12),
		new ColorSet (new Color (0.6f, 0.3f, 0.8f), new Color (0.5f, 0.2f, 0.7f), false, 16),
		new ColorSet (new Color (1f, 0.9f, 0.2f), new Color (0.9f, 0.8f, 0.1f), false, 20),
		new ColorSet (new Color (0.4f, 0.4f, 0.4f), new Color (0.3f, 0.3f, 0.3f), false, 25),
		new ColorSet (new Color (0.1f, 0.8f, 0.8f), new Color (0f, 0.7f, 0.7f), false, 30),
		new ColorSet (new Color (0.6f, 0.4f, 0.2f), new Color (0.5f, 0.3f, 0.1f), false, 35)
	};
}
