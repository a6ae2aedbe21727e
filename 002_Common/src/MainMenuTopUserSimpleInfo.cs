// 主選單玩家資訊 - 頭頁部分

using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using static Common.Data.Datas;
using Common.Settings;
using Common.Players;
using Common.Players.Enums;

/// <summary>
/// Player header. Initial fills the portrait, nickname, level and exp bar and subscribes to LEVEL
/// and FRAME events. Delete must be paired with it to unsubscribe.
/// </summary>
public class MainMenuTopUserSimpleInfo : MonoBehaviour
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
    /// Last computed exp fraction, read by OnHeadDown. It stays 0 until UpdateExp succeeds.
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
        // Level table row 21 gives the threshold at the current and the next level. If either
        // lookup is -1, the bar and _expPercent keep their previous values.
        int levelStart = SBSettings.Level[21].Value(UserData.Level);
        int levelEnd = SBSettings.Level[21].Value(UserData.Level + 1);

        if (levelStart != -1 && levelEnd != -1)
        {
            int levelTotal = levelEnd - levelStart;

            // Progress within the level. For example, start 100, end 300 and Frame 150 give 50 /
            // 200 = 0.25.
            _expPercent = (float)(UserData.Frame - levelStart) / (float)levelTotal;
            ExpBar.fillAmount = _expPercent;
        }
    }

    public void OnHeadDown()
    {
        // A fraction of 0.25 is shown as 25.00.
        string str = string.Format("經驗值 {0}%", (_expPercent * 100).ToString("#0.00"));

        // > Show Tip
        TipManager.ShowTip(Tip.TipID.NormalTip, str, new Vector3(-300, 200, 0));
    }

    public void OnHeadUp()
    {

    }
}
