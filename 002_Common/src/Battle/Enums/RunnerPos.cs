namespace Battle.Enums
{
	/// <summary>
	/// Where a runner of the batting side stands. The bases follow each other from the batter's
	/// box to home (BASE), so a runner goes from one to the next by adding 1.
	/// </summary>
	public enum RunnerPos
	{
		OUT = 0,
		HITTER = 1,
		BASE_1_RUNNER = 2,
		BASE_2_RUNNER = 3,
		BASE_3_RUNNER = 4,
		BASE = 5,
	}
}
