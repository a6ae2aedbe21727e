using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Jade 2 resource; adding it raises the player's jade 2.
/// </summary>
public class Jade2Item : CountableResourceItem
{
    public Jade2Item(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.JADE2; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.Jade2 += Count;
    }
    #endregion
}
