using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Gold glove chip resource; adding it raises the player's gold glove chips.
/// </summary>
public class GoldGloveChipItem : CountableResourceItem
{
    public GoldGloveChipItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.GOLD_GLOVE_CHIP; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        ChipData.GoldGloveCount += Count;
    }
    #endregion
}
