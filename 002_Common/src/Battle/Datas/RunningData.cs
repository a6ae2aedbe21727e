using Battle.Enums;
using Engine.Utility;

namespace Battle.Datas
{
	/// <summary>
	/// One runner's move in a play, from command [4, from, to, out, scored, leaves base]; a flag left
	/// out reads false. Runner is the player standing at From, which the battle screen fills in when
	/// it plays the move.
	/// </summary>
	public class RunningData
	{
		public RunningData(Json cmd)
		{
			From = (RunnerPos)cmd[1].IntValue;
			To = (RunnerPos)cmd[2].IntValue;
			IsOut = cmd[3];
			IsGotPoint = cmd[4];
			IsLeaveBase = cmd[5];
		}

		public RunnerPos From { get; private set; }

		public RunnerPos To { get; private set; }

		public bool IsOut { get; private set; }

		public bool IsGotPoint { get; private set; }

		public bool IsLeaveBase { get; private set; }

		public PlayerBattleDB Runner { get; set; }
	}
}
