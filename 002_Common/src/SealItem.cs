using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Seal resource; adding it raises the player's seals.
/// </summary>
public class SealItem : CountableResourceItem
{
    public SealItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.SEAL; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.Seal += Count;
    }
    #endregion
}
