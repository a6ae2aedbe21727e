namespace Battle.Enums
{
	/// <summary>
	/// A fielder in command 3's throwing way, numbered as the slots of the battle screen's fielders
	/// (1B, 2B, SS, 3B, C, RF, CF, LF, DH, P) and of TeamInfo.Fielders (a fielder's FieldIndex - 1).
	/// </summary>
	public enum FielderPos
	{
		BASE_1 = 0,
		BASE_2 = 1,
		SHORTSTOP = 2,
		BASE_3 = 3,
		CATCHER = 4,
		RIGHT_FIELDER = 5,
		CENTER_FIELDER = 6,
		LEFT_FIELDER = 7,
		PITCHER = 9,
	}
}
