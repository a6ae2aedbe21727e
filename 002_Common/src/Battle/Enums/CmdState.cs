namespace Battle.Enums
{
	/// <summary>
	/// The kind of a battle step, read from the step's element 0: a plate appearance (PA) or a play
	/// between pitches with the same batter (NOPA), the change of half-inning (NEXT), the end of the
	/// match, a pitcher change (element 1: the new pitcher's number, from 1) and a status list sent
	/// back (element 1).
	/// </summary>
	public enum CmdState
	{
		PA = 1,
		NOPA = 2,
		NEXT = 3,
		GAMEOVER = 4,
		CHANGE_PITCHER = 5,
		STATUS_BACK = 6,
	}
}
