using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Gold resource; adding it raises the player's gold.
/// </summary>
public class GoldItem : CountableResourceItem
{
    public GoldItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.GOLD; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.Gold += Count;
    }
    #endregion
}
