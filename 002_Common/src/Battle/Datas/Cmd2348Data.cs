using System.Collections.Generic;
using Battle.Enums;
using Engine.Utility;

namespace Battle.Datas
{
	/// <summary>
	/// The play result of a PA step: a list of commands, each an array led by its number.
	/// [2, direction (Cmd2Main), result (Cmd2Sub)] is the batted ball;
	/// [3, fielder, fielder, ...] the fielders the ball goes through (FielderPos);
	/// [4, from, to, out, scored, leaves base] one runner's move (RunnerPos, flags 1 or 0);
	/// [8, runs, hits, errors, outs] what the play adds to the score.
	/// A command that is missing leaves its part empty.
	/// </summary>
	public class Cmd2348Data
	{
		/// <summary>
		/// Runs, hits, errors and outs that the play adds.
		/// </summary>
		public class ScoreData
		{
			public int R { get; set; }
			public int H { get; set; }
			public int E { get; set; }
			public int O { get; set; }
		}

		public Cmd2348Data(Json data)
		{
			ThrowingWay = new List<FielderPos>();
			RunningWay = new List<RunningData>();
			Score = new ScoreData();
			foreach (Json cmd in data)
			{
				switch (cmd[0].IntValue)
				{
					case 2:
						HitDirection = (Cmd2Main)cmd[1].IntValue;
						HitResult = (Cmd2Sub)cmd[2].IntValue;
						break;
					case 3:
						for (int i = 1; i < cmd.Count; i++)
						{
							ThrowingWay.Add((FielderPos)cmd[i].IntValue);
						}
						break;
					case 4:
						RunningWay.Add(new RunningData(cmd));
						break;
					case 8:
						Score.R = cmd[1].IntValue;
						Score.H = cmd[2].IntValue;
						Score.E = cmd[3].IntValue;
						Score.O = cmd[4].IntValue;
						break;
				}
			}
		}

		public Cmd2Main HitDirection { get; private set; }

		public Cmd2Sub HitResult { get; private set; }

		public List<FielderPos> ThrowingWay { get; private set; }

		public List<RunningData> RunningWay { get; private set; }

		public ScoreData Score { get; private set; }
	}
}
