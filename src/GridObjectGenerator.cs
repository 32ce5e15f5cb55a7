using System.Collections.Generic;
using UnityEngine;

// 100 shape types in three size groups; the first ten small and middle shapes and two big ones are owned from the start.
public class GridObjectGenerator : MonoBehaviour
{
	public List<GridObject> gridObjects = new List<GridObject> ();
	public List<GridObject>[] sortedObjects;
	public int[] allowedBonuses = new int[BonusItem.bonusNames.Length];
	public int[] isSeeBonuses = new int[BonusItem.bonusNames.Length];

	public void start ()
	{
		gridObjects.Clear ();
		sortedObjects = new List<GridObject>[] { new List<GridObject> (), new List<GridObject> (), new List<GridObject> () };
		for (int i = 0; i < 100; i++) {
			GridObject shape = new GridObject ();
			shape.type = i;
			int group = i * 3 / 100;
			int index = sortedObjects [group].Count;
			shape.bought = index < (group == 2 ? 2 : 10);
			shape.missionToUnlock = shape.bought ? 0 : (group == 2 && index % 5 == 0 ? -1 - index % 11 : index * 2);
			gridObjects.Add (shape);
			sortedObjects [group].Add (shape);
		}
	}
}
