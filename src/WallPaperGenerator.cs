/*
 * Fills in a wallpaper button's random layout in place. Each x position still at float.MinValue
 * gets a random value up to 640, and each y position up to 960. Each shape id still at
 * int.MinValue gets the type of a random grid object, so values already filled are kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class WallPaperGenerator : MonoBehaviour
{
	public WallpaperButton shown;

	public void prepareDraw (int id, WallpaperButton b)
	{
		shown = b;
		fill (b.posX, 640f);
		fill (b.posY, 960f);
		fill (b.posXw, 640f);
		fill (b.posYw, 960f);
		List<GridObject> shapes = b.stats.gridObjectGenerator.gridObjects;
		for (int i = 0; i < b.shapeIDs.Length; i++) {
			if (b.shapeIDs [i] == int.MinValue) {
				b.shapeIDs [i] = shapes [Random.Range (0, shapes.Count)].type;
			}
		}
	}

	private static void fill (float[] pos, float max)
	{
		for (int i = 0; i < pos.Length; i++) {
			if (pos [i] == float.MinValue) {
				pos [i] = Random.Range (0f, max);
			}
		}
	}
}
