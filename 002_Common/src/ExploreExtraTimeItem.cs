using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Explore refill countdown: the server sends the seconds left, not a change, so adding sets them.
/// </summary>
public class ExploreExtraTimeItem : CountableResourceItem
{
    public ExploreExtraTimeItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.EXPLORE_EXTRA_TIME; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.ExploreDuration = Count;
    }
    #endregion
}
