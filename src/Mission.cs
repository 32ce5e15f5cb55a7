using System;

namespace AssemblyCSharp
{
	// A mission counts the events of its kind (a value of at least param, or any with param -1) up to target.
	public class Mission
	{
		public int kind;
		public int param = -1;
		public int target = 1;
		public int progress;
		public int reward;

		public Mission (int kind, int param, int target, int reward)
		{
			this.kind = kind;
			this.param = param;
			this.target = target;
			this.reward = reward;
		}

		public void send (int kind, int value)
		{
			if (kind == this.kind && (param < 0 || value >= param) && progress < target) {
				progress++;
			}
		}

		public bool isComplete ()
		{
			return progress >= target;
		}

		public string description ()
		{
			return addColorSymbols (progress + "/" + target);
		}

		// '#' switches the text mesh to its second colour.
		public static string addColorSymbols (string str)
		{
			return "#" + str + "#";
		}
	}
}
