/*
 * Elite-token shop button: picks ELITE_TOKEN packs, refreshes on ELITE_TOKEN user-data updates,
 * and shows UserData.EliteToken.
 */
using UpdateUserData.Event;
using static Common.Data.Datas;

public class EliteTokenBtn : BaseTokenBtn {
    public override ResourceItemType Type { get { return ResourceItemType.ELITE_TOKEN; } }

    public override UpdateUserDataType UpdateType {get { return UpdateUserDataType.ELITE_TOKEN; } }

    public override void UpdateToken(object[] param = null)
    {
        UIToken.text = UserData.EliteToken.ToString();
    }
}
