namespace Main
{
    /// <summary>
    /// The reward that request 215 takes.
    /// </summary>
    public enum MainRewardType
    {
        ACTIVITY,
    }
}
