using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// VIP month card (月卡): the server sends the seconds left (rid 10's monthly_payment), so adding sets them.
/// </summary>
public class VipMonthItem : CountableResourceItem
{
    public VipMonthItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.VIP_MONTH; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.VipMonthDuration = Count;
    }
    #endregion
}
