/*
 * Third jade shop button: picks JADE3 packs, refreshes on JADE3 user-data updates, and shows
 * UserData.Jade3 as its balance.
 */
using UpdateUserData.Event;
using static Common.Data.Datas;

public class Jade3TokenBtn : BaseTokenBtn
{
    public override ResourceItemType Type { get { return ResourceItemType.JADE3; } }

    public override UpdateUserDataType UpdateType { get { return UpdateUserDataType.JADE3; } }

    public override void UpdateToken(object[] param = null)
    {
        UIToken.text = UserData.Jade3.ToString();
    }
}
