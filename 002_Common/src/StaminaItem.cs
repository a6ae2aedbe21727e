using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// Stamina resource; adding it raises the player's stamina.
/// </summary>
public class StaminaItem : CountableResourceItem
{
    public StaminaItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.STAMINA; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.Stamina += Count;
    }
    #endregion
}
