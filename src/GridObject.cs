/// <summary>
/// Plain data record for a grid object: integer fields and a bought flag.
/// </summary>
public class GridObject
{
	public int type, colored, crashed, otherData, missionToUnlock;
	public bool bought;
}
