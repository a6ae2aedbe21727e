/*
 * Edits the fielder positions and the batting order of the current team. Fielder data is keyed
 * from 1, so panel positions from 0 are shifted by one. Hitter cards under OrderPanel/Hitters work
 * by taps: the first tap selects a card, a second card swaps the two cards and their data, and the
 * same card again deselects. Selecting a hitter highlights the same player among the fielder cards
 * and the reverse, through OnSetSelectHitterIndex and OnSetSelectIndex. Any swap flags the current
 * team on the controller.
 */
using static Common.Data.Datas;
using Common.Settings;
using Engine.Stage;
using System.Collections.Generic;
using UnityEngine;
using Engine.Utility;

/// <summary>
/// 編輯隊伍 - 內野/外野
/// </summary>
public class TeamEditorInfielder : TeamEditorPanel
{
    #region Unity Editor

    /// <summary>
    /// 選擇的打者框
    /// </summary>
    [HeavyDutyInspector.Comment("棒次選取框")]
    public GameObject SelectHitterBlock;

    /// <summary>
    /// Parent of the card0 to cardN hitter slots, found under OrderPanel/Hitters.
    /// </summary>
    protected Transform _hitterTeamPage;

    /// <summary>
    /// 目前選擇的打者index
    /// </summary>
    protected int _currentSelectHitterIndex = 0;
    #endregion

    #region BaseStaget

    /// <summary>
    /// 初始化 Stage
    /// </summary>
	public override void AwakeStage()
    {
        base.AwakeStage();

        // Every hitter lookup later searches this transform for children named like
        // card0/card_position.
        _hitterTeamPage = TransformExtension.ExBindGameObject(transform, "OrderPanel/Hitters").transform;

        if (_hitterTeamPage == null)
        {
            DebugEx.LogError("TeamEditorInfielder : ", "OrderPanel/Hitters", " is not find");
            return;
        }

        // Only logged; later selection code still uses the select block.
        if (SelectHitterBlock == null)
        {
            DebugEx.LogError("TeamEditorInfielder : SelectHitterBlock is Not Find");
        }
    }
    
    /// <summary>
    /// 結束 Stage
    /// </summary>
    public override void EndStage()
    {
        base.EndStage();
    }
    #endregion

    /// <summary>
    /// 更新隊伍資訊
    /// </summary>
    protected override void UpdateInfo()
    {
        // After the base refresh, redraws the hitter cards and resets the hitter selection to none
        // (-1), hiding the select block.
        base.UpdateInfo();
        UpdateHitterInfo();
        SetSelectHitterIndex(-1);
    }

    /// <summary>
    /// 取得指定隊伍位置的playerID
    /// </summary>
    /// <param name="postOrder">index第0個開始</param>
    protected override string GetPlayerID(int teamIndex, int postOrder)
    {
        var team = PlayerData.Fielders[teamIndex];
        if (team != null)
        {

            // Converts a position from 0 to a fielder key from 1; position 0 reads key 1.
            int index = postOrder + 1;
            return (string)team[index];
        }
        return null;
    }

    /// <summary>
    /// 交換兩個index位置內容
    /// </summary>
    /// <param name="indexA">index第0個開始</param>
    /// <param name="indexB">index第0個開始</param>
    protected override void SetExchangePostData(int teamIndex, int indexA, int indexB)
    {
        // Same shift for swaps; the team is flagged only when PlayerData reports the exchange
        // happened.
        if (PlayerData.ExChangeFielder(indexA + 1, indexB + 1, teamIndex))
        {
            _teamEditorController.SetEditorFlag(PlayerData.CurrectTeamNum);
        }
    }

    /// <summary>
    /// 更新打者隊伍位置
    /// </summary>
    private void UpdateHitterInfo()
    {
        // For each batting slot, a card with a player ID is filled from AllPlayers and shown.
        for (int i = 0; i < GameDefine.HITTER_NUMBER; i++)
        {
            MinCard card = CardEditor.Method.CardEditorMethod.GetCardComponent(_hitterTeamPage.FindChild(string.Format("card{0}/card_position", i)));
            if (card != null)
            {
                Json hitter = PlayerData.Hitters[PlayerData.CurrectTeamNum];
                if(hitter != null)
                {
                    // Hitter Json is indexed from 0, matching the card numbering.
                    string playID = (string)hitter[i];
                    if (!playID.ExIsNullOrEmpty())
                    {
                        Json storeProp = PlayerData.AllPlayers[playID];
                        card.ResetCard(new Common.Players.PlayerDB(playID, storeProp));
                        card.gameObject.SetActive(true);
                        continue;
                    }
                }   
            }

            // Reached when a slot has no player ID; the card is cleared and hidden.
            card.Clear();
            card.gameObject.SetActive(false);

            DebugEx.Log("Hitter : 位置[ ", i, " ] 的playerID沒有資料");
        }
    }

    /// <summary>
    /// 交換兩個index位置內容
    /// </summary>
    private void SetExchangeHitterData(int teamIndex, int indexA, int indexB)
    {
        // Hitter indexes are passed as they are, with no +1 shift as fielders need.
        if (PlayerData.ExChangeHitter(indexA, indexB, teamIndex))
        {
            _teamEditorController.SetEditorFlag(PlayerData.CurrectTeamNum);
        }
    }

