/*
 * Holds one two-tone colour pair, with a bought flag and a mission number. The constructor leaves
 * collectibleCollected at zero.
 */
using UnityEngine;

public class ColorSet
{
	public Color oddColor, evenColor;
	public bool bought;
	public int mission, collectibleCollected;

	public ColorSet (Color oddColor, Color evenColor, bool bought, int mission)
	{
		this.oddColor = oddColor;
		this.evenColor = evenColor;
		this.bought = bought;
		this.mission = mission;
	}
}
