/*
 * War-flag shop button: picks WAR_FLAG packs, refreshes on WAR_FLAG user-data updates, and shows
 * UserData.WarFlag as its balance.
 */
using UpdateUserData.Event;
using static Common.Data.Datas;

public class WarFlagTokenBtn : BaseTokenBtn
{

    public override ResourceItemType Type { get { return ResourceItemType.WAR_FLAG; } }

    public override UpdateUserDataType UpdateType { get { return UpdateUserDataType.WAR_FLAG; } }

    public override void UpdateToken(object[] param = null)
    {
        UIToken.text = UserData.WarFlag.ToString();
    }
}
