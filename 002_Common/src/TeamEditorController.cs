/*
 * Hosts team lineup editing and works between the other team editor stages. Show loads any missing
 * team data allowed by the user level, then adds this stage. ShowStage copies each team's pitcher,
 * fielder and hitter IDs so a team can be reverted later. Child panels call SetEditorFlag to
 * record changed team indexes. Back and Home check the current team with IsComplete: an incomplete
 * team gets a yes/no message whose confirm reverts it, and the changed teams are then sent with
 * rid52. The screen is left only when nothing remains pending and the guide mission does not take
 * over.
 */
using static Common.Data.Datas;
using Common.Players.Enums;
using Common.Settings;
using Engine.Message;
using Engine.Net;
using Engine.Stage;
using System;
using System.Collections;
using System.Collections.Generic;
using TeamEditor.Event;
using UnityEngine;
using Engine.Utility;

/// <summary>
/// 編輯球隊主StageController
/// </summary>
public class TeamEditorController : BaseStage
{
    #region Event

    /// <summary>
    /// 描述球隊完整性,有無完成球隊編排
    /// </summary>
    public enum UncompleteType
    {
        /// <summary>
        /// Both the fielder slots and the pitcher slots have at least one empty entry.
        /// </summary>
        BOTH,
        PITCHER,
        FIELDER,
        /// <summary>
        /// Every checked slot holds an ID; IsComplete also returns this when PlayerData has no such
        /// team, because both flags start true.
        /// </summary>
        COMPLETE,
    }

    /// <summary>
    /// 取得或設定目前編輯的球員類型
    /// </summary>
    public PlayerType CurrentEditor { get; set; }

    /// <summary>
    /// 編輯事件
    /// </summary>
    public TeamEditorEvent EditorEvent { get; private set; }

    #endregion

    #region Unity Editor Setting

    /// <summary>
    /// 編輯隊伍 StageObj
    /// </summary>
    [HeavyDutyInspector.Comment("編輯隊伍")]
    public BaseStage TeamEditorTeamPanel;

    /// <summary>
    /// 編輯球員 StageObj
    /// </summary>
    [HeavyDutyInspector.Comment("編輯球員")]
    public BaseStage TeamEditorReplace;

    #endregion

    #region Member

    /// <summary>
    /// Holds each team index at most once, because SetEditorFlag adds only indexes not already
    /// present.
    /// </summary>
    public IList<int> _readySaveTeam;

    /// <summary>
    /// Team number that was selected when the stage was shown; the exit callbacks restore it on an
    /// incomplete exit, and SaveTeam compares against it.
    /// </summary>
    private int _oldTeamNum;

    /// <summary>
    /// Static so the static Show can set it; HideStage runs it and then clears it, so it fires once
    /// for each Show.
    /// </summary>
    private static System.Action _hideCallback;

    /// <summary>
    /// Pitcher IDs for each team, taken as strings in ShowStage; teams after the first one with
    /// null data stay null.
    /// </summary>
    private IList<string>[] _oldPitcher;

    /// <summary>
    /// Hitter IDs for each team, in batting order from index 0, used by OnRevertTeamEdit.
    /// </summary>
    private IList<string>[] _oldHitter;

    /// <summary>
    /// Fielder IDs for each team, read from Json keys that start at 1.
    /// </summary>
    private IList<string>[] _oldFielder;

    #endregion

    #region BaseStage

