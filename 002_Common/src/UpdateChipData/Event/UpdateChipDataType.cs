namespace UpdateChipData.Event
{
    /// <summary>
    /// Which shared fragment count changed; ChipData dispatches it on ChipEvent.
    /// </summary>
    public enum UpdateChipDataType
    {
        GOLD_CHIP,
        SILVER_CHIP,
        GOLD_GLOVE_CHIP,
    }
}
