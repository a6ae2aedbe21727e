/*
 * Fourth jade shop button: picks JADE4 packs, refreshes on JADE4 user-data updates, and shows
 * UserData.Jade4 as its balance.
 */
using UpdateUserData.Event;
using static Common.Data.Datas;

public class Jade4TokenBtn : BaseTokenBtn
{
    public override ResourceItemType Type { get { return ResourceItemType.JADE4; } }

    public override UpdateUserDataType UpdateType { get { return UpdateUserDataType.JADE4; } }

    public override void UpdateToken(object[] param = null)
    {
        UIToken.text = UserData.Jade4.ToString();
    }
}
