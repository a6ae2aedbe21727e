namespace PSD2uGUI
{
    /// <summary>
    /// What the importer read from the PSD that the builders need: the design's size in pixels
    /// and the format its layers were written in. Set them before building.
    /// </summary>
    public static class Importer
    {
        public static int resX = 0;
        public static int resY = 0;

        // The layers' file format, upper case; the file extension is its lower case.
        public static string fileFormat = "PNG";
    }
}
