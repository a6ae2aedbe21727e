using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Silver universal chip resource; adding it raises the player's silver chips.
/// </summary>
public class SilverChipItem : CountableResourceItem
{
    public SilverChipItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.SILVER_CHIP; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        ChipData.SilverCount += Count;
    }
    #endregion
}
