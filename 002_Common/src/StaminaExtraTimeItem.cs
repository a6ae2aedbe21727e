using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Stamina refill countdown: the server sends the seconds left, not a change, so adding sets them.
/// </summary>
public class StaminaExtraTimeItem : CountableResourceItem
{
    public StaminaExtraTimeItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.STAMINA_EXTRA_TIME; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.StaminaDuration = Count;
    }
    #endregion
}
