using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Frame resource, the EXP item type; adding it raises the player's frame.
/// </summary>
public class FrameItem : CountableResourceItem
{
    public FrameItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.EXP; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.Frame += Count;
    }
    #endregion
}
