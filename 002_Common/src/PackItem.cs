using Engine.Utility;

/// <summary>
/// Package resource (禮盒), shown from a package row only; it is never added to the resources.
/// </summary>
public class PackItem : CountableResourceItem
{
    public PackItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.PACK; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        throw new System.NotSupportedException("禮盒無法加入資源中, 只做為封包使用");
    }
    #endregion
}