    /// <summary>
    /// 選擇打者框Callback
    /// </summary>
    public void OnSelectHittersCard(int selectHitterIndex)
    {
        // Tapping the already selected card clears the selection on both the hitter and fielder
        // sides.
        if (_currentSelectHitterIndex == selectHitterIndex)
        {
            AudioManagerEx.Play(AudioID.Click1);
            SetSelectHitterIndex(-1);
            OnSetSelectHitterIndex(-1);
            selectHintShow(false);

            return;
        }

        // With a card already selected, a second tap tries the swap and then clears the selection
        // whether or not the swap succeeded.
        if (_currentSelectHitterIndex != -1)
        {
            if (CardEditor.Method.CardEditorMethod.ExchangeTwoCard(
                _hitterTeamPage.FindChild(string.Format("card{0}/card_position", _currentSelectHitterIndex)),
                _hitterTeamPage.FindChild(string.Format("card{0}/card_position", selectHitterIndex))))
            {
                AudioManagerEx.Play(AudioID.CardChoose);
                // Data is swapped only after the visual swap succeeded, so the cards and
                // PlayerData stay in the same order.
                SetExchangeHitterData(PlayerData.CurrectTeamNum, _currentSelectHitterIndex, selectHitterIndex);
            }

            SetSelectHitterIndex(-1);
            OnSetSelectHitterIndex(-1);
            selectHintShow(false);
        }
        else
        {
            // With nothing selected, the card counts as selected only if SelectCard succeeds; the
            // fielder card with the same player is then highlighted too.
            if (_hitterTeamPage != null &&
                CardEditor.Method.CardEditorMethod.SelectCard(
                    _hitterTeamPage.transform.FindChild(string.Format("card{0}", selectHitterIndex)),
                    SelectHitterBlock.transform.ExBindComponent<RectTransform>()))
            {
                AudioManagerEx.Play(AudioID.Click1);
                SetSelectHitterIndex(selectHitterIndex);
                OnSetSelectHitterIndex(selectHitterIndex);
                selectHintShow(true);
            }
        }


    }

    /// <summary>
    /// 長壓打者的callBack
    /// </summary>
    public void OnLongPressHittersCard(int hitterIndex)
    {
        MinCard card = CardEditor.Method.CardEditorMethod.GetCardComponent(_hitterTeamPage.FindChild(string.Format("card{0}/card_position", hitterIndex)));


        // Empty slots open nothing.
        if (card.PlayerID.ExIsNullOrEmpty())
        {
            return;
        }

        // Collects the filled slots in batting order, skipping empty ones, so the big card panel
        // can page through the lineup.
        IList<string> hitters = new List<string>();
        for (int i = 0; i < GameDefine.HITTER_NUMBER; i++)
        {
            MinCard hitter = CardEditor.Method.CardEditorMethod.GetCardComponent(_hitterTeamPage.FindChild(string.Format("card{0}/card_position", i)));
            if (!hitter.PlayerID.ExIsNullOrEmpty())
            {
                hitters.Add(hitter.PlayerID);
            }
        }

        CoroutineEx.StartCoroutine(
            BigCardPanel.ShowByPId(
                hitters, 
                card.PlayerID, 
                PlayerData.AllPlayers));
    }

    /// <summary>
    /// 設定選擇的打者index
    /// </summary>
    private void SetSelectHitterIndex(int index)
    {
        // Any index below 0 means no selection and hides the select block.
        _currentSelectHitterIndex = index;
        SelectHitterBlock.SetActive(index >= 0 ? true : false);
    }

    /// <summary>
    /// 設定選擇的球員index
    /// </summary>
    protected override void OnSetSelectIndex(int index)
    {
        // Called when a fielder is selected; below 0 it also clears the hitter selection.
        if (index < 0)
        {
            SetSelectHitterIndex(-1);
        }
        else
        {
            // Reads the selected fielder's player ID at key index + 1 and then looks for the same
            // ID in the batting order.
            string playerID = PlayerData.Fielders[PlayerData.CurrectTeamNum][index + 1].StringValue;

            var team = PlayerData.Hitters[PlayerData.CurrectTeamNum];
            for (int i = 0; i < GameDefine.HITTER_NUMBER; i++)
            {
                string hitter = team[i].StringValue;
                // Only the first matching hitter is highlighted; with no match, the hitter
                // selection is left as it was.
                if (hitter.Equals(playerID) &&
                    _hitterTeamPage != null &&
                    CardEditor.Method.CardEditorMethod.SelectCard(
                        _hitterTeamPage.transform.FindChild(string.Format("card{0}", i)),
                        SelectHitterBlock.transform.ExBindComponent<RectTransform>()))
                {
                    SetSelectHitterIndex(i);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Mirror of OnSetSelectIndex: a hitter selection highlights the same player among the fielder
    /// cards.
    /// </summary>
    private void OnSetSelectHitterIndex(int index)
    {
        if (index < 0)
        {
            SetSelectIndex(-1);
        }
        else
        {
            string playerID = PlayerData.Hitters[PlayerData.CurrectTeamNum][index].StringValue;

            var team = PlayerData.Fielders[PlayerData.CurrectTeamNum];
            for (int i = 0; i < GameDefine.FIELDERS_NUMBER; i++)
            {
                // Fielder slot i reads key i + 1, while its card is named card{i}.
                string fielder = team[i + 1].StringValue;
                if (fielder.Equals(playerID) &&
                    CurrentObj != null &&
                    CardEditor.Method.CardEditorMethod.SelectCard(
                        CurrentObj.transform.FindChild(string.Format("card{0}", i)),
                        _selectBlock.transform.ExBindComponent<RectTransform>()))
                {
                    SetSelectIndex(i);
                    return;
                }
            }
        }
    }
}
