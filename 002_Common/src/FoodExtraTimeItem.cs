using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Food refill countdown: the server sends the seconds left, not a change, so adding sets them.
/// </summary>
public class FoodExtraTimeItem : CountableResourceItem
{
    public FoodExtraTimeItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.FOOD_EXTRA_TIME; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.FoodDuration = Count;
    }
    #endregion
}
