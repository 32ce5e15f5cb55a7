/*
 * A mission that passes 4 and -1 to the Mission base, along with the given target and reward.
 */
using System;

namespace AssemblyCSharp
{
	public class ReviveMission : Mission
	{
		public static int nextDifficult;

		public ReviveMission (int target, int reward) : base (4, -1, target, reward)
		{
		}
	}
}
