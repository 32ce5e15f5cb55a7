/*
 * Keeps the player's size and scales its transform uniformly to match it.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public bool isDestroyer;
	public int size = 1;

	public void changeSize (int newSize)
	{
		size = newSize;
		transform.localScale = Vector3.one * size;
	}
}
