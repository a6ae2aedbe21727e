namespace Battle.Enums
{
	/// <summary>
	/// A command of a PA step that is not the 2348 play result: [type, data], where data names a
	/// player as Cmd9_13 says. Commands 10 and 11 (the start skills and start values) come at the top
	/// of the battle data instead (BattleDatas.StartSkillData and StartSkillValueData).
	/// </summary>
	public enum CmdType
	{
		INGAME_SKILL = 9,
		STATUS_CHANGE = 12,
		STATUS_EQUIP_CHANGE = 13,
	}
}
