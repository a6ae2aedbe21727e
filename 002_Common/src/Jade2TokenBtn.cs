/*
 * Second jade shop button: picks JADE2 packs, refreshes on JADE2 user-data updates, and shows
 * UserData.Jade2 as its balance.
 */
using UpdateUserData.Event;
using static Common.Data.Datas;

public class Jade2TokenBtn : BaseTokenBtn
{
    public override ResourceItemType Type { get { return ResourceItemType.JADE2; } }

    public override UpdateUserDataType UpdateType { get { return UpdateUserDataType.JADE2; } }

    public override void UpdateToken(object[] param = null)
    {
        UIToken.text = UserData.Jade2.ToString();
    }
}
