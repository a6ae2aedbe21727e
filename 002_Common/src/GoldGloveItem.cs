using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Gold glove resource; adding it raises the player's gradeup pearls, which UserData reports as GOLD_GLOVE.
/// </summary>
public class GoldGloveItem : CountableResourceItem
{
    public GoldGloveItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.GOLD_GLOVE; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.GradeupPearl += Count;
    }
    #endregion
}
