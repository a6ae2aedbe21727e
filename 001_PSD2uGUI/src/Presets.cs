namespace PSD2uGUI
{
    /// <summary>
    /// The sixteen anchor presets of the RectTransform inspector, indexed [vertical, horizontal]
    /// by AnchorTypeV and AnchorTypeH: [1, 1] is middle-centre, [1, 0] middle-left, [0, 3] top
    /// stretched across the width and [3, 3] stretched both ways.
    /// The presets are shared: a builder that changes one's pivot sets it back to the centre
    /// when done.
    /// </summary>
    public static class Presets
    {
        public static readonly AnchorData[,] anchorPresets = buildPresets();

        private static AnchorData[,] buildPresets()
        {
            AnchorData[,] presets = new AnchorData[4, 4];

            for (int v = 0; v < 4; v++)
                for (int h = 0; h < 4; h++)
                    presets[v, h] = new AnchorData((AnchorTypeH)h, (AnchorTypeV)v);

            return presets;
        }
    }
}
