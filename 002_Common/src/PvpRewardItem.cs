using Engine.Utility;

/// <summary>
/// PVP reward resource; the client keeps no count of it, so adding changes nothing.
/// </summary>
public class PvpRewardItem : CountableResourceItem
{
    public PvpRewardItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.PVP_REWARD; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
    }
    #endregion
}
