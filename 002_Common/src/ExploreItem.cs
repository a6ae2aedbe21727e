using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Explore resource; adding it raises the player's explore points.
/// </summary>
public class ExploreItem : CountableResourceItem
{
    public ExploreItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.EXPLORE; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.Explore += Count;
    }
    #endregion
}
