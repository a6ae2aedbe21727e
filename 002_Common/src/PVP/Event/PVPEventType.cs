namespace PVP.Event
{
    /// <summary>
    /// Events on the PVP channel.
    /// </summary>
    public enum PVPEventType
    {
    }
}