    /// <summary>
    /// 初期化 Stage
    /// </summary>
    public override void AwakeStage()
    {
        // A new event object is created on every awake, so handlers bound to an older instance are
        // not kept.
        EditorEvent = new TeamEditorEvent();

        // 綁定各個SID
        StageManager.BindStage(SID.TeamEditorTeamPanel, TeamEditorTeamPanel);
        // Binding lets StageManager show and hide the inspector-assigned sub-stages by SID, as
        // AddInfielderStage and AddReplaceStage do.
        StageManager.BindStage(SID.TeamEditorReplace, TeamEditorReplace);

        // Resets the position and starts hidden until ShowStage activates it.
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 顯示 Stage
    /// </summary>
    /// <param name="fromSid">被顯示前所在的 stage ID</param>
    /// <param name="param">顯示時的參數</param>
    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // Team indexes changed this session; cleared when the server takes the save or when a
        // revert removes them, and read by SaveTeam to decide what goes to the server.
        _readySaveTeam = new List<int>();
        // Remembered so an incomplete exit can switch back to this team number.
        _oldTeamNum = PlayerData.CurrectTeamNum;
        _oldPitcher = new List<string>[GameDefine.TEAM_NUMBER];
        for (int i = 0; i < GameDefine.TEAM_NUMBER; i++)
        {
            // Copying stops at the first team with no pitcher data, so later teams get no
            // snapshot.
            if (PlayerData.Pitchers[i] == null)
            {
                break;
            }

            _oldPitcher[i] = new List<string>();
            int count = PlayerData.Pitchers[i].Count;
            for (int j = 0; j < count; j++)
            {
                // Stored as plain strings so OnRevertTeamEdit can rebuild Json from them.
                _oldPitcher[i].Add(PlayerData.Pitchers[i][j].StringValue.ToString());
            }
        }
        _oldFielder = new List<string>[GameDefine.TEAM_NUMBER];
        for (int i = 0; i < GameDefine.TEAM_NUMBER; i++)
        {
            if (PlayerData.Fielders[i] == null)
            {
                break;
            }

            _oldFielder[i] = new List<string>();
            int count = PlayerData.Fielders[i].Count;
            // Fielder Json is keyed from 1, the same keys IsComplete reads and OnRevertTeamEdit
            // writes back at i + 1.
            for (int j = 1; j <= count; j++)
            {
                _oldFielder[i].Add(PlayerData.Fielders[i][j].StringValue.ToString());
            }
        }
        _oldHitter = new List<string>[GameDefine.TEAM_NUMBER];
        for (int i = 0; i < GameDefine.TEAM_NUMBER; i++)
        {
            if (PlayerData.Hitters[i] == null)
            {
                break;
            }

            _oldHitter[i] = new List<string>();
            int count = PlayerData.Hitters[i].Count;
            // Hitter Json is indexed from 0, in batting order.
            for (int j = 0; j < count; j++)
            {
                _oldHitter[i].Add(PlayerData.Hitters[i][j].StringValue.ToString());
            }
        }

        // 加入 先加入內野 StageObj
        OnEditorInfielder();

        // Puts the stage on top of the draw order before it becomes visible.
        transform.ExSetHighestOrder();
        gameObject.SetActive(true);

        // Started without waiting, so ShowStage finishes while the loading page hides.
        CoroutineEx.StartCoroutine(MainControl.Instance.HideLoadPage());

        MainControl.LogScreen(SID.TeamEditorController.ToString());

        yield break;
    }

    /// <summary>
    /// 隱藏 Stage
    /// </summary>
    public override IEnumerator HideStage()
    {
        // Runs the callback passed to Show, if there was one.
        if (_hideCallback != null)
        {
            _hideCallback();
        }

        _hideCallback = null;

        gameObject.SetActive(false);

        yield break;
    }
    /// <summary>
    /// Marks a team as changed so SaveTeam sends it; indexes outside 0 to TEAM_NUMBER - 1 are
    /// ignored, and flagging team 1 twice leaves just [1]. ShowStage must run first, because it
    /// creates the list.
    /// </summary>
    public void SetEditorFlag(int teamIndex)
    {
        if (teamIndex < 0 || teamIndex >= GameDefine.TEAM_NUMBER)
        {
            return;
        }

        if (!_readySaveTeam.Contains(teamIndex))
        {
            _readySaveTeam.Add(teamIndex);
        }
    }

    /// <summary>
    /// True only for teams flagged since the last successful save or revert.
    /// </summary>
    public bool IsEditor(int teamIndex)
    {
        return _readySaveTeam.Contains(teamIndex);
    }

