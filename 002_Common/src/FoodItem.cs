using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Food resource; adding it raises the player's food.
/// </summary>
public class FoodItem : CountableResourceItem
{
    public FoodItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.FOOD; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.Food += Count;
    }
    #endregion
}
