/*
 * Holds the text mesh of a mission's button.
 */
using UnityEngine;

public class MissionButton : MonoBehaviour
{
	public tk2dTextMesh txt;
}
