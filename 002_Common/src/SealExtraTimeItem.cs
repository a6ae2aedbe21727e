using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Seal refill countdown: the server sends the seconds left, not a change, so adding sets them.
/// </summary>
public class SealExtraTimeItem : CountableResourceItem
{
    public SealExtraTimeItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.SEAL_EXTRA_TIME; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.SealDuration = Count;
    }
    #endregion
}
