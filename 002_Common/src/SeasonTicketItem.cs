using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Season ticket resource; adding it raises the player's season tickets.
/// </summary>
public class SeasonTicketItem : CountableResourceItem
{
    public SeasonTicketItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.SEASON_TICKET; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.SeasonTicket.Value += Count;
    }
    #endregion
}
