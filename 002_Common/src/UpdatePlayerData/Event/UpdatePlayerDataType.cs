namespace UpdatePlayerData.Event
{
    /// <summary>
    /// What changed in the player cards' data; PlayerData dispatches it on PlayerEvent.
    /// </summary>
    public enum UpdatePlayerDataType
    {
        UPDATE_INFO,
        UPDATE_TEAM_NUM,
    }
}
