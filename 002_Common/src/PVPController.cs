/*
 * Drives the PVP screen: entering loads the opponent list from the server when needed, then fills
 * the player's own stats and three opponent slots. Fight sends an attack request for the selected
 * slot; on success it stores the result in shared PvpData, plays a short effect, prunes or reloads
 * the list and starts the battle. AfterBattle then redraws the list and shows rewards, and a combo
 * reward opens the reward page. Two reward markers follow HasReward values through listeners added
 * on entry and removed on disable.
 */
using System;
using Assets.PVP.Scripts;
using Cyrevio.UI;
using Common.Data;
using Common.Players;
using Common.Players.Enums;
using Engine.Net;
using Engine.Resource;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class PVPController : MonoBehaviour
{
    public Button NormalBtn;
    public Button SPBtn;
    public Button ViewBtn;
    public TabButtonGroup Group;
    public Text txCombo;
    public Text txWinProbability;
    public Text txScore;
    public Text txTotalAbility;
    public Image imgFireTarget;
    public Image imgFireEffect;
    public Button TipButton;

    //--
    [HeavyDutyInspector.Comment("全力攻擊特效", HeavyDutyInspector.CommentType.Info)]
    public GameObject Effect_Upgrade = null;

    public PVPRighItem[] playerItem = null;

    [HeavyDutyInspector.Comment("頁籤控制器", HeavyDutyInspector.CommentType.Info)]
    public PVPPageController PageController = null;

    [HeavyDutyInspector.Comment("獎勵列表領獎提示", HeavyDutyInspector.CommentType.Info)]
    public GameObject RewardTip_RewardList = null;

    [HeavyDutyInspector.Comment("侵略排名領獎提示", HeavyDutyInspector.CommentType.Info)]
    public GameObject RewardTip_Rank = null;

    /// <summary>
    /// Attack type codes sent with the request: 1 is a normal attack, and 2 is a full-power attack
    /// that needs morale of at least 3.
    /// </summary>
    private int Attack_Normal = 1;
    private int Attack_SP = 2;

    /// <summary>
    /// These three tables are indexed by morale, so morale must stay within 0 to 3; for example,
    /// morale 2 turns the gauge to -44 degrees, scales the flame to 0.6 and raises it to 26.
    /// </summary>
    private int[] FireTargetRotation = new int[] { 108, 44, -44, -108 };
    private float[] FireScale = new float[] { 0, 0.2f, 0.6f, 1.2f };
    private int[] FirePosition = new int[] { 0, -8, 26, 80 };

    /// <summary>
    /// Reads the shared PvpData record on every access instead of keeping a copy.
    /// </summary>
    private PVPPersonalStruct OwnStruct
    {
        get { return Datas.PvpData.OwnStruct; }
    }
    
    public IEnumerator IntoPVPStage()
    {
        // Reward marker listeners are added here on each entry and removed in OnDisable.
        AddRewardListener();
        
        yield return CoroutineEx.StartCoroutine(GetPVPListingData());
        // The UI is filled once the fetch ends, whether it sent, was skipped or failed, so in the
        // last two cases the cached list is shown.
        UpdateUIInformation();
    }
    
    private void UpdateUIInformation()
    {
        UpdatePersonalUI();
        UpdatePlayerListUI();
    }

    //拿取侵略名單
    private IEnumerator GetPVPListingData()
    {
        // No request is made while offline, or when a list is already held and PvpData does not
        // ask for a refresh.
        if(!NetManager.IsConnectToServer())
            yield break;
        if (Datas.PvpData.HasPlayerList && !Datas.PvpData.ShouldUpdateListing())
        {
            yield break;
        }

        DebugEx.Log("SendRID57 獲取侵略名單");

        RID57Request req = new RID57Request();
        // Yields until the request completes; a null Result leaves the stored list unchanged.
        yield return NetManager.Send(req, new NetMaskData(NetMaskType.TYPE_1, ColorEx.GetColorFromRGB(0, 0, 0, 0)));
        
        if (req.Result == null)
        {
            DebugEx.LogError("rid57 is NULL");

            yield break;
        }

        DebugEx.Log("收到rid57回傳資料 status:", req.Status, "data:",
                    req.Result.ToString());


        // The new list is stored and the current page is sorted so the three slots can read from
        // it.
        Datas.PvpData.PVPListingFromServer(req.Result);
        Datas.PvpData.SortListingItem(Datas.PvpData.PageIdx);
    }

    //下一組列表
    public void UpdateListClick()
    {
		AudioManagerEx.Play(AudioID.Click1);
        // When PvpData asks for a refresh, a new list is fetched instead of turning the page.
        if (Datas.PvpData.ShouldUpdateListing())
        {
            CoroutineEx.StartCoroutine(GetPVPListingData());
            return;
        }

        Datas.PvpData.ChangePageListing();
        UpdatePlayerListUI();
    }
    
    //更新列表
    private void UpdatePlayerListUI()
    {
        // Three slots are always filled; a null entry hides its slot through PVPRighItem.UpdateUI.
        for (int i = 0; i < 3; i++)
        {
            PVPPlayerInfoStructNew tempStruct = Datas.PvpData.GetShowListIndor(i);
            playerItem[i].UpdateUI(tempStruct, i);
        }

        // The attack and view buttons are hidden when the list is empty.
        bool IsVisible = (Datas.PvpData.PlayerListData.Count == 0) ? false : true;

        SPBtn.gameObject.SetActive(IsVisible);
        NormalBtn.gameObject.SetActive(IsVisible);
        ViewBtn.gameObject.SetActive(IsVisible);
    }

    //查看陣容
    public void WatchTeam()
    {

		AudioManagerEx.Play(AudioID.Click1);
        // CurrItem() returns null when no tab is checked.
        if (CurrItem() == null || CurrItem().PlayerInfoStruct == null)
        {
            DebugEx.LogWarning("Watch Team 失敗! 此資料不存在!");
            return;
        }

        // The selected slot's player ID is used to open that player's lineup.
        CoroutineEx.StartCoroutine(MainControl.Instance.GetPlayerInfo(CurrItem().PlayerInfoStruct.ID));
    }
    
    //更新總戰鬥力 戰鬥力表 士氣值UI
    private void UpdatePersonalUI()
    {
        txCombo.text = OwnStruct.ComboWin.ToString();
        // Total ability comes from the current team, not from OwnStruct.TotalAbility.
        txTotalAbility.text = Datas.PlayerData.GetTotalPlayerDataByTeamID(Datas.PlayerData.CurrectTeamNum).TotalAbility.ToString();
        txScore.text = Common.Settings.SBSettings.String[2012].Msg.ExCombineString(OwnStruct.ScoreByDay.ToString());
        txWinProbability.text = Common.Settings.SBSettings.String[2013].Msg.ExCombineString(OwnStruct.Win.ToString(), OwnStruct.Failed.ToString(), OwnStruct.WinProbability);
        // The full-power button is enabled only at morale 3 or more.
        SPBtn.interactable = OwnStruct.Morale >= 3;
        FireEffect();
    }

    //士氣圖檔旋轉
    private void FireEffect()
    {
        // At morale 0 the flame is hidden, but the gauge still turns to 108 degrees.
        bool IsVisible = (OwnStruct.Morale == 0) ? false : true;
        imgFireEffect.gameObject.SetActive(IsVisible);
        imgFireTarget.transform.rotation = Quaternion.Euler(0, 0, FireTargetRotation[OwnStruct.Morale]);
        imgFireEffect.transform.localScale = new Vector3(1, FireScale[OwnStruct.Morale], 1);
        imgFireEffect.transform.localPosition = new Vector3(0, FirePosition[OwnStruct.Morale], 0);
    }

    //目前挑選的玩家
    private PVPRighItem CurrItem()
    {
        if (Group.CheckedButton == null)
            return null;

        PVPRighItem TempItem = Group.CheckedButton.GetComponent<PVPRighItem>();

        return TempItem;
    }

    //侵略
    public void Fight(int type)
    {
		AudioManagerEx.Play(AudioID.Click1);
        // The client needs at least 10 seals before it sends an attack; the server can still reply
        // with status 16 for the same case.
        if (Datas.UserData.Seal < 10)
        {
            CommonMessage.NotEnoughSeal();
            return;
        }

        if (CurrItem() == null || CurrItem().PlayerInfoStruct == null)
        {
            DebugEx.LogWarning("開戰失敗! 資料不存在，重新更新");
            // No slot is selected, or it is empty, so the page is moved on to show valid opponents.
            Datas.PvpData.ChangePageListing();
            UpdatePlayerListUI();
            return;
        }

        // Any type other than 1 takes the full-power path and is sent as 2.
        if (type == Attack_Normal)
        {
            // The slot index is sent along so SwitchFocusItem can select the same slot again after
            // the battle.
            CoroutineEx.StartCoroutine(ProgressBattle(CurrItem().PlayerInfoStruct.ID, type, CurrItem().Index));
        }
        else
        {
            // Morale is checked again here, and the UI is refreshed so the button state matches
            // the current morale.
            if (OwnStruct.Morale < 3)
            {                
                CommonMessage.createOkUI("士氣不足，無法開戰", null);
                UpdatePersonalUI();
                return;
            }

            CoroutineEx.StartCoroutine(ProgressBattle(CurrItem().PlayerInfoStruct.ID, Attack_SP, CurrItem().Index));
        }
    }

    public IEnumerator ShowEffect()
    {

        // The full-power button is disabled while the 1.4 second effect plays.
        SPBtn.interactable = false;

        Effect_Upgrade.SetActive(true);

        yield return new WaitForSeconds(1.4f);
        Effect_Upgrade.SetActive(false);
    }

    //發送侵略協議
    private IEnumerator ProgressBattle(string id, int iType, int itemIndex)
    {
        RID58Request req = new RID58Request(id, iType);

        // An alpha mask blocks input while the request is in flight and is hidden as soon as it
        // returns.
        NetLoadMaskObj.Instance.ShowAlphaMask();
        yield return NetManager.Send(req, new NetMaskData(NetMaskType.TYPE_2, ColorEx.GetColorFromRGB(0, 0, 0, 0)));
        NetLoadMaskObj.Instance.HideMask();

        if (req.Result == null)
        {
            DebugEx.LogError("rid58 is NULL");

            yield break;
        }

        DebugEx.Log("收到rid58回傳 status:", req.Status, "data:",
                    req.Result.ToString());
        
        // Status 0 means success; every other code goes to ErrorResultStatus.
        if (req.Status == 0)
        {    
			NetLoadMaskObj.Instance.ShowAlphaMask();

            // The result is stored in shared PvpData before any wait, because
            // ProgressNextBattleListing, AfterBattle and the reward methods read it from there.
            Datas.PvpData.ResultData = new PVPResultStruct(req.Status, req.Result, id, itemIndex);

            if (iType == Attack_SP)
            {
                // A full-power attack waits for its 1.4 second effect, and a normal one waits 0.4
                // seconds.
                yield return CoroutineEx.StartCoroutine(ShowEffect());
            }
            else
            {
                yield return new WaitForSeconds(0.4f);
            }

            Datas.BattleDatas.SetData(req.Result["game"]);

            // The list is pruned or reloaded before the battle starts, so it is ready when
            // AfterBattle redraws it.
            yield return CoroutineEx.StartCoroutine(ProgressNextBattleListing());
            DebugEx.Log("=====================開始戰鬥=================");
            NetLoadMaskObj.Instance.HideMask();
            BattleStage.ShowSimple(req.Result);
            
            UpdatePersonalUI();
            // The reward-list marker is set when a 20_combo entry is present, and a value that is
            // already true stays true.
            Datas.PvpData.RewardListData.HasReward.Value = req.Result["20_combo"] != null || Datas.PvpData.RewardListData.HasReward.Value;
			
			if (req.Result["combo"] != null)
			{	
				// Combo items in the reply are added to resources right after the battle starts.
				Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result["combo"]);
			}
        }
        else
        {
            ErrorResultStatus(req.Status, id);
        }
    }

    //錯誤狀態的 提示訊息
    private void ErrorResultStatus(int Status, string AID)
    {
        DebugEx.Log("ex AttackResultStatus:", Status);
        switch (Status)
        {
            case 16:
                CommonMessage.NotEnoughSeal();
                break;
            case 13://與時間有關
                // Status 13: the opponent is recorded as defeated, the list is turned or
                // refetched, and a repeat-attack notice is shown.
                Datas.PvpData.AddDefeatMember(AID);
                UpdateListClick();
                UpdatePlayerListUI();
                CommonMessage.createOkUI("5分鐘內重複侵略", null);
                break;
            case 11:
            case 12:
            case 14:
            case 15:
            case 17:
                // Messages are indexed by Status - 11, so status 11 maps to index 0 and 17 to
                // index 6; codes 13 and 16 are handled above and never reach this lookup.
                string[] ErrString = new string[] 
				{ 
					 "不在名單中，不准侵略",  "玩家侵略資料解析有誤", 
				     "5分鐘內重複侵略,錯誤",  "查無該玩家資料",
					 "不合法的侵略",  "軍令不足,無法侵略",
					 "集氣不足,無法全力攻擊"};
                CommonMessage.createOkUI(ErrString[Status - 11], null);
                break;
            default:
                // Other status codes show no message.
                break;
        }
    }

    //去除已被打過的人，讓使用者看到下一個未被侵略的
    private IEnumerator ProgressNextBattleListing()
    {
        // When PvpData asks for a refresh the whole list is reloaded; otherwise a win passes the
        // selected slot's index to FilterList.
        if (Datas.PvpData.ShouldUpdateListing())
        {
            DebugEx.Log("====RID57 清單不足, 再度取得清單====");
            yield return CoroutineEx.StartCoroutine(GetPVPListingData());
        }
        else
        {
            if (Datas.PvpData.ResultData.IsWin)
            {
                Datas.PvpData.FilterList(CurrItem().Index);
            }
        }

        //換頁
        if (Datas.PvpData.ResultData.IsWin)
        {
            // Page count is the list size divided by 3 and rounded up: 7 players give 3 pages, and
            // PageIdx 3 then gives 4 > 3, which resets paging to 1; an empty list always resets.
            int nTotal = Convert.ToInt16(Math.Ceiling(Datas.PvpData.PlayerListData.Count / (float)3));
            if (Datas.PvpData.PageIdx + 1 > nTotal)
            {
                Datas.PvpData.SetPageIdx(1);
            }

            Datas.PvpData.SortListingItem(Datas.PvpData.PageIdx);

        }

        // The player's own values are updated after every successful attack, win or loss.
        Datas.PvpData.UpdateOwnStructValue();
    }

    //微設定UI
    public void AfterBattle()
    {
        PVPResultStruct TempResult = Datas.PvpData.ResultData;

        DebugEx.Log("戰鬥結束 AID:", TempResult.AID,
              "IsWin:", TempResult.IsWin,
              "分數:", OwnStruct.ScoreByDay,
              "連勝:", OwnStruct.ComboWin,
              "士氣:", OwnStruct.Morale,
              "戰令:", Datas.UserData.Seal.ToString());


        // Only a win redraws the list and shows rewards; a loss leaves the screen as it was.
        if (TempResult.IsWin)
        {
            UpdatePlayerListUI();
            CoroutineEx.StartCoroutine(ShowNormalReward());
        }
    }

    public IEnumerator SwitchFocusItem()
    {
        int buttonIndex = Datas.PvpData.ResultData.ItemIndex;
        // Selects the attacked slot again using the index saved in the result, which must be
        // within 0 to 2.
        playerItem[buttonIndex].ItemButton.IsOn = true;
        yield break;
    }

    //展示一般獎勵
    private IEnumerator ShowNormalReward()
    {
        if (Datas.PvpData.ResultData.Get != null)
        {
            // Rewards are added to resources before the panel shows them, and the panel is awaited
            // before any combo reward page opens.
            SBResource.ExAddResourceItems(Datas.PvpData.ResultData.Get, true);

            yield return CoroutineEx.StartCoroutine(DrawRewardPanel.Show(Datas.PvpData.ResultData.Get));
        }
		
		ShowComboWinReward();
    }

    //轉頁跳出 Combo獎勵介面
    public void ShowComboWinReward()
    {
        // Only a reply that carried an sget entry has a combo reward.
        if (Datas.PvpData.ResultData.GetComboReward == null)
            return;
		
		PageController.ShowPVPReward(true);
    }
		
		
    public void OnTeamEditor()
    {
		AudioManagerEx.Play(AudioID.Click1);
        // UpdatePersonalUI is passed in as a callback so the stats are refreshed after team
        // editing.
        CoroutineEx.StartCoroutine(TeamEditorController.Show(UpdatePersonalUI));
    }

    public void OnShowTip()
    {
        // The tip is placed 180 units to the right of the tip button.
        TipManager.ShowTip(Tip.TipID.NormalTip, Common.Settings.SBSettings.String[2014].Msg, new Vector3(TipButton.transform.position.x + 180, TipButton.transform.position.y));
    }
    
    #region - 紅點顯示 -
    void AddRewardListener()
    {
        // Listeners are registered under this component so OnDisable can remove them together.
        Datas.PvpData.YesterdayRanklist.HasReward.AddListener(this, v => RewardTip_Rank.SetActive(v));
        Datas.PvpData.RewardListData.HasReward.AddListener(this, v => RewardTip_RewardList.SetActive(v));
    }
    
    void OnDisable()
    {
        if(!NetManager.IsConnectToServer())
            return;
        Datas.PvpData.YesterdayRanklist.HasReward.RemoveAllListeners(this);
        Datas.PvpData.RewardListData.HasReward.RemoveAllListeners(this);
    }
    #endregion
}
