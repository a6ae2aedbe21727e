/*
 * Runs the season match screen as a set of sub-pages, one of which is current, chosen from the
 * season game status step. Enabling fetches base and game data in parallel when connected.
 * RefreshPage then swaps to the page for the step and restarts UpdateTask, which sleeps until the
 * sooner refresh time, re-requests whatever is due and refreshes again. The button handlers
 * SignIn, GoBattleOrPlayoffPage, GetReward and GetRewardBack act only when the matching page is
 * current.
 */
using Common.Data;
using static Common.Data.SeasonData;
using Common.Settings;
using Engine;
using Engine.Message;
using Engine.Net;
using Engine.Utility;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SeasonGame : BasePage
{
    [HeavyDutyInspector.Comment("報名頁", HeavyDutyInspector.CommentType.Info)]
    public SeasonGameSignPage SignPage;
    [HeavyDutyInspector.Comment("報名按鈕", HeavyDutyInspector.CommentType.Info)]
    public Button BtnSingIn;
    [HeavyDutyInspector.Comment("等待組成/即將開打頁", HeavyDutyInspector.CommentType.Info)]
    public SeasonGameWaitingPage WaitingPage;
    [HeavyDutyInspector.Comment("比賽資訊頁", HeavyDutyInspector.CommentType.Info)]
    public SeasonGameBattlePage BattlePage;
    [HeavyDutyInspector.Comment("對戰頁", HeavyDutyInspector.CommentType.Info)]
    public SeasonGameVSPage VSPage;
    [HeavyDutyInspector.Comment("季後賽頁", HeavyDutyInspector.CommentType.Info)]
    public SeasonGame16Page PlayoffPage;
    [HeavyDutyInspector.Comment("結果頁", HeavyDutyInspector.CommentType.Info)]
    public SeasonGameResultPage ResultPage;
    [HeavyDutyInspector.Comment("獎勵頁", HeavyDutyInspector.CommentType.Info)]
    public SeasonGameRewardPage RewardPage;
    [HeavyDutyInspector.Comment("功勳等級提昇頁", HeavyDutyInspector.CommentType.Info)]
    public SeasonGameUpgradePage UpgradePage;

    /// <summary>
    /// Holds the running refresh loop so that RefreshPage can stop it before starting a new one.
    /// </summary>
    IEnumerator _updateTask;
    /// <summary>
    /// This is null until the first enable, which triggers the hide-all-but-sign setup; later
    /// enables keep the page that was current before disabling.
    /// </summary>
    BasePage _currentPage;

    void OnEnable()
    {
        if (_currentPage == null)
        {
            SignPage.SetActive(true);
            WaitingPage.SetActive(false);
            BattlePage.SetActive(false);
            VSPage.SetActive(false);
            PlayoffPage.SetActive(false);
            ResultPage.SetActive(false);
            RewardPage.SetActive(false);
            UpgradePage.SetActive(false);
            _currentPage = SignPage;
        }
        if (NetManager.IsConnectToServer())
        {
            // Both requests run together, and RefreshPage runs only after both finish, so the step
            // is read from fresh data.
            CoroutineEx.StartSerialRoutines(
                CoroutineEx.ParallelRoutines(
                    RequestBaseData(),
                    RequestGameData())
                , new ActionRoutine(() =>
                {
                    RefreshPage();
                }));
        }
    }

    public void SignIn()
    {
        if (_currentPage == SignPage)
        {
            // The button is blocked until the response arrives and is re-enabled whatever the
            // status, so a second tap cannot send a duplicate sign-up.
            BtnSingIn.interactable = false;
            StartCoroutine(RequestSignIn());
        }
    }

    public void GoBattleOrPlayoffPage()
    {
        if (_currentPage == VSPage)
        {
            _currentPage.SetActive(false);
            // From the VS page, an in-game step leads to the match info page; any other step, such
            // as playoffs, leads to the bracket.
            if (Datas.SeasonData.Game.Status.Value.Step == GameData.StatusStep.InGame)
            {
                _currentPage = BattlePage;
            }
            else
            {
                _currentPage = PlayoffPage;
            }
            _currentPage.SetActive(true);
        }
    }

    public void GetReward()
    {
        if (_currentPage == ResultPage)
        {
            // The reward page opens over the result page without becoming current, so
            // GetRewardBack still sees ResultPage.
            RewardPage.SetActive(true);
        }
    }

    public void GetRewardBack(bool hasUpgradeExp)
    {
        if (_currentPage == ResultPage)
        {
            RewardPage.SetActive(false);
            // Resets the local step to Sign without a server call, using a Json that holds only
            // step, so RefreshPage moves to the sign-up page. The upgrade page is then shown only
            // if experience was gained.
            var json = new Json();
            json["step"] = (Json)(int)GameData.StatusStep.Sign;
            Datas.SeasonData.Game.SetData(json);
            RefreshPage();
            UpgradePage.SetActive(hasUpgradeExp);
        }
    }

    IEnumerator RequestBaseData()
    {
        // A positive NextUpdateTime means the cached data is not yet due; 0 means it must be
        // fetched.
        if (Datas.SeasonData.Base.NextUpdateTime > 0)
        {
            yield break;
        }
        var req = new RID81Request();
        yield return NetManager.Send(req);
        if (req.Result == null)
        {
            DebugEx.LogError("rid81 is NULL");
            yield break;
        }
        if (req.Status != 0)
        {
            // A nonzero status throws and ends the routine before season data is touched.
            throw new System.NotImplementedException("RID81發生錯誤未處理");
        }
        Datas.SeasonData.Base.SetData(req.Result);
        SeasonEntryCountInfo.ShowEffect = true;
    }

    IEnumerator RequestGameData()
    {
        if (Datas.SeasonData.Game.NextUpdateTime > 0)
        {
            yield break;
        }
        var req = new RID70Request(Datas.SeasonData.Game.NeedRequestTeamData);
        yield return NetManager.Send(req);
        if (req.Result == null)
        {
            DebugEx.LogError("rid70 is NULL");
            yield break;
        }
        if (req.Status != 0)
        {
            throw new System.NotImplementedException("RID70發生錯誤未處理");
        }
        Datas.SeasonData.Game.SetData(req.Result);
    }

    IEnumerator RequestSignIn()
    {
        var req = new RID71Request();
        yield return NetManager.Send(req);
        BtnSingIn.interactable = true;
        // Status 0 is success, and 11, 12 and 13 are the handled refusals. Any other status leaves
        // the page unchanged and shows no message.
        switch (req.Status)
        {
            case 0:
                var lists = new UpdateBuildStatusType[] { UpdateBuildStatusType.SEASON_BROADCAST, UpdateBuildStatusType.SEASON };
                CoroutineEx.StartCoroutine(AllBuildStatus.RequestListsBuildsInfos(lists));
                Datas.SeasonData.Base.EntryCount.Value = req.Result["count"].IntValue;
                AllBuildStatus.SeasonSignUpStatus = SeasonBuildingInfo.SeasonStatusInGame;
                if (req.Result.ContainsKey("pay"))
                {
                    Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result["pay"]);
                }
                // The current season record is moved to the previous slot before the new game data
                // is applied.
                Datas.SeasonData.MoveSeasonRecordToPrev();
                Datas.SeasonData.Game.SetData(req.Result);
                RefreshPage();
                GuideMission.checkGuideMisstion(Guide.TutorialStep.MISSION_SEASON, true);
                break;
            case 11:
                MessageManager.YesMessage("季賽進行中, 不可報名");
                break;
            case 12:
                MessageManager.YesMessage("還沒領獎, 不可報名");
                break;
            case 13:
                StartCoroutine(SimpleMarket.ShowByStoreType(StoreType.ADD_SEASON_TICKET));
                break;
        }
    }

    IEnumerator UpdateTask()
    {
        while (true)
        {
            DebugEx.Log("下次更新時間:", Datas.SeasonData.Base.NextUpdateTime, Datas.SeasonData.Game.NextUpdateTime);
            // Sleeps until the sooner of the two refresh times; for example, base 30 and game 12
            // waits 12. Afterwards only a time that has reached 0 triggers its request, and only a
            // game refresh redraws the page.
            yield return CoroutineEx.WaitForFixedSeconds(Mathf.Min(Datas.SeasonData.Base.NextUpdateTime, Datas.SeasonData.Game.NextUpdateTime));
            if (Datas.SeasonData.Base.NextUpdateTime == 0)
            {
                yield return StartCoroutine(RequestBaseData());
            }
            if (Datas.SeasonData.Game.NextUpdateTime == 0)
            {
                yield return CoroutineEx.StartSerialRoutines(
                RequestGameData()
                , new ActionRoutine(() =>
                {
                    RefreshPage();
                }));
            }
        }
    }

    void RefreshPage()
    {
        BasePage nextPage = null;
        switch (Datas.SeasonData.Game.Status.Value.Step)
        {
            // None selects no page, so the current page stays.
            case GameData.StatusStep.None:
                //Do nothing
                break;
            case GameData.StatusStep.Sign:
                nextPage = SignPage;
                break;
            case GameData.StatusStep.Composition:
                nextPage = WaitingPage;
                break;
            case GameData.StatusStep.SoonGame:
                nextPage = WaitingPage;
                break;
            case GameData.StatusStep.InGame:
                nextPage = VSPage;
                break;
            case GameData.StatusStep.Playoffs:
                // Status is cast to Step5Data here. A null Fighting means no match is in progress,
                // so the bracket is shown; otherwise the VS page is shown.
                if ((Datas.SeasonData.Game.Status.Value as GameData.Step5Data).Fighting == null)
                {
                    nextPage = PlayoffPage;
                }
                else
                {
                    nextPage = VSPage;
                }
                break;
            case GameData.StatusStep.Rewards:
                // Entering the reward step marks the season building as ended.
                if (AllBuildStatus.SeasonSignUpStatus != SeasonBuildingInfo.SeasonStatusEnd)
                {
                    AllBuildStatus.SeasonSignUpStatus = SeasonBuildingInfo.SeasonStatusEnd;
                }
                nextPage = ResultPage;
                break;

        }
        if (nextPage != null)
        {
            // Pages are swapped only on a change, so a refresh with the same step does not hide
            // and reshow the page.
            if (_currentPage != nextPage)
            {
                _currentPage.SetActive(false);
                _currentPage = nextPage;
                _currentPage.SetActive(true);
            }
        }
        // Stopping the old loop first keeps a single UpdateTask running, timed from the latest
        // data.
        if (_updateTask != null)
        {
            StopCoroutine(_updateTask);
        }
        _updateTask = UpdateTask();
        StartCoroutine(_updateTask);
    }
}
