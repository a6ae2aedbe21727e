namespace Engine.Datas
{
    /// <summary>
    /// 儲存時效: how long a loaded item stays in the DatasStorage. The order counts: Clear removes
    /// every item of the given type and below.
    /// </summary>
    public enum StorageType
    {
        Not,
        WeakSave,
        StrongSave,
    }
}
