namespace Battle.Enums
{
	/// <summary>
	/// Command 2's direction of the hit: the fielder the ball goes to, numbered as the position
	/// label rows of the string table (row 140 + value - 1), then the foul sides. IGNORE is a play
	/// with no batted ball.
	/// </summary>
	public enum Cmd2Main
	{
		IGNORE = 0,
		B1 = 1,
		B2 = 2,
		SS = 3,
		B3 = 4,
		C = 5,
		RF = 6,
		CF = 7,
		LF = 8,
		P = 9,
		B1_OUTSIDE = 10,
		B3_OUTSIDE = 11,
	}
}
