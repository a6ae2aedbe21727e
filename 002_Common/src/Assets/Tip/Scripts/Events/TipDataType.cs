namespace Assets.Tip.Scripts.Events
{
    /// <summary>
    /// Events on TipManager's tip data channel.
    /// </summary>
    public enum TipDataType
    {
        UDPATE,
    }
}
