namespace Guide
{
    /// <summary>
    /// How the tutorial runs: the whole guide with its battle, or only the closing step.
    /// </summary>
    public enum TutorialType
    {
        ALL,
        SKIP,
    }
}
