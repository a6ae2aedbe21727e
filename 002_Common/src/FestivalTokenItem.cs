using Engine.Utility;

/// <summary>
/// Festival token, an event reward; the server sends it as [FESTIVAL_TOKEN, [id, count]], and the
/// client keeps no count of it, so adding changes nothing.
/// </summary>
public class FestivalTokenItem : CountableResourceItem
{
    public FestivalTokenItem(Json db) : base(db)
    {
        Count = db[1][1].IntValue;
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.FESTIVAL_TOKEN; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
    }
    #endregion
}
