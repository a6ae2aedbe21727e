using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Jade 3 resource; adding it raises the player's jade 3.
/// </summary>
public class Jade3Item : CountableResourceItem
{
    public Jade3Item(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.JADE3; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.Jade3 += Count;
    }
    #endregion
}
