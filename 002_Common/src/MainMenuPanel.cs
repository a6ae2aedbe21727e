// MainMenu 主選單動畫

using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Engine.Utility;


/// <summary>
/// Collapsible main menu. OnEnable and OnClick pick the animation and arrow direction from
/// MainControl.Instance.ScrollPageStatus, where false means expanded. A reward badge appears only
/// while the menu is collapsed and at least one of five reward flags is set.
/// </summary>
public class MainMenuPanel : MonoBehaviour
{
    [Comment("選單動畫機", CommentType.Info)]
    public Animator _menuAnimator;

    [Comment("選單按鈕Icon", CommentType.Info)]
    public Image _imgArrow;

    [Comment("未領取獎勵提示Icon", CommentType.Info)]
    public GameObject _rewardIcon;

    private bool ShowMode { get; set; }

    /// <summary>
    /// Five reward flags: slots 0, 1, 2 and 4 come from status values in UpdateTipIcon(bool), and
    /// slot 3 comes from the Json overload.
    /// </summary>
    private List<bool> arrReward = new List < bool >() { false, false, false, false, false };

    void OnEnable()
    {
        // 更新任務獎勵顯示
        AllBuildStatus.SettingsInviteReward.AddListener(this, UpdateTipIcon);
        // Every listener added here is removed in OnDisable with the same owner and handler, so a
        // disabled panel receives no updates.
        AllBuildStatus.ReceiveReward.AddListener(this, UpdateTipIcon);
        AllBuildStatus.MailInfo.AddListener(this, UpdateTipIcon);
        AllBuildStatus.AtariCanFight.AddListener(this, UpdateTipIcon);
        MainControl.Instance.ActivityReward.AddListener(this, UpdateTipIcon);

        // The arrow's x scale is 1 when collapsed and -1 when expanded, which flips the arrow
        // image horizontally.
        float scaleArrow = (MainControl.Instance.ScrollPageStatus) ? 1.0f : -1.0f;

        // 上個場景 : 遊戲首頁 -> 首頁
        // 選單展開狀態
        if (!MainControl.Instance.ScrollPageStatus)
        {
            _menuAnimator.Play("UnMove");
            ShowMode = true;
        }
        // 上個場景 : 各單元 -> 遊戲首頁
        else
        {
            _menuAnimator.Play("HideAnimat");
            ShowMode = false;
        }
        // The badge is refreshed after ShowMode is set, because the badge is hidden whenever
        // ShowMode is true.
        OnShowTipICon();
        _imgArrow.transform.localScale = new Vector3(scaleArrow, 1f, 0f);
    }

    void OnDisable()
    {
        // 更新任務獎勵顯示
        AllBuildStatus.SettingsInviteReward.RemoveListener(this, UpdateTipIcon);
        AllBuildStatus.ReceiveReward.RemoveListener(this, UpdateTipIcon);
        AllBuildStatus.MailInfo.RemoveListener(this, UpdateTipIcon);
        AllBuildStatus.AtariCanFight.RemoveListener(this, UpdateTipIcon);

        // 更新活動獎勵顯示
        MainControl.Instance.ActivityReward.RemoveListener(this, UpdateTipIcon);
    }

    /// <summary>
    /// Every decision here uses the old ScrollPageStatus, and it is toggled last. For example, from
    /// false (expanded) the menu closes, ShowMode becomes false and the arrow gets x = 1, which
    /// matches OnEnable's collapsed state. Moving the toggle earlier would invert all three.
    /// </summary>
    public void OnClick()
    {
        // 目前狀態 : 打開 -> 關閉
        if (!MainControl.Instance.ScrollPageStatus)
        {
            _menuAnimator.Play("CloseAnimat");
            ShowMode = false;
        }
        // 目前狀態 : 關閉 -> 打開
        else
        {
            _menuAnimator.Play("OpenAnimat");
            ShowMode = true;
        }
        OnShowTipICon();

        float scaleArrow = (MainControl.Instance.ScrollPageStatus) ? -1.0f : 1.0f;
        _imgArrow.transform.localScale = new Vector3(scaleArrow, 1f, 0f);

        MainControl.Instance.ScrollPageStatus = !MainControl.Instance.ScrollPageStatus;
    }

    /// <summary>
    /// 更新郵件狀態
    /// </summary>
    /// <param name="obj"></param>
    public void UpdateTipIcon(Json obj)
    {
        // A null payload leaves slot 3 unchanged; otherwise the first element's BoolValue sets
        // slot 3.
        if (obj == null) return;

        bool isReward = obj[ 0 ].BoolValue;
        arrReward[ 3 ] = isReward;

        OnShowTipICon();
    }

    /// <summary>
    /// 更新獎勵顯示
    /// </summary>
    /// <param name="obj"></param>
    public void UpdateTipIcon(bool obj)
    {
        arrReward[ 0 ] = AllBuildStatus.SettingsInviteReward.Value;
        arrReward[ 1 ] = MainControl.Instance.ActivityReward.Value;
        arrReward[ 2 ] = AllBuildStatus.ReceiveReward.Value;
        arrReward[ 4 ] = AllBuildStatus.AtariCanFight.Value;

        OnShowTipICon();
    }

    private void OnShowTipICon()
    {
        if (_rewardIcon == null || arrReward == null) return;

        // 開啟屬性欄位
        if (ShowMode)
        {
            _rewardIcon.SetActive(false);
        }
        // 隱藏屬性欄位
        else
        {
            // IndexOf(true) returns -1 only when every flag is false.
            if ( arrReward.IndexOf(true) != -1 ) _rewardIcon.SetActive(true);
            else _rewardIcon.SetActive(false);
        }
    }
}
