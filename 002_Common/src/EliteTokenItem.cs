using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Elite token resource (精英令); adding it raises the player's elite tokens.
/// </summary>
public class EliteTokenItem : CountableResourceItem
{
    public EliteTokenItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.ELITE_TOKEN; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.EliteToken += Count;
    }
    #endregion
}
