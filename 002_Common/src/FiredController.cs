/*
 * Lets the player pick owned cards to dismiss for money, then sends the dismissal to the server
 * and applies the result locally. AwakeStage sets the default sort, builds the candidate list (all
 * owned players except HAN camp and starters) and binds the top bar stage. Selecting or cancelling
 * a card goes through AddFired/RemoveFired, which keep _selectPlayerIDList and _totalSellMoney in
 * step, and UpdateFiredInfo mirrors them to the button and money label. OnSell asks for
 * confirmation, CheckIsEnhance builds a warning bit flag, ShowConfirmMessage walks through the
 * extra prompts, and Sell sends the RID123 request.
 */
using static Common.Data.Datas;
using Common.Players;
using Common.Players.Enums;
using Common.Settings;
using Engine.Message;
using Engine.Stage;
using HeavyDutyInspector;
using LinqTools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;

//解雇武將
public class FiredController : SelectCardPanel
{
    [Comment("販賣Top", CommentType.Info)]
    public BaseStage FiredTop;

    [Comment("販賣鈕", CommentType.Info)]
    public GrayButtonWithChildren SellBtn;

    [Comment("販賣金額", CommentType.Info)]
    public Text SellMoney;

    /// <summary>
    /// Running sum of GetSellMoney over the ids in _selectPlayerIDList; changed only by AddFired,
    /// RemoveFired and the reset after a successful sale.
    /// </summary>
    private int _totalSellMoney;

    /// <summary>
    /// Tie-break order handed to SubSortList when the candidate list is rebuilt.
    /// </summary>
    protected IList<SortData> _subSortPriority { get; private set; }

    public override void AwakeStage()
    {
        // The page selector prefab is instantiated under SelectPagePosition and stored in
        // _selectPage before base.AwakeStage runs.
        GameObject selectPageObj = (GameObject)Resources.Load(CommonPageSelector.ComonPrefabURL);
        _selectPage = SelectPagePosition.ExAddChild(selectPageObj).GetComponent<CommonPageSelector>();
        base.AwakeStage();

        if (SellBtn == null)
        {
            DebugEx.LogError("FiredController : SellBtn is Not Find");
        }
        if (SellMoney == null)
        {
            DebugEx.LogError("FiredController : SellMoney is Not Find");
        }

        // Defaults are star ascending with no filter, and they must be set before UpdateSelectList
        // reads _currectSort.
        _currectSort.Type = SelectSort.STAR;
        _currectSort.Increase = true;
        _currectFilter = SelectFilter.ALL;

        // Must run before UpdateSelectList, which passes _subSortPriority to SubSortList.
        SetSubSortPriority();

        UpdateSelectList();

        // Registers the top bar under SID.FiredTop so HideStage can destroy it with this stage.
        StageManager.BindStage(SID.FiredTop, FiredTop);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Tie-breaks are tried in order from index 0: star and camp with flag true, then name with
    /// flag false.
    /// </summary>
    private void SetSubSortPriority()
    {
        _subSortPriority = new List<SortData>();
        _subSortPriority.Add(new SortData(SelectSort.STAR, true));
        _subSortPriority.Add(new SortData(SelectSort.CAMP, true));
        _subSortPriority.Add(new SortData(SelectSort.NAME, false));
    }

    #region Function

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // Raises this panel to the highest sibling order before showing it.
        transform.ExSetHighestOrder();
        gameObject.SetActive(true);

        MainControl.LogScreen(SID.FiredController.ToString());

        yield break;
    }

    public override void EndStage()
    {
        base.EndStage();
    }

    //退場
    public override IEnumerator HideStage()
    {
        // Destroys both stages rather than deactivating them.
        StageManager.DestoryStage(SID.FiredTop);
        StageManager.DestoryStage(SID.FiredController);

        yield break;
    }
    #endregion

