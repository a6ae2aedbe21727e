namespace Battle.Enums
{
	/// <summary>
	/// Command 2's result of the play, numbered as the tip rows of the string table: the tip of a
	/// result is row 105 + value - 1 (walk 114, strikeout 116, wild pitch 123, pick-off 132, steals
	/// 133 and 134).
	/// </summary>
	public enum Cmd2Sub
	{
		FLY_1B = 1,
		LINE_1B = 2,
		GROUND_1B = 3,
		GROUND_THROUGH_1B = 4,
		BUNT_1B = 5,
		FLY_2B = 6,
		FLY_3B = 7,
		HOMERUN = 8,
		ERROR = 9,
		BB = 10,
		IBB = 11,
		SO = 12,
		BUNT_SO = 13,
		BUNT = 14,
		BUNT_OUT = 15,
		INFIELD_GROUND_KILL = 16,
		INFIELD_GROUND_FC = 17,
		INFIELD_GROUND_DOUBLE_KILL = 18,
		PB = 19,
		INFIELD_FLY_KILL = 20,
		OUTFIELDER_FLY_KILL = 21,
		FOUL_KILL = 22,
		INFIELD_LINE_DOUBLE_KILL = 23,
		OUTFIELDER_FLY_SACRIFICE = 24,
		OUTFIELDER_FLY_THROWING = 25,
		TRIPLE_KILL = 26,
		SQUEEZE = 27,
		PITCH_OUT = 28,
		STOLE_SUCCESS = 29,
		STOLE_FAULT = 30,
		BUNT_OUT_1 = 31,
		BUNT_OUT_2 = 32,
	}
}
