// Six bonuses with ten levels each: a level costs and needs finished missions.
public static class BonusItem
{
	/// <summary>
	/// Both tables have six rows, one per name here.
	/// </summary>
	public static string[] bonusNames = new string[] { "MAGNET", "SHIELD", "DOUBLER", "BOOSTER", "START SIZE", "AURA" };

	/// <summary>
	/// Ten levels per bonus match the ten columns of costs and missionLock.
	/// </summary>
	public static int[] maxBonusIndividualLevel = new int[] { 10, 10, 10, 10, 10, 10 };

	/// <summary>
	/// costs[row, level] is the coin price of that level: costs[2, 3] is 500.
	/// </summary>
	public static int[,] costs = new int[,] {
		{ 0, 100, 200, 400, 600, 800, 1000, 1500, 2000, 3000 },
		{ 0, 100, 200, 400, 600, 800, 1000, 1500, 2000, 3000 },
		{ 50, 150, 300, 500, 700, 900, 1200, 1600, 2200, 3200 },
		{ 50, 150, 300, 500, 700, 900, 1200, 1600, 2200, 3200 },
		{ 100, 200, 400, 600, 800, 1000, 1400, 1800, 2400, 3500 },
		{ 100, 200, 400, 600, 800, 1000, 1400, 1800, 2400, 3500 }
	};

	/// <summary>
	/// missionLock[row, level] is the count of finished missions needed: missionLock[0, 2] is 3.
	/// </summary>
	public static int[,] missionLock = new int[,] {
		{ 0, 1, 3, 5, 8, 11, 14, 18, 22, 26 },
		{ 0, 2, 4, 6, 9, 12, 15, 19, 23, 27 },
		{ 1, 3, 5, 7, 10, 13, 16, 20, 24, 28 },
		{ 2, 4, 6, 8, 11, 14, 17, 21, 25, 29 },
		{ 3, 5, 7, 9, 12, 15, 18, 22, 26, 30 },
		{ 4, 6, 8, 10, 13, 16, 19, 23, 27, 31 }
	};
}
