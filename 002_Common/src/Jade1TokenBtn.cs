/*
 * First jade shop button: picks JADE1 packs, refreshes on JADE1 user-data updates, and shows
 * UserData.Jade1 as its balance.
 */
using UpdateUserData.Event;
using static Common.Data.Datas;

public class Jade1TokenBtn : BaseTokenBtn
{
    public override ResourceItemType Type { get { return ResourceItemType.JADE1; } }

    public override UpdateUserDataType UpdateType { get { return UpdateUserDataType.JADE1; } }

    public override void UpdateToken(object[] param = null)
    {
        UIToken.text = UserData.Jade1.ToString();
    }
}
