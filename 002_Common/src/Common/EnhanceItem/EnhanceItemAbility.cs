namespace Common.EnhanceItem.Enums
{
    /// <summary>
    /// The ability an enhance item raises: the AbilityId of the enhance item table, in the order of
    /// their names in the string table (1941 to 1944).
    /// </summary>
    public enum EnhanceItemAbility
    {
        CONTACT = 1,
        POWER = 2,
        AGILITY = 3,
        MENTAL = 4,
    }
}