    //取得解雇名單
    private IList<string> GetSellList()
    {
        // Walks every owned player and keeps only those that are not HAN camp and not starters.
        string[] playerIdList = PlayerData.AllPlayers.Keys;
        IList<string> sellList = new List<string>();

        for (int i = 0; i < playerIdList.Length; i++)
        {
            PlayerDB player = new PlayerDB(playerIdList[i], PlayerData.AllPlayers[playerIdList[i]]);

            if (player.Camp == PlayerCamp.HAN || PlayerData.IsStart(playerIdList[i]))
            {
                continue;
            }
            sellList.Add(player.PlayerId);
        }
        return sellList;
    }

    protected override void SelectPlayer(MinCard targetCard)
    {
        // Adds the card's player to the selection and refreshes the button and money label.
        AddFired(PlayerData.GetPlayerByPlayerId(targetCard.PlayerID));
        UpdateFiredInfo();
    }

    protected override void CancelSelectPlayer(MinCard targetCard)
    {
        RemoveFired(PlayerData.GetPlayerByPlayerId(targetCard.PlayerID));
        UpdateFiredInfo();
    }

    /// <summary>
    /// Starters are refused and duplicates are ignored, so each id adds its money at most once; a
    /// 300-value card selected twice leaves the total at 300.
    /// </summary>
    private void AddFired(PlayerDB fireder)
    {
        if (PlayerData.IsStart(fireder.PlayerId))
        {
            return;
        }

        if (!_selectPlayerIDList.Contains(fireder.PlayerId))
        {
            _selectPlayerIDList.Add(fireder.PlayerId);
            _totalSellMoney += GetSellMoney(fireder);
        }
    }

    private void RemoveFired(PlayerDB fireder)
    {
        // Subtracts only when the id is present, so the total cannot drift below the selection's
        // real sum.
        if (_selectPlayerIDList.Contains(fireder.PlayerId))
        {
            _selectPlayerIDList.Remove(fireder.PlayerId);
            _totalSellMoney -= GetSellMoney(fireder);
        }
    }

    protected override void ResetPlayer(MinCard script, string playerID)
    {
        // The card script must be a SmallCard; any other MinCard throws InvalidCastException here.
        SmallCard card = (SmallCard)script;

        PlayerDB player = PlayerData.GetPlayerByPlayerId(playerID);

        card.ResetCard(player);
        // Overlays the starter mask according to the player's StarterPost.
        card.SetStarterMask(player.StarterPost);
    }

    protected override void UpdateSelectList(bool isResetPage = false)
    {
        // Candidates are sorted by _currectSort first, then split so type-2 players follow all
        // others, each group sub-sorted separately; for [A(type 1), B(type 2), C(type 1)] the
        // result is [A, C, B] before sub-sorting.
        IList<string> list = GetSellList();
        list = SortList(list, _currectSort);

        IList<string> sortList = new List<string>();
        IList<string> exList = new List<string>();

        for (int i = 0; i < list.Count; i++)
        {
            if (PlayerDB.GetType(list[i]) == 2)
            {
                exList.Add(list[i]);
            }
            else
            {
                sortList.Add(list[i]);
            }
        }
        sortList = SubSortList(sortList, _subSortPriority, 0);

        exList = SubSortList(exList, _subSortPriority, 0);

        // Reuses the sorted list object, and the casts require SortList to return a List<string>.
        list.Clear();
        ((List<string>)list).AddRange(sortList);
        ((List<string>)list).AddRange(exList);

        SetPlayerList(list);
    }

    protected void UpdateFiredInfo()
    {
        // The sell button is enabled only while at least one card is selected.
        if (_selectPlayerIDList.Count > 0)
        {
            SellBtn.EnableButton = true;
        }
        else
        {
            SellBtn.EnableButton = false;
        }

        SellMoney.text = _totalSellMoney.ToString();
    }

    #region Javascript Link

    //取得販賣金額
    public int GetSellMoney(PlayerDB player)
    {
        // Per-card value that AddFired and RemoveFired add to or subtract from _totalSellMoney.
        return player.SellMoney;
    }

