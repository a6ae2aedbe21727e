using static Common.Data.Datas;
using Common.Players;
using Common.Players.Enums;
using Engine.Stage;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 編輯球員: lists the cards that can take the slot chosen in the team editor (as ReplaceCard
/// cards) and puts the card tapped in that slot of the current team.
/// </summary>
public class TeamEditorReplace : SelectCardPanel
{
    private TeamEditorController _teamEditorController;

    /// <summary>
    /// 被替換的球員ID, empty for an empty slot
    /// </summary>
    private string _playerID;

    /// <summary>
    /// 替換的位置, index第0個開始
    /// </summary>
    private int _postOrder;

    /// <summary>
    /// 初始化 Stage
    /// </summary>
    public override void AwakeStage()
    {
        _teamEditorController = (TeamEditorController)StageManager.GetStage(SID.TeamEditorController);

        if (_teamEditorController == null)
        {
            DebugEx.LogError("TeamEditorReplace : TeamEditorController is Not Find");
            return;
        }

        // The page selector has to exist before base.AwakeStage, as in the other card lists.
        GameObject selectPageObj = Resources.Load<GameObject>(CommonPageSelector.ComonPrefabURL);
        _selectPage = SelectPagePosition.ExAddChild(selectPageObj).GetComponent<CommonPageSelector>();
        base.AwakeStage();

        transform.localPosition = Vector3.zero;
        // The panel starts hidden and is only made active by ShowStage.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// param[0] is the player id in the slot (empty for an empty slot) and param[1] the slot, as
    /// TeamEditorController.OnReplacePlayer passes them.
    /// </summary>
    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        _playerID = (string)param[0];
        _postOrder = (int)param[1];

        gameObject.SetActive(true);
        UpdateSelectList(true);

        yield break;
    }

    public override IEnumerator HideStage()
    {
        gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// 可替換的球員: the player's cards of the kind being edited that are not in the current team.
    /// </summary>
    private IList<string> GetReplaceList()
    {
        string[] keys = PlayerData.AllPlayers.Keys;
        IList<string> result = new List<string>();

        for (int i = 0; i < keys.Length; i++)
        {
            // IsStart looks at the current team only, so cards in other teams are listed.
            if (PlayerDB.GetType(keys[i]) != (int)_teamEditorController.CurrentEditor || PlayerData.IsStart(keys[i]))
            {
                continue;
            }
            result.Add(keys[i]);
        }
        return result;
    }

    protected override void UpdateSelectList(bool isResetPage = false)
    {
        IList<string> list = GetReplaceList();
        list = FilterList(list);
        list = SortList(list, _currectSort);
        SetPlayerList(list);
    }

    protected override void ResetPlayer(MinCard script, string playerID)
    {
        script.ResetCard(PlayerData.GetPlayerByPlayerId(playerID));
    }

    /// <summary>
    /// 替換球員: slots are written as the team panel writes them, fielders one key higher than the
    /// slot; the new fielder takes the batting place the replaced one held.
    /// </summary>
    protected override void SelectPlayer(MinCard targetCard)
    {
        int teamIndex = PlayerData.CurrectTeamNum;

        switch (_teamEditorController.CurrentEditor)
        {
            case PlayerType.FIELDER:
                // For an empty slot the empty id finds the first empty batting place.
                int hitterIndex = PlayerData.GetHittersIndexByPlayerId(teamIndex, _playerID);
                PlayerData.SetFielder(_postOrder + 1, targetCard.PlayerID, teamIndex);
                if (hitterIndex != -1)
                {
                    PlayerData.SetHitter(hitterIndex, targetCard.PlayerID, teamIndex);
                }
                break;
            case PlayerType.PITCHER:
                PlayerData.SetPitcher(_postOrder, targetCard.PlayerID, teamIndex);
                break;
        }

        _teamEditorController.SetEditorFlag(PlayerData.CurrectTeamNum);
        OnBack();
    }

    /// <summary>
    /// 返回陣容編輯畫面
    /// </summary>
    public void OnBack()
    {
        CoroutineEx.StartCoroutine(StageManager.HideStage(SID.TeamEditorReplace));
        _teamEditorController.OnBackToTeamEditor();
    }
}
