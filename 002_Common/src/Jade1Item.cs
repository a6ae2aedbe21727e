using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Jade 1 resource (金球); adding it raises the player's jade 1.
/// </summary>
public class Jade1Item : CountableResourceItem
{
    public Jade1Item(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.JADE1; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.Jade1 += Count;
    }
    #endregion
}