    /// <summary>
    /// Checks fielder keys 1 to FIELDERS_NUMBER and pitcher indexes 0 to PITCHER_NUMBER - 1, and
    /// each loop stops at its first empty ID. For example, full fielders with one empty pitcher
    /// slot gives PITCHER.
    /// </summary>
    public UncompleteType IsComplete(int team)
    {
        bool hasAllFielders = true;
        bool hasAllPitchers = true;

        if (PlayerData.ContainsTeam(team))
        {
            for (int i = 1; i <= GameDefine.FIELDERS_NUMBER; i++)
            {
                if (PlayerData.Fielders[team][i].StringValue.ExIsNullOrEmpty())
                {
                    hasAllFielders = false;
                    break;
                }
            }

            for (int i = 0; i < GameDefine.PITCHER_NUMBER; i++)
            {
                if (PlayerData.Pitchers[team][i].StringValue.ExIsNullOrEmpty())
                {
                    hasAllPitchers = false;
                    break;
                }
            }
        }

        // Both loops found a gap.
        if (!hasAllFielders && !hasAllPitchers)
        {
            return UncompleteType.BOTH;
        }

        if (!hasAllFielders)
        {
            return UncompleteType.FIELDER;
        }

        if (!hasAllPitchers)
        {
            return UncompleteType.PITCHER;
        }

        return UncompleteType.COMPLETE;
    }

    /// <summary>
    /// Builds a yes/no message that names the missing group: BOTH fills the template with both
    /// texts, while PITCHER and FIELDER share one template with one text. Only confirming reverts
    /// the team and then calls callback; this method does nothing on decline.
    /// </summary>
    public void ShowNotEnoughPlayerMessage(
        int teamIndex,
        UncompleteType type, 
        System.Action<bool> callback = null)
    {
        string noPitchers = SBSettings.String[16230].Msg;
        string noFielders = SBSettings.String[16231].Msg;
        MessageData md;
        switch (type)
        {
            case UncompleteType.BOTH:
                md = new MessageData(MID.MessageYesNo, string.Format(SBSettings.String[16229].Msg, noFielders, noPitchers));
                break;
            case UncompleteType.PITCHER:
                md = new MessageData(MID.MessageYesNo, string.Format(SBSettings.String[16228].Msg, noPitchers));
                break;
            case UncompleteType.FIELDER:
                md = new MessageData(MID.MessageYesNo, string.Format(SBSettings.String[16228].Msg, noFielders));
                break;
            case UncompleteType.COMPLETE:
            default:
                // COMPLETE and any other value produce a message with no text.
                md = new MessageData(MID.MessageYesNo, null);
                break;
        }

        // Confirming restores the snapshot and then runs callback with false, so the caller treats
        // the exit as incomplete.
        md.AddCallback(MessageEventType.ENTER, delegate (object[] x) {
            OnRevertTeamEdit(teamIndex, callback);
        });
        MessageManager.AddMessage(md);
    }

    /// <summary>
    /// Rebuilds all three Json groups from the ShowStage snapshot: fielders at keys i + 1, hitters
    /// and pitchers appended in order. It then removes the team from the pending list so SaveTeam
    /// does not send it. Needs a snapshot for teamIndex and a non-null callback.
    /// </summary>
    private void OnRevertTeamEdit(int teamIndex, System.Action<bool> callback, bool param = false)
    {
        Json fd = new Json();
        for (int i = 0; i < _oldFielder[teamIndex].Count; i++)
        {
            fd[i + 1] = (Json)_oldFielder[teamIndex][i];
        }
        PlayerData.UpdateFieldersTeamData(fd, teamIndex);
        fd = new Json();
        for (int i = 0; i < _oldHitter[teamIndex].Count; i++)
        {
            fd.AddItem((Json)_oldHitter[teamIndex][i]);
        }
        PlayerData.UpdateHittersTeamData(fd, teamIndex);
        fd = new Json();
        for (int i = 0; i < _oldPitcher[teamIndex].Count; i++)
        {
            fd.AddItem((Json)_oldPitcher[teamIndex][i]);
        }
        PlayerData.UpdatePitchersTeamData(fd, teamIndex);
        // Removing the index lets Back and Home leave once nothing else is pending.
        if (_readySaveTeam.Contains(teamIndex))
        {
            _readySaveTeam.Remove(teamIndex);
        }

        callback(param);
    }
    /// <summary>
    /// 加入 內野 StageObj
    /// </summary>
    public void OnEditorInfielder()
    {
        // Set before the coroutine starts, because both stage parameter arrays and
        // OnBackToTeamEditor read it.
        CurrentEditor = PlayerType.FIELDER;

        CoroutineEx.StartCoroutine(AddInfielderStage());
    }

