using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Gold universal chip resource; adding it raises the player's gold chips.
/// </summary>
public class GoldChipItem : CountableResourceItem
{
    public GoldChipItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.GOLD_CHIP; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        ChipData.GoldCount += Count;
    }
    #endregion
}
