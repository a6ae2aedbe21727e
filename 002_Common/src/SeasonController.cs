/*
 * Drives the season screen as a stage. AwakeStage builds the season top bar and the broadcast
 * panel. ShowStage opens the sub-page remembered in the static _initPage and subscribes to app
 * pause and restore; HideStage unsubscribes and destroys this stage and the top bar. The game page
 * is an inspector reference, while the achievement, ranking and record pages are instantiated on
 * their first show and only toggled after that. Each Go*Page method shows one page, hides the rest
 * and stores in _backTo where Back should return. The static coroutines fetch battle and team data
 * from the server for other season widgets.
 */
using UnityEngine;
using System;
using System.Collections;

using Engine.Stage;
using Engine.Message;
using Engine.Net;

/// <summary>
/// 季賽界面控制器.
/// </summary>
// 季賽報名界面 SeasonController SeasonTopBar CommonBroadCastPanel
public class SeasonController : BaseStage
{
    #region Inspector

    [HeavyDutyInspector.Comment("季賽Top位置(動態產生)", HeavyDutyInspector.CommentType.Info)]
    public GameObject SeasonTopBarPoint;

    [HeavyDutyInspector.Comment("廣播位置(動態產生)", HeavyDutyInspector.CommentType.Info)]
    public GameObject BroadCastPanelPoint;

    [HeavyDutyInspector.Comment("季賽主頁",HeavyDutyInspector.CommentType.Info)]
    public SeasonGame GamePage;

    [HeavyDutyInspector.Comment("季賽成就頁面(動態產生)",HeavyDutyInspector.CommentType.Info)]
    public GameObject AchievePageSource;

    [HeavyDutyInspector.Comment("季賽排行榜頁面(動態產生)",HeavyDutyInspector.CommentType.Info)]
    public GameObject RankingPageSource;

    [HeavyDutyInspector.Comment("季賽記錄頁面(動態產生)",HeavyDutyInspector.CommentType.Info)]
    public GameObject RecordPageSource;

    #endregion

    /// <summary>
    /// Top bar instance created in AwakeStage. Its object is passed to ExAddChildAUnderThenB when
    /// the pages are first created, so AwakeStage must run before any *PageShow call.
    /// </summary>
    private BaseStage _seasonTopBar;
    private SeasonAchieve _achievePage;
    private SeasonRanking _rankingPage;
    private SeasonRecord _recordPage;
    /// <summary>
    /// Where Back goes. It is GoGamePage from any sub-page and null on the game page, where Back
    /// leaves the season screen instead.
    /// </summary>
    private Action _backTo;

    private enum Page
    {
        Game = 0,
        CurrentRecord = 1,
        PrevRecord = 2,
    }
    /// <summary>
    /// Static, so its value outlives this stage instance. The record-page methods set it, and Back
    /// and BackHome reset it to Game, so the next ShowStage reopens the record page the user was
    /// last on.
    /// </summary>
    private static Page _initPage = Page.Game;

    #region 公開存取方法

    /// <summary>
    /// Creates the achievement page from AchievePageSource on the first call and reuses the same
    /// instance afterwards, passing the type on to SeasonAchieve.SetActive each time.
    /// </summary>
    public void AchievePageShow(SeasonAchieve.Type type)
    {
        if (_achievePage == null)
        {
            _achievePage = GameObjectExtension.ExAddChildAUnderThenB(gameObject, AchievePageSource, _seasonTopBar.gameObject)
                .GetComponent<SeasonAchieve>();
        }
        _achievePage.SetActive(true, type);
    }
    /// <summary>
    /// Does nothing until the page has been created, so hiding a page that was never opened is
    /// harmless; the other Hide methods follow the same rule.
    /// </summary>
    public void AchievePageHide()
    {
        if (_achievePage == null) return;
        _achievePage.SetActive(false);
    }

    /// <summary>
    /// Same lazy create-then-reuse pattern as AchievePageShow, using RankingPageSource.
    /// </summary>
    public void RankingPageShow()
    {
        if (_rankingPage == null)
        {
            _rankingPage = GameObjectExtension.ExAddChildAUnderThenB(gameObject, RankingPageSource, _seasonTopBar.gameObject)
                .GetComponent<SeasonRanking>();
        }
        _rankingPage.SetActive(true);
    }
    public void RankingPageHide()
    {
        if (_rankingPage == null) return;
        _rankingPage.SetActive(false);
    }

