/*
 * Lists the user's fielder cards and lets exactly one be chosen as the receiver of granted items.
 * It finds GrantController through StageManager and forwards each select or cancel to it. It
 * listens for CANCEL_EATER so the controller can clear the list's highlight, and unregisters that
 * callback when the stage ends.
 */
using Common.Players;
using Common.Players.Enums;
using Common.EnhanceItem;
using Common.EnhanceItem.Enums;
using Common.Settings;
using Common.Data;
using Engine.Stage;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Grant.Event;
using Guide;
using HeavyDutyInspector;

public class GrantEater : SelectCardPanel
{
    private GrantController _grantController;
    
    public override void AwakeStage()
    {
        // The page selector prefab is attached before base.AwakeStage is called.
        var prefab = Resources.Load<GameObject>(CommonPageSelector.ComonPrefabURL);
        _selectPage = SelectPagePosition.ExAddChild(prefab).GetComponent<CommonPageSelector>();
        
        base.AwakeStage();
        // GrantController must already be registered with StageManager. If it is not, setup stops
        // after logging, and neither the list nor the callback is set up.
        _grantController = (GrantController)StageManager.GetStage(SID.GrantController);
        if (_grantController == null)
        {
            DebugEx.LogError("GrantEater : GrantController is Not Find");
            return;
        }

        UpdateSelectList(false);
        // Registered here and removed in EndStage, so it lives as long as this stage.
        _grantController.GrantEvent.AddCallback(GrantEventType.CANCEL_EATER, OnCancelEater);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // Every show starts with no card highlighted.
        OnCancelEater();
        gameObject.SetActive(true);
        yield break;
    }

    public override void EndStage()
    {
        base.EndStage();
        _grantController.GrantEvent.RemoveCallback(GrantEventType.CANCEL_EATER, OnCancelEater);
    }

    public override IEnumerator HideStage()
    {
        gameObject.SetActive(false);
        yield break;
    }

    protected override void SelectPlayer(MinCard targetCard)
    {
        // The list is emptied before adding, so at most one card is ever selected.
        _selectPlayerIDList.Clear();
        _selectPlayerIDList.Add(targetCard.PlayerID);
        _grantController.OnSelectEater(targetCard);
    }

    protected override void CancelSelectPlayer(MinCard targetCard)
    {
        _selectPlayerIDList.Clear();
        _grantController.OnCancelEater(targetCard);
    }

    protected override void ResetPlayer(MinCard script, string playerID)
    {
        var smallCard = (SmallCard)script;
        var player = Datas.PlayerData.GetPlayerByPlayerId(playerID);
        smallCard.ResetCard(player);
        smallCard.SetStarterMask(player.StarterPost);
    }

    protected override void UpdateSelectList(bool isResetPage = false)
    {
        IList<string> eaterList = GetEaterList();
        eaterList = SortList(eaterList, _currectSort);
        SetPlayerList(eaterList);
    }

    public void OnCancelEater(object[] param = null)
    {
        _selectPlayerIDList.Clear();
        UpdateSelectBlack();
    }
    private IList<string> GetEaterList()
    {
        var sourceList = Datas.PlayerData.AllPlayers.Keys;
        IList<string> result = new List<string>();
        for (int i = 0; i < sourceList.Length; i++)
        {
            var player = new PlayerDB(sourceList[i], Datas.PlayerData.AllPlayers[sourceList[i]]);
            // A numeric type of 0 is accepted alongside FIELDER, so only those players appear in
            // the list.
            if (player.Type == PlayerType.FIELDER || (int)player.Type == 0)
            {
                result.Add(player.PlayerId);
            }
        }
        return result;
    }
}