    public void SelectAllOneStar()
    {
        // Scans only the current _playerList and picks one-star cards with zero Exp, Born equal to
        // 1 and a type other than EXP; AddFired still skips starters.
        for (int i = 0; i < _playerList.Count; i++)
        {
            PlayerDB player = PlayerData.GetPlayerByPlayerId(_playerList[i]);
            if (player.Star == 1 && player.Exp == 0 && player.Born == 1 && player.Type != PlayerType.EXP)
            {
                AddFired(player);
            }
        }
        UpdateFiredInfo();
        UpdateSelectBlack();
    }

    public void SelectAllTwoStar()
    {
        // Same rule as SelectAllOneStar, for two-star cards.
        for (int i = 0; i < _playerList.Count; i++)
        {
            PlayerDB player = PlayerData.GetPlayerByPlayerId(_playerList[i]);
            if (player.Star == 2 && player.Exp == 0 && player.Born == 1 &&player.Type != PlayerType.EXP)
            {
                AddFired(player);
            }
        }
        UpdateFiredInfo();
        UpdateSelectBlack();
    }
    #endregion

    public void CancelAllOneStar()
    {
        if (_selectPlayerIDList == null)
        {
            return;
        }

        // Iterates a copy because RemoveFired removes from _selectPlayerIDList and would shift the
        // indices mid-loop; every one-star selection is dropped, whatever its Exp or Born.
        IList<string> list = new List<string>(_selectPlayerIDList);
        for (int i = 0; i < list.Count; i++)
        {
            PlayerDB player = PlayerData.GetPlayerByPlayerId(list[i]);

            if (player.Star == 1)
            {
                RemoveFired(player);
            }
        }
        UpdateFiredInfo();
        UpdateSelectBlack();
    }

    public void CancelAllTwoStar()
    {
        if (_selectPlayerIDList == null)
        {
            return;
        }

        // Copy taken for the same reason as CancelAllOneStar; every two-star selection is removed.
        IList<string> list = new List<string>(_selectPlayerIDList);
        for (int i = 0; i < list.Count; i++)
        {
            PlayerDB player = PlayerData.GetPlayerByPlayerId(list[i]);

            if (player.Star == 2)
            {
                RemoveFired(player);
            }
        }
        UpdateFiredInfo();
        UpdateSelectBlack();
    }



    public void OnOneStar(bool isOn)
    {
        // Toggle handler: on selects the matching one-star cards, off deselects all one-star
        // cards.
        if (isOn)
        {
            SelectAllOneStar();
        }
        else
        {
            CancelAllOneStar();
        }
    }

    public void OnTwoStar(bool isOn)
    {
        if (isOn)
        {
            SelectAllTwoStar();
        }
        else
        {
            CancelAllTwoStar();
        }
    }

    #region Javascript Link

    public void OnSell()
    {
        if (_selectPlayerIDList.Count > 0)
        {
            // The confirmation names only the first selected player; with more than one selected,
            // the count is passed as the second format argument.
            PlayerDB player = new PlayerDB(_selectPlayerIDList[0], PlayerData.AllPlayers[_selectPlayerIDList[0]]);
            string playerInfo = SBSettings.String[38].Msg + player.Level + player.Name;

            MessageData data;
            if (_selectPlayerIDList.Count > 1)
            {
                //確定要解雇 <{0}> 等張武將嗎?
                data = new MessageData(MID.MessageYesNo, string.Format(SBSettings.String[16024].Msg, playerInfo, _selectPlayerIDList.Count));
            }
            else
            {
                //確定要解雇 <{0}> 嗎?
                data = new MessageData(MID.MessageYesNo, string.Format(SBSettings.String[16023].Msg, playerInfo));
            }

            // Only the ENTER choice continues the flow, so declining leaves the selection
            // untouched.
            data.AddCallback(MessageEventType.ENTER, x =>
            {
                CoroutineEx.StartCoroutine(CheckIsEnhance());
            });
            MessageManager.AddMessage(data);
        }
    }
    public IEnumerator CheckIsEnhance()
    {
        // Bit 1 is set if any selected player has Exp above 0 or Born above 1; bit 2 if any has
        // Star 3 or more and is either not EXP type or HAN camp. A 4-star non-EXP card with Exp 50
        // gives flag 3.
        int flag = 0;
        for (int i = 0; i < _selectPlayerIDList.Count; i++)
        {
            PlayerDB player = new PlayerDB(_selectPlayerIDList[i], PlayerData.AllPlayers[_selectPlayerIDList[i]]);
            if (player.Exp > 0 || player.Born > 1)
            {
                flag = flag | 1;
            }

            if (player.Star >= 3)
            {
                if (player.Type != PlayerType.EXP || player.Camp == PlayerCamp.HAN)
                {
                    flag = flag | 2;
                }                    
            }            
        }

        ShowConfirmMessage(flag);

        yield break;
    }

