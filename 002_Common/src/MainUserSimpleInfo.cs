// 主選單玩家資訊 - 頭頁部分

using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using static Common.Data.Datas;
using Common.Settings;
using Common.Players;
using Common.Players.Enums;

/// <summary>
/// Same header logic as the top-bar player info. Initial draws the portrait, nickname, level and
/// exp and registers LEVEL and FRAME callbacks on UserData.UserEvent. Delete removes them, so the
/// two calls must be paired.
/// </summary>
public class MainUserSimpleInfo : MonoBehaviour
{
    [Comment("隊長頭像", CommentType.Info)]
    public RawImage CaptainImage;

    [Comment("暱稱", CommentType.Info)]
    public Text NickName;

    [Comment("等級", CommentType.Info)]
    public Text Level;

    [Comment("等級提示", CommentType.Info)]
    public TextTipController LevelTip;

    [Comment("六角經驗值圖示", CommentType.Info)]
    public Image ExpBar;

    /// <summary>
    /// Cached for the tooltip in OnHeadDown. The float default of 0 applies until a successful
    /// UpdateExp.
    /// </summary>
    private float _expPercent;

    public void Initial()
    {
        // 初始化 頭像 - 暱稱
        PlayerBase playerbase = new PlayerBase(UserData.Captain);
        playerbase.AddPlayerImage(PlayerImageSize.GREAT, CaptainImage);
        NickName.text = UserData.NickName;

        // 初始化 等級 - 經驗值
        UpdateLevel();
        UpdateExp();
        UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.LEVEL, UpdateLevel);
        UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.FRAME, UpdateExp);
    }

    public void Delete()
    {
        // 關閉事件監聽
        UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.LEVEL, UpdateLevel);
        UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.FRAME, UpdateExp);
    }

    void UpdateLevel(params object[] param)
    {
        if (Level != null)
        {
            Level.text = UserData.Level.ToString();
        }
    }

    // 更新經驗值
    void UpdateExp(params object[] param)
    {
        // Thresholds for the current and next level come from Level table row 21. A -1 from either
        // lookup skips the update.
        int levelStart = SBSettings.Level[21].Value(UserData.Level);
        int levelEnd = SBSettings.Level[21].Value(UserData.Level + 1);

        if (levelStart != -1 && levelEnd != -1)
        {
            int levelTotal = levelEnd - levelStart;

            // The float casts avoid integer division. For example, Frame 250 between 200 and 400
            // gives 50 / 200 = 0.25, a quarter fill.
            _expPercent = (float)(UserData.Frame - levelStart) / (float)levelTotal;
            ExpBar.fillAmount = _expPercent;
        }
    }

    public void OnHeadDown()
    {
        // "#0.00" keeps two decimals and at least one integer digit, so 0.05 becomes 5.00.
        string str = string.Format("經驗值 {0}%", (_expPercent * 100).ToString("#0.00"));

        // > Show Tip
        TipManager.ShowTip(Tip.TipID.NormalTip, str, new Vector3(-300, 200, 0));
    }

    public void OnHeadUp()
    {

    }
}
