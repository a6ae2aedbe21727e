/*
 * Scene controller for the elite cup. The live instance is kept in a static field so other screens
 * can call the static Open, Back and BackHome methods, which do nothing when no instance exists.
 * ShowStage loads the top bar and broadcast prefabs, binds the top bar as SID.EliteTopBar, then
 * opens the page remembered in the static _currentPage. ChangePage records the current page and
 * the previous one (Entry after Back, Game after Entry, Record after Game), so Back walks Record,
 * Game, Entry, then leaves the scene. Leaving resets both fields to Entry and runs the main-menu
 * and stage-removal coroutines through CoroutineEx.StartSerialRoutines.
 */
using System.Collections;
using Common.Data;
using Engine.Message;
using Engine.Net;
using Engine.Stage;
using UnityEngine;

/// <summary>
/// 菁英盃場景控制
/// </summary>
public class EliteController : BaseStage
{
    [HeavyDutyInspector.Comment("TopBar", HeavyDutyInspector.CommentType.Info)]
    public PrefabAndContainer TopBar;
    [HeavyDutyInspector.Comment("入口", HeavyDutyInspector.CommentType.Info)]
    public PrefabAndContainer EntrySource;
    [HeavyDutyInspector.Comment("比賽頁", HeavyDutyInspector.CommentType.Info)]
    public PrefabAndContainer GameSource;
    [HeavyDutyInspector.Comment("比賽頁獎勵列表", HeavyDutyInspector.CommentType.Info)]
    public PrefabAndContainer AwardSource;
    [HeavyDutyInspector.Comment("記錄頁", HeavyDutyInspector.CommentType.Info)]
    public PrefabAndContainer RecordSource;
    [HeavyDutyInspector.Comment("上週季賽積分排行", HeavyDutyInspector.CommentType.Info)]
    public PrefabAndContainer LastSeasonRankSource;
    [HeavyDutyInspector.Comment("廣播", HeavyDutyInspector.CommentType.Info)]
    public PrefabAndContainer BroadCastBar;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the static methods use it to reach the scene.
    /// </summary>
    static EliteController _instance;

    /// <summary>
    /// Rich-text format strings that give {0} and {1} different colour tags, so the winning side's
    /// score stands out.
    /// </summary>
    public static readonly string LEFT_WIN_COLOR = "<color=#FFA400>{0}</color><color=#ffffff>:{1}</color>";
    public static readonly string RIGHT_WIN_COLOR = "<color=#ffffff>{0}:</color><color=#FFA400>{1}</color>";

    /// <summary>
    /// Static, so the page survives the controller being destroyed and a later visit reopens it;
    /// the first visit starts at Entry.
    /// </summary>
    static PageType _currentPage = PageType.Entry;
    static PageType _prevPage = PageType.Entry;

    enum PageType
    {
        Back,
        Home,
        Entry,
        Game,
        Record,
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // The prefabs are assigned here from fixed Resources paths, before Open uses them.
        TopBar.Prefab = Resources.Load<GameObject>("prefabs/Elite/EliteTopBar");
        BroadCastBar.Prefab = Resources.Load<GameObject>("Prefab/UI/CommonBroadCastPanel");
        var top = TopBar.Open();
        // Binding the top bar under its own SID lets HideStage destroy it by that SID.
        StageManager.BindStage(SID.EliteTopBar, top.GetComponent<BaseStage>());
        BroadCastBar.Open();
        ChangePage(_currentPage);
        MainControl.LogScreen(SID.EliteController.ToString());
        yield break;
    }

    /// <summary>
    /// 切換頁面
    /// </summary>
    void ChangePage(PageType pageType)
    {
        switch (pageType)
        {
            case PageType.Entry:
                _currentPage = PageType.Entry;
                // Back is recorded as the previous page, so pressing back on the entry page leaves
                // the scene.
                _prevPage = PageType.Back;
                EntrySource.Open();
                break;
            case PageType.Game:
                _currentPage = PageType.Game;
                _prevPage = PageType.Entry;
                GameSource.Open();
                break;
            case PageType.Record:
                _currentPage = PageType.Record;
                _prevPage = PageType.Game;
                RecordSource.Open();
                break;
            case PageType.Back:
                _currentPage = PageType.Entry;
                _prevPage = PageType.Entry;
                // Both statics go back to Entry first, so the next visit opens the entry page; the
                // main menu comes before this stage's removal in the routine array.
                CoroutineEx.StartSerialRoutines(new IEnumerator[] { MainMenuController.Show(), StageManager.RemoveStage(SID.EliteController) });
                break;
            case PageType.Home:
                _currentPage = PageType.Entry;
                _prevPage = PageType.Entry;
                // Same as Back, with ClearLastScene added at the front of the routine array.
                CoroutineEx.StartSerialRoutines(new IEnumerator[] { MainMenuController.ClearLastScene(), MainMenuController.Show(), StageManager.RemoveStage(SID.EliteController) });
                break;
        }
    }