    /// <summary>
    /// Same lazy pattern, using RecordPageSource. The type passed here is later read back through
    /// SeasonRecordType when ShowStage restores the page.
    /// </summary>
    public void RecordPageShow(SeasonRecord.Type type)
    {
        if (_recordPage == null)
        {
            _recordPage = GameObjectExtension.ExAddChildAUnderThenB(gameObject, RecordPageSource, _seasonTopBar.gameObject)
                .GetComponent<SeasonRecord>();
        }
        _recordPage.SetActive(true, type);
    }
    public void RecordPageHide()
    {
        if (_recordPage == null) return;
        _recordPage.SetActive(false);
    }

    #endregion

    #region BaseStage

    /// <summary>
    /// Loads the top bar prefab from Resources, instantiates it under SeasonTopBarPoint and binds
    /// it to StageManager as SID.SeasonTopBar, which is how HideStage and SeasonTopBar find it. The
    /// broadcast panel is instantiated but no reference is kept.
    /// </summary>
    public override void AwakeStage()
    {
        // 季賽上方頁籤
        GameObject seasonTopBarSource = Resources.Load<GameObject>("Season/Prefab/SeasonTopBar");
        _seasonTopBar = GameObjectExtension.ExAddChild(SeasonTopBarPoint, seasonTopBarSource)
            .GetComponent<BaseStage>();
        StageManager.BindStage(SID.SeasonTopBar, _seasonTopBar);

        // 廣播面板
        GameObject broadCastPanelSource = Resources.Load<GameObject>("Prefab/UI/CommonBroadCastPanel");
        GameObjectExtension.ExAddChild(BroadCastPanelPoint, broadCastPanelSource);
    }
    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // 尚未看過季賽說明時,開啟教學
        if (!Common.Data.Datas.UserData.hasTutorialStep(Guide.TutorialStep.SEASON_EXPLAIN))
        {
            GuideController.goTeachUI(Guide.TutorialStep.SEASON_EXPLAIN, SID.SeasonController);
        }

        // 依據目前分頁,開啟分頁
        switch (_initPage)
        {
            case Page.Game:
                GoGamePage();
                break;
            case Page.CurrentRecord:
                GoCurrentRecordPage();
                break;
            case Page.PrevRecord:
                GoPrevRecordPage();
                break;
        }

        // 將此畫面設定為最上層
        TransformExtension.ExSetHighestOrder(transform);

        // 開啟本stage物件
        gameObject.SetActive(true);

        // 外部呼叫還原畫面處理
        if (param != null)
        {
            // param[0] must hold the SID the caller came from. Coming back from
            // BattleGameController reopens the record page with the type it already held, so Prev
            // goes through GoPrevRecordPage, and it closes the game page's upgrade page. If
            // _initPage was a record page, the switch above has already created _recordPage, so
            // this branch applies.
            var restoreFromSID = (SID)param[0];
            if (restoreFromSID == SID.BattleGameController)
            {
                if (_recordPage != null)
                {
                    if (_recordPage.SeasonRecordType == SeasonRecord.Type.Season)
                    {
                        GoCurrentRecordPage();
                    }
                    else
                    {
                        GoPrevRecordPage();
                    }
                    GamePage.UpgradePage.SetActive(false);
                }
            }
        }

        // 註冊遊戲切換的處理
        ApplicationEx.OnAppPause += WhenAppPasue;
        ApplicationEx.OnAppRestore += WhenAppRestore;

        // The loading page is hidden on a separate coroutine, so ShowStage does not wait for it to
        // finish.
        CoroutineEx.StartCoroutine(MainControl.Instance.HideLoadPage());

        MainControl.LogScreen(SID.SeasonController.ToString());

