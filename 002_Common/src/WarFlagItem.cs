using static Common.Data.Datas;
using Engine.Utility;

/// <summary>
/// War flag resource (征戰令); adding it raises the player's war flags.
/// </summary>
public class WarFlagItem : CountableResourceItem
{
    public WarFlagItem(Json db) : base(db)
    {
    }

    #region Properties

    public override ResourceItemType ResourceType
    {
        get { return ResourceItemType.WAR_FLAG; }
    }

    #endregion

    #region Public methods

    public override void AddToResource()
    {
        UserData.WarFlag += Count;
    }
    #endregion
}
