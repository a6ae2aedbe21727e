using Common.Players;
using Engine.Utility;

namespace Battle.Datas
{
	/// <summary>
	/// A player of a match line-up: the card as PlayerDB reads it from the line-up's member row
	/// (its FieldIndex is the fielding position, from 1), the team it plays for and its skill status.
	/// </summary>
	public class PlayerBattleDB : PlayerDB
	{
		public PlayerBattleDB(TeamInfo team, Json data) : base(data)
		{
			Team = team;
			Status = new PlayerStatusData();
		}

		public TeamInfo Team { get; private set; }

		public PlayerStatusData Status { get; private set; }
	}
}