    private IEnumerator AddInfielderStage()
    {

        // The three stage operations run in parallel: the replace stage hides while the top menu
        // and team panel show with the current player type.
        yield return CoroutineEx.StartCoroutine(
            CoroutineEx.ParallelRoutines(
                // 隱藏 編輯球員
                StageManager.HideStage(SID.TeamEditorReplace),

                // 加入 上方選單 StageObj
                StageManager.ShowStage(SID.TeamEditorTop, new object[]
            {
                CurrentEditor,
            }),

                // 加入 編輯球隊畫面
                StageManager.ShowStage(SID.TeamEditorTeamPanel, new object[] { CurrentEditor })
                ));
    }

    /// <summary>
    /// 加入 投手 StageObj
    /// </summary>
    public void OnEditorPitcher()
    {
        // Same flow as OnEditorInfielder, but the top menu and panel are shown in pitcher mode.
        CurrentEditor = PlayerType.PITCHER;

        CoroutineEx.StartCoroutine(AddPitcherStage());
    }

    private IEnumerator AddPitcherStage()
    {

        yield return CoroutineEx.StartCoroutine(
            CoroutineEx.ParallelRoutines(
                // 隱藏 球員編輯
                StageManager.HideStage(SID.TeamEditorReplace),

                // 加入 上方選單 StageObj
                StageManager.ShowStage(SID.TeamEditorTop, new object[]
            {
                CurrentEditor,
            }),

                // 加入 編輯球隊畫面
                StageManager.ShowStage(SID.TeamEditorTeamPanel, new object[] { CurrentEditor })
                ));
    }

    /// <summary>
    /// 替換球員
    /// </summary>
    public void OnReplacePlayer(string playerID, int postOrder)
    {
        // Started without waiting, so the caller returns at once.
        CoroutineEx.StartCoroutine(AddReplaceStage(playerID, postOrder));
    }

    private IEnumerator AddReplaceStage(string playerID, int postOrder)
    {
        // Hides the top menu and team panel while showing the replace stage, which receives the
        // player ID and position as its two parameters.
        yield return CoroutineEx.StartCoroutine(
            CoroutineEx.ParallelRoutines(
                // 隱藏 投手
                StageManager.HideStage(SID.TeamEditorTop),

                // 隱藏 內野/外野
                StageManager.HideStage(SID.TeamEditorTeamPanel),

                // 加入 球員編輯
                StageManager.ShowStage(SID.TeamEditorReplace, new object[]{playerID, postOrder}))
            
            );
    }

    /// <summary>
    /// 返回陣容編輯畫面
    /// </summary>
    public void OnBackToTeamEditor()
    {
        // Goes back to whichever panel CurrentEditor names; any other PlayerType leaves the screen
        // as it is.
        switch (CurrentEditor)
        {
            case PlayerType.FIELDER:
                OnEditorInfielder();
                break;

            case PlayerType.PITCHER:
                OnEditorPitcher();
                break;
        }
    }


    /// <summary>
    /// 儲存球隊資料
    /// </summary>
    private IEnumerator SaveTeam(bool isComplete)
    {
        // Saves when something is pending, or when the team number changed and the exit is
        // complete; in that second case an empty Json is sent with the new team number.
        Json saveTeam = new Json();
        if ((_oldTeamNum != PlayerData.CurrectTeamNum
            && isComplete)
            || _readySaveTeam.Count != 0)
        {
            for (int i = 0; i < _readySaveTeam.Count; i++)
            {
                DebugEx.Log("儲存第 [", _readySaveTeam[i], "] 個隊伍");
                // Keys are team index + 1, so pending [0, 2] fills saveTeam[1] and saveTeam[3].
                saveTeam[_readySaveTeam[i] + 1] = PlayerData.GetTargetTeamContent(_readySaveTeam[i]);
            }

            // The pending list is cleared by SaveTeamEditor only when the server accepts the save.
            yield return CoroutineEx.StartCoroutine(SaveTeamEditor(PlayerData.CurrectTeamNum, saveTeam, isComplete));
        }
        yield break;
    }

