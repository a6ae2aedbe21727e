namespace Common.Players.Enums
{
    /// <summary>
    /// 技能種類: the Type of a skill in the skill table, as the big card and the replace card read
    /// it; the value is also the index of the skill's icon in their open and closed icon sprites.
    /// </summary>
    public enum PlayerSkillType
    {
        DIRECT = 0,
        INDIRECT = 1,
        OPEN = 2,
    }
}
