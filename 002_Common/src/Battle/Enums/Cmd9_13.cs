namespace Battle.Enums
{
	/// <summary>
	/// Where the player that a skill or status command (9 to 13) names stands, its element 1 in
	/// [team (1 home, else away), position, number from 1, ...]: a batter of the order, a pitcher, a
	/// base runner or the catcher.
	/// </summary>
	public enum Cmd9_13
	{
		FIELDER = 1,
		PITCHER = 2,
		BASE1 = 3,
		BASE2 = 4,
		CATCHER = 5,
		BASE3 = 6,
	}
}
