namespace Guide
{
    /// <summary>
    /// What a guide request asks of GuideController: its param is either a TutorialType number or
    /// an array whose first element is one of these methods.
    /// </summary>
    public static class GuideBase
    {
        /// <summary>
        /// [METHOD_SHOW_MISSION_COMPLETE, tutorial step, SID to return to]: shows one explanation
        /// page. Not 0, so it is told apart from a bare TutorialType, whose element 0 reads as 0.
        /// </summary>
        public const int METHOD_SHOW_MISSION_COMPLETE = 1;
    }
}
