using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Jade 4 resource; adding it raises the player's jade 4.
/// </summary>
public class Jade4Item : CountableResourceItem
{
    public Jade4Item(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.JADE4; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.Jade4 += Count;
    }
    #endregion
}
