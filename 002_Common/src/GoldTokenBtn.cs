/*
 * Gold shop button: sets only its GOLD type and update type, and keeps the base UpdateToken.
 */
using UpdateUserData.Event;
using static Common.Data.Datas;

public class GoldTokenBtn : BaseTokenBtn
{
    public override ResourceItemType Type { get { return ResourceItemType.GOLD; } }

    public override UpdateUserDataType UpdateType { get { return UpdateUserDataType.GOLD; } }
}