    public static IEnumerator Show()
    {
        // Goes through MainMenuController.ShowTheme with no parameters, so ShowStage receives null
        // as param.
        return MainMenuController.ShowTheme(SID.EliteController, null);
    }

    public static void OpenEntryPage()
    {
        if (_instance == null)
        {
            return;
        }

        _instance.ChangePage(PageType.Entry);
    }

    public static void OpenGamePage()
    {
        if (_instance == null)
        {
            return;
        }

        _instance.ChangePage(PageType.Game);
    }

    public static void OpenRecordPage()
    {
        if (_instance == null)
        {
            return;
        }

        _instance.ChangePage(PageType.Record);
    }

    public static void OpenLastSeasonRankPage()
    {
        if (_instance == null)
        {
            return;
        }

        // The rank and award pages open without ChangePage, so _currentPage and _prevPage stay as
        // they were and Back does not return through them.
        _instance.LastSeasonRankSource.Open();
    }

    public static void OpenAwardPage()
    {
        if (_instance == null)
        {
            return;
        }

        _instance.AwardSource.Open();
    }

    public static void Back()
    {
        if (_instance == null)
        {
            return;
        }

        // For example, on the Record page _prevPage is Game, so Back opens Game, and Game in turn
        // records Entry as its previous page.
        _instance.ChangePage(_prevPage);
    }

    public static void BackHome()
    {
        if (_instance == null)
        {
            return;
        }

        _instance.ChangePage(PageType.Home);
    }

    /// <summary>
    /// 向 server 要求隊伍資訊
    /// </summary>
    public static IEnumerator RequestTeamInfo(string teamId)
    {
        var cache = Datas.EliteData.TeamDataCache;
        // No request is sent while the cached team data is still fresh. On success the result is
        // cached; NOT_FIND_EXIST_ELITE shows a message; any other status does nothing.
        if (cache.IsExpire(teamId))
        {
            var req = new RID449Request(teamId);
            yield return NetManager.Send(req);
            switch (req.Status)
            {
                case StatusCode.SUCCESS:
                    cache.SetTeamData(teamId, req.Result);
                    break;
                case StatusCode.NOT_FIND_EXIST_ELITE:
                    MessageManager.YesMessage("隊伍資訊不合法");
                    break;
            }
        }
    }

    /// <summary>
    /// 顯示隊伍資訊
    /// </summary>
    public static IEnumerator ShowTeamInfo(string teamId)
    {
        var cache = Datas.EliteData.TeamDataCache;
        if (cache.IsExpire(teamId))
        {
            // Runs RequestTeamInfo through CoroutineEx and waits for it to finish.
            yield return CoroutineEx.StartCoroutine(RequestTeamInfo(teamId));
        }

        // Checked again: the info panel opens only if the request refreshed the cache; after a
        // failure nothing further happens.
        if (!cache.IsExpire(teamId))
        {
            CoroutineEx.StartCoroutine(StageManager.AddStage(SID.PlayerInfoPanel, new object[] { cache.GetTeamData(teamId) }));
        }
    }

    /// <summary>
    /// 觀看菁英盃比賽
    /// </summary>
    public static IEnumerator WatchEliteGame(string gameId)
    {
        var req = new RID450Request(gameId);
        yield return NetManager.Send(req);
        switch (req.Status)
        {
            case StatusCode.SUCCESS:
                // On success the replay starts from the server result; statuses other than the two
                // handled here are ignored.
                BattleStage.Show(req.Result, null);
                break;
            case StatusCode.NOT_FIND_EXIST_ELITE:
                MessageManager.YesMessage("該場比賽不合法無法觀看");
                break;
        }
    }

    public override IEnumerator HideStage()
    {
        // Destroys the bound top bar but only deactivates this object, so OnDestroy does not run
        // here and _instance stays set.
        StageManager.DestoryStage(SID.EliteTopBar);
        gameObject.SetActive(false);
        yield break;
    }
}