    /// <summary> 按下返回鍵的事件 </summary>
    public IEnumerator OnBack()
    {

        // Only the currently selected team is checked; other flagged teams are saved as they
        // stand.
        UncompleteType uncompleteType = IsComplete(PlayerData.CurrectTeamNum);
        int total = SBSettings.Const.GetMultipleTeamNum(UserData.Level);
        // The current team lies beyond the count the user level allows: with a total of 2 and
        // CurrectTeamNum 2, 3 > 2 gives true, and the exit is handled as incomplete.
        bool bMode = (PlayerData.CurrectTeamNum + 1 > total) ? true : false;

        if (uncompleteType != UncompleteType.COMPLETE)
        {
            ShowNotEnoughPlayerMessage(PlayerData.CurrectTeamNum, uncompleteType, OnBackCallback);
        }
        else if (bMode)
        {
            OnBackCallback(false);
        }
        else
        {
            OnBackCallback(true);
        }

        yield break;
    }

    /// <summary>
    /// On an incomplete exit the old team number is restored before the save, so SaveTeam's
    /// team-change condition no longer holds.
    /// </summary>
    private void OnBackCallback(bool isComplete)
    {
        if (!isComplete)
        {
            PlayerData.CurrectTeamNum = _oldTeamNum;
        }
        
        StartCoroutine(Back(isComplete));
    }

    private IEnumerator Back(bool isComplete)
    {
        // Waits for the save so the pending list reflects the server result before deciding to
        // hide.
        yield return CoroutineEx.StartCoroutine(SaveTeam(isComplete));

        // Hiding is skipped while a save the server refused is pending, or while the guide mission
        // step handles leaving the screen.
        if (_readySaveTeam.Count == 0 && !GuideMission.checkDoorMission(true))
        {
            CoroutineEx.StartCoroutine(StageManager.HideStage(SID.TeamEditorController));
        }
    }

    /// <summary> 按下主頁鍵的事件 </summary>
    public IEnumerator OnHome()
    {
        // Same checks as OnBack; only the final destination differs.
        UncompleteType uncompleteType = IsComplete(PlayerData.CurrectTeamNum);
        int total = SBSettings.Const.GetMultipleTeamNum(UserData.Level);
        bool bMode = (PlayerData.CurrectTeamNum + 1 > total) ? true : false;


        if (uncompleteType != UncompleteType.COMPLETE)
        {
            ShowNotEnoughPlayerMessage(PlayerData.CurrectTeamNum, uncompleteType, OnHomeCallback);
        }
        else if (bMode)
        {
            OnHomeCallback(false);
        }
        else
        {
            OnHomeCallback(true);
        }

        yield break;
    }

    /// <summary>
    /// Same rule as OnBackCallback: an incomplete exit restores the old team number.
    /// </summary>
    private void OnHomeCallback(bool isComplete)
    {
        if (!isComplete)
        {
            PlayerData.CurrectTeamNum = _oldTeamNum;
        }
        
        StartCoroutine(Home(isComplete));
    }

    private IEnumerator Home(bool isComplete)
    {
        yield return CoroutineEx.StartCoroutine(SaveTeam(isComplete));

        // Same guard as Back: a refused save or an active guide mission step keeps this screen
        // open.
        if (_readySaveTeam.Count == 0 && !GuideMission.checkDoorMission(true))
        {
            CoroutineEx.StartCoroutine(MainMenuController.Show());
        }
    }
    #endregion

    #region Net

    #region Rid 472 :  取得玩家編組資訊

