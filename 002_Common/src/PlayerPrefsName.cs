/// <summary>
/// 管理所有有使用DeviceInfoManager.PlayerPrefersSetString方法的名稱
/// </summary>
public class PlayerPrefsName
{
    /// <summary>
    /// 登入時使用的平台
    /// </summary>
    public static readonly string LoginPlatform = "LoginPlatform";

    /// <summary>
    /// 遊戲登入的帳號
    /// </summary>
    public static readonly string Account = "Account";

    /// <summary>
    /// 遊戲登入的密碼
    /// </summary>
    public static readonly string Password = "Password";

    /// <summary>
    /// Facebook User ID
    /// </summary>
    public static readonly string FbUserId = "FbUserId";

    /// <summary>
    /// 玩家上次登入用的伺服器
    /// </summary>
    public static readonly string Server = "Server";

	/// <summary>
	/// 遊戲中的音效是否開啟
	/// </summary>
	public static readonly string Musice = "Musice";

    /// <summary>
    /// 遊戲中的音樂是否開啟
    /// </summary>
    public static readonly string Sound = "Sound";

    /// <summary>
    /// 籌碼交換日期
    /// </summary>
    public static readonly string ChipCanChangeFlag = "ChipCanChangeFlag";

    /// <summary>
    /// 是否進行快速戰鬥
    /// </summary>
    public static readonly string QuickBattle = "QuickBattle";

    /// <summary>
    /// 是否每次詢問是否要進行快速戰鬥
    /// </summary>
    public static readonly string AskQuickBattle = "AskQuickBattle";

    /// <summary>
    /// 熱血武俠紅泉浴12有資料是否已通知
    /// </summary>
    public static readonly string EnableHotSpring12RewardNotify = "EnableHotSpring12RewardNotify";

    /// <summary>
    /// 熱血武俠紅泉浴18有資料是否已通知
    /// </summary>
    public static readonly string EnableHotSpring18RewardNotify = "EnableHotSpring18RewardNotify";
    /// <summary>
    /// 懶人相關通知
    /// </summary>
    public static readonly string EnableFullEnergyNotify = "EnableFullEnergyNotify";

    /// <summary>
    /// 檢查賽季通知打開
    /// </summary>
    public static readonly string EnableSeasonEndNotify = "EnableSeasonEndNotify";

    /// <summary>
    /// Facebook左下角訊息
    /// </summary>
    public static readonly string ShownFBBindMessage = "ShownFBBindMessage";
}
