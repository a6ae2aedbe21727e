namespace Grant.Event
{
    /// <summary>
    /// Events on the grant screen's GrantEvent channel.
    /// </summary>
    public enum GrantEventType
    {
        SELECT_EATER,
        CANCEL_EATER,
        SELECT_ITEM,
        ITEM_BOUNCE,
    }
}
