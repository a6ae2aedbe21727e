using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// DG score resource; adding it raises the player's DG score.
/// </summary>
public class DgScoreItem : CountableResourceItem
{
    public DgScoreItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.DG_SCORE; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.DgScore += Count;
    }
    #endregion
}
