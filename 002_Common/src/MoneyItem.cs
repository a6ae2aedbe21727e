using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Money resource; adding it raises the player's money.
/// </summary>
public class MoneyItem : CountableResourceItem
{
    public MoneyItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.MONEY; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.Money += Count;
    }
    #endregion
}