    /// <summary>
    ///  取得玩家編組資訊 - rid472
    /// </summary>
    public static IEnumerator GetTeamData(int targetTeam)
    {
        // Fetches one team with rid472 and, on success, overwrites its hitters (h), fielders (f)
        // and pitchers (p) in PlayerData.
        DebugEx.Log("SendRID472 : 取得指定球隊資料");

        // The server numbers teams from 1, so team 0 is sent as 1.
        RID472Request req = new RID472Request(targetTeam + 1);

        yield return NetManager.Send(req);

        // With no result, PlayerData is left unchanged and no message is shown.
        if (req.Result == null)
        {
            DebugEx.LogError("rid472 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid472回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == RID_STATUS.RID_SUCCESS)
        {
            PlayerData.UpdateHittersTeamData(req.Result["h"], targetTeam);
            PlayerData.UpdateFieldersTeamData(req.Result["f"], targetTeam);
            PlayerData.UpdatePitchersTeamData(req.Result["p"], targetTeam);
        }
        else
        {
            // Statuses not listed below show the error message with empty text.
            string error = string.Empty;
            switch (req.Status)
            {
                case RID_STATUS.RID_DATA_NOT_FOUND:
                    error = "資料庫查無玩家卡片資料";
                    break;
                case RID_STATUS.RID_MASTER_SLAVE_ERROR:
                    error = "玩家卡片資料解析有誤";
                    break;
                case RID_STATUS.RID_49_TEAM_DATA_IS_NULL:
                    error = "無此編組";
                    break;
            }
            MainControl.ShowNetErrorMsg(error);
        }
        yield break;
    }


    #endregion

    #region Rid52 :  存玩家編組資訊

    /// <summary>
    /// 存玩家編組資訊 - rid52
    /// </summary>
    public IEnumerator SaveTeamEditor(
    int targetIndex,
        Json saveTeams,
        bool isComplete)
    {
        // Sends the pending teams with rid52. Success clears the pending list and adds the
        // save-complete stage. A failure or null result keeps the list, so Back and Home stay on
        // this screen.
        DebugEx.Log("SendRID52 : 儲存玩家編組");

        // The selected team is sent 1-based, the same as the keys inside saveTeams.
        RID52Request req = new RID52Request(targetIndex + 1, saveTeams);

        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid52 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid52回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == RID_STATUS.RID_SUCCESS)
        {
            isComplete = true;
            _readySaveTeam.Clear();
            // Waits for the save-complete stage to be added, passing its own SID as the first
            // parameter.
            yield return CoroutineEx.StartCoroutine(StageManager.AddStage(SID.TeamEditorSaveComplete, new object[]{SID.TeamEditorSaveComplete}));
        }
        else
        {
            isComplete = false;
            string error = string.Empty;
            switch (req.Status)
            {
                case RID_STATUS.RID_DATA_NOT_FOUND:
                    error = "資料庫查無玩家資料";
                    break;
                case RID_STATUS.RID_TEAM_MEMBER_CHANGE_INVALID:
                    error = "陣容更動不合法";
                    break;
                case RID_STATUS.RID_INVALID_CONFIG_ID:
                    error = "前端資料不合法";
                    break;
                case RID_STATUS.RID_DUPLICATE_CONFIG_ID:
                    error = "陣容有重複config id的球員";
                    break;
                case RID_STATUS.RID_NO_CEO:
                    error = "等級不滿33級不可使用內政官";
                    break;
                case RID_STATUS.RID_NO_PITCHING_COACH:
                    error = "投手教練必須放投手";
                    break;
                case RID_STATUS.RID_NO_FIELDING_COACH:
                    error = "野手教練必須放野手";
                    break;

            }
            MainControl.ShowNetErrorMsg(error);
        }
        yield break;
    }

    /// <summary>
    /// Shows the ball mask and fetches each team the level allows that PlayerData lacks, one
    /// request after another. It then adds this stage, hides the mask, stores hideCallback and
    /// starts the government tutorial if that step is not done.
    /// </summary>
    public static IEnumerator Show(System.Action hideCallback = null)
    {
        NetLoadMaskObj.Instance.ShowBallMask();

        for (int i = 0; i < SBSettings.Const.GetMultipleTeamNum(UserData.Level); i++)
        {
            if (!PlayerData.ContainsTeam(i))
            {
                yield return CoroutineEx.StartCoroutine(TeamEditorController.GetTeamData(i));
            }
        }

        yield return CoroutineEx.StartCoroutine(StageManager.AddStageAsync(SID.TeamEditorController));

        NetLoadMaskObj.Instance.HideMask();

        // Stored after the stage is added; HideStage reads it later.
        _hideCallback = hideCallback;

        if (!UserData.hasTutorialStep(Guide.TutorialStep.GOVERNMENT_EXPLAIN))
        {
            GuideController.goTeachUI(Guide.TutorialStep.GOVERNMENT_EXPLAIN, SID.TeamEditorController);
        }
    }
    #endregion
    #endregion
}
