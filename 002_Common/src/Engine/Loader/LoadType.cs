namespace Engine.Loader
{
    /// <summary>
    /// How LoaderManager fetches a file: a plain download, or the cached copy of that version
    /// when there is one.
    /// </summary>
    public enum LoadType
    {
        Download,
        CacheOrDownload,
    }
}