        yield break;
    }
    public override IEnumerator HideStage()
    {
        // 註消遊戲切換的處理
        ApplicationEx.OnAppPause -= WhenAppPasue;
        ApplicationEx.OnAppRestore -= WhenAppRestore;

        // The top bar is destroyed separately because AwakeStage bound it under its own SID.
        StageManager.DestoryStage(SID.SeasonController);
        StageManager.DestoryStage(SID.SeasonTopBar);

        yield break;
    }

    #endregion

    #region 頁面切換

    /// <summary>
    /// Clears _backTo, so the next Back leaves the season screen. It leaves _initPage unchanged,
    /// which is why Back and BackHome reset it themselves.
    /// </summary>
    public void GoGamePage()
    {
        _backTo = null;

        GamePage.SetActive(true);
        AchievePageHide();
        RankingPageHide();
        RecordPageHide();
    }
    public void GoRankingPage()
    {
        _backTo = GoGamePage;

        GamePage.SetActive(false);
        AchievePageHide();
        RankingPageShow();
        RecordPageHide();
    }
    public void GoMetalAchievePage()
    {
        _backTo = GoGamePage;

        GamePage.SetActive(false);
        AchievePageShow(SeasonAchieve.Type.Medal);
        RankingPageHide();
        RecordPageHide();
    }
    public void GoRecordAchievePage()
    {
        _backTo = GoGamePage;

        GamePage.SetActive(false);
        AchievePageShow(SeasonAchieve.Type.Record);
        RankingPageHide();
        RecordPageHide();
    }
    /// <summary>
    /// Also stores the page in the static _initPage, so a later ShowStage reopens it and
    /// WhenAppRestore leaves it alone.
    /// </summary>
    public void GoCurrentRecordPage()
    {
        _backTo = GoGamePage;
        _initPage = Page.CurrentRecord;

        GamePage.SetActive(false);
        AchievePageHide();
        RankingPageHide();
        RecordPageShow(SeasonRecord.Type.Season);
    }
    public void GoPrevRecordPage()
    {
        _backTo = GoGamePage;
        _initPage = Page.PrevRecord;

        GamePage.SetActive(false);
        AchievePageHide();
        RankingPageHide();
        RecordPageShow(SeasonRecord.Type.Prev);
    }

    /// <summary>
    /// Resets _initPage first because GoGamePage does not; without the reset, the next visit would
    /// reopen a record page. On a sub-page it returns to the game page. On the game page it shows
    /// the main menu and then hides this stage, running the two in series.
    /// </summary>
    public void Back()
    {
        _initPage = Page.Game;
        if (_backTo != null)
            _backTo();
        else
        {
            CoroutineEx.StartSerialRoutines(
                MainMenuController.Show(),
                StageManager.HideStage(SID.SeasonController)
                );
        }
    }

    /// <summary>
    /// Leads to the main menu from any page by running ClearLastScene and then Show in series; this
    /// method does not hide the stage itself.
    /// </summary>
    public void BackHome()
    {
        _initPage = Page.Game;
        CoroutineEx.StartSerialRoutines(
            MainMenuController.ClearLastScene(),
            MainMenuController.Show()
            );
    }
    #endregion

    /// <summary>
    /// 向後端要求取得戰鬥資訊
    /// </summary>
    public static IEnumerator RequestBattleData(string gameId)
    {
        // Sends the request and waits for the reply. A null Result is logged and ends the
        // coroutine. Success opens BattleStage with the result, SeasonBattleCheckFail shows a
        // message, and any other status does nothing.
        var req = new RID73Request(gameId);

        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid73 is NULL");
            yield break;
        }

        switch (req.Status)
        {
            case (int)GameCloudAPI.Result.Success:
                BattleStage.Show(req.Result);
                break;
            case (int)GameCloudAPI.Result.SeasonBattleCheckFail:
                MessageManager.YesMessage("該場比賽不合法無法觀看");
                break;
        }
    }

    /// <summary>
    /// 向後端要求取得隊伍資訊
    /// </summary>
    public static IEnumerator RequestTeamInfo(string seasonId, string teamId)
    {
        // Team data is cached by season and team id. Only a cache miss goes to the server, and a
        // successful reply is added to the cache before the player info panel opens with it.
        var teamData = Common.Data.Datas.SeasonData.TeamCache.GetTeam(seasonId, teamId);

        if (teamData == null)
        {
            var req = new RID74Request(seasonId, teamId);

            yield return NetManager.Send(req);

            if (req.Result == null)
            {
                DebugEx.LogError("rid74 is NULL");
                yield break;
            }

            switch (req.Status)
            {
                case (int)GameCloudAPI.Result.Success:
                    teamData = req.Result;
                    Common.Data.Datas.SeasonData.TeamCache.AddTeam(seasonId, teamId, teamData);
                    break;
                case (int)GameCloudAPI.Result.SeasonBattleCheckFail:
                    MessageManager.YesMessage("隊伍資訊不合法無法查看");
                    yield break;
            }
        }

        // The panel opens on its own coroutine, so this routine ends without waiting for it.
        CoroutineEx.StartCoroutine(StageManager.AddStage(SID.PlayerInfoPanel, new object[] { teamData }));
    }

    public static IEnumerator Show()
    {
        return MainMenuController.ShowTheme(SID.SeasonController);
    }

    #region 遊戲推到背景處理

    private void WhenAppPasue()
    {
        DebugEx.Log("Season Game WhenAppPasue");
    }
    private void WhenAppRestore()
    {
        DebugEx.Log("Season Game WhenAppRestore Current Page: ", _initPage);
        // Only the game page is re-shown after a restore; a record page stays as it was.
        if (_initPage == Page.Game)
        {
            GoGamePage();
        }
    }

    #endregion
}
