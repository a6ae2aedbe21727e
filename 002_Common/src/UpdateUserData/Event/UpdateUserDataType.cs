namespace UpdateUserData.Event
{
    /// <summary>
    /// What changed in the user's data; UserData dispatches it on UserEvent.
    /// </summary>
    public enum UpdateUserDataType
    {
        GOLD,
        MONEY,
        STAMINA,
        STAMINA_EXTRA_TIME,
        SEAL,
        SEAL_EXTRA_TIME,
        FOOD,
        FOOD_EXTRA_TIME,
        VIP_MONTH,
        VIP_MONTH_EXTRA_TIME,
        DG_SCORE,
        LEVEL,
        PACKET,
        FRAME,
        JADE1,
        JADE2,
        JADE3,
        JADE4,
        GOLD_GLOVE,
        WAR_FLAG,
        ELITE_TOKEN,
        EXPLORE,
        EXPLORE_EXTRA_TIME,
    }
}