    private void ShowConfirmMessage(int flag)
    {
        // Handles bit 1 first, clearing it and re-entering on ENTER, then bit 2; flag 3 shows two
        // prompts in turn before Sell starts, and flag 0 sells at once.
        if (flag == 0)
        {
            CoroutineEx.StartCoroutine(Sell());            
        }
        else if ((flag & 1) > 0)
        {
            flag = flag ^ 1;

            MessageData data = new MessageData(MID.MessageYesNo, SBSettings.String[16226].Msg);
            data.AddCallback(MessageEventType.ENTER, x =>
            {
                ShowConfirmMessage(flag);
            });

            MessageManager.AddMessage(data);
        }
        else if ((flag & 2) > 0)
        {
            flag = flag ^ 2;

            MessageData data = new MessageData(MID.MessageYesNo, SBSettings.String[16227].Msg);
            data.AddCallback(MessageEventType.ENTER, x =>
            {
                ShowConfirmMessage(flag);
            });

            MessageManager.AddMessage(data);
        }
    }


    public IEnumerator Sell()
    {
        DebugEx.Log("SendRID123 : 解雇武將");

        // Sends the selected ids as a JSON array in selection order.
        Json fired = new Json();
        fired.IsArray = true;
        for (int i = 0; i < _selectPlayerIDList.Count; i++)
        {
            fired[i] = _selectPlayerIDList[i];
        }

        RID123Request req = new RID123Request(fired);

        // Waits for the network round trip before reading Status and Result.
        yield return Engine.Net.NetManager.Send(req);

        // A null result ends the coroutine with the selection and money unchanged.
        if (req.Result == null)
        {
            DebugEx.LogError("rid123 is NULL");
            yield break;
        }
        DebugEx.Log("收到rid123回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == 0)
        {
            // Removes each id that was sent, then credits the locally tracked total.
            for (int i = 0; i < fired.Count; i++)
            {
                string playerId = fired[i].StringValue;
                PlayerData.RemovePlayer(playerId);

            }
            UserData.AddMoney(_totalSellMoney);

            // Clears the selection and rebuilds the list so sold cards disappear from the grid.
            _totalSellMoney = 0;
            _selectPlayerIDList.Clear();
            UpdateFiredInfo();
            UpdateSelectBlack();
            UpdateSelectList();
        }
        else
        {
            // Status values 11 to 15 map to fixed messages; any other value passes an empty
            // string, and the selection is kept.
            string error = string.Empty;
            switch (req.Status)
            {
                case 11:
                    error = "輸入資料錯誤";
                    break;
                case 12:
                    error = "有卡片不存在";
                    break;
                case 13:
                    error = "有卡片在編組之中，無法解雇";
                    break;
                case 14:
                    error = "解雇後金錢超過上限";
                    break;
                case 15:
                    error = "有卡片不能賣";
                    break;
            }

            MainControl.ShowNetErrorMsg(error);
        }

    }

    #endregion

    public static IEnumerator Show()
    {
        // A loading mask covers the screen while the stage is added asynchronously and is hidden
        // after that step finishes.
        NetLoadMaskObj.Instance.ShowBallMask();

        yield return CoroutineEx.StartCoroutine(StageManager.AddStageAsync(SID.FiredController, null));

        NetLoadMaskObj.Instance.HideMask();
    }
}
