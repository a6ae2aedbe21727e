/*
 * Stage that opens the station. It creates the broadcast panel once, then loads station state from
 * the server while adding the StationTop bar, and then shows the StationAdventureBoard. Its button
 * handlers start a round or end and restart one, both through request 481, and each reply is
 * written into Datas.StationData before the board is refreshed. Back and BackHome return to the
 * main menu and destroy the panel and both station stages.
 */
using Common;
using Common.Data;
using Common.Settings;
using UnityEngine;
using System.Collections;
using HeavyDutyInspector;
using Engine.Stage;
using Engine.Utility;
using Engine.Net;

public class StationController : BaseStage
{
	[Comment("Top Bar 和廣播物件位置", CommentType.Info)]
	public GameObject MenuPoint;
    [Comment("驛站 - 翻卡桌布", CommentType.Info)]
    public StationAdventureBoard _stationAdventureBoard;
 
    private GameObject _broadcastController;
    private System.Action _backTo;

    #region overwrite
    public override void AwakeStage()
	{
		base.AwakeStage();
	}

    public static IEnumerator Show()
    {
        yield return CoroutineEx.StartCoroutine(MainMenuController.ShowTheme(SID.StationController));
    }

    /// <summary>
    /// 進入 驛站
    /// </summary>
    /// <param name="fromSid"></param>
    /// <param name="param"></param>
    /// <returns></returns>
    public override IEnumerator ShowStage(SID fromSid, params object[] param)
    {
        // Every entry goes through IntoStation, whatever fromSid and param are.
        yield return CoroutineEx.StartCoroutine( IntoStation() );
    }

    #endregion
    
    /// <summary>
	/// 顯示 驛站
	/// </summary>
	public IEnumerator IntoStation()
	{
        // The panel is created once and kept across re-entries until GoBackHome destroys it;
        // SetParent with false keeps its local layout under MenuPoint.
        if (_broadcastController == null)
        {
            _broadcastController = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefab/Stage/BroadCastPanel"));
            _broadcastController.transform.SetParent( MenuPoint.transform, false );
        }
        // The data load and the top bar run side by side, but the board waits for both, since Show
        // reads CurrentStep and DoneCardsList from StationData.
        yield return CoroutineEx.StartParallelRoutines(
            GetExploreInfo(),
            StageManager.AddStage( MenuPoint, SID.StationTop ));
        
        yield return CoroutineEx.StartCoroutine( _stationAdventureBoard.Show() );
       
        gameObject.SetActive( true );
        MainControl.LogScreen(SID.StationController.ToString());
    }

    /// <summary>
    /// 進入驛站 - 取得 驛站 資料
    /// </summary>
    /// <returns></returns>
    IEnumerator GetExploreInfo()
    {
        RID481Request req = new RID481Request();
        yield return NetManager.Send( req );

        if(req.Result == null) {
            DebugEx.LogError("rid481 is NULL");
            yield break;
        }

        DebugEx.Log("rid481:", req.Result);
        if (req.Status == 0)
        {
            // SetDatas
            int nStep = req.Result["step"].IntValue;
            // Steps below 3 load the plain state; step 3 and above load with card data through
            // SetDataWithCards.
            if( nStep < 3)
            {
                yield return CoroutineEx.StartCoroutine( Datas.StationData.SetData( req.Result ));
            }
            else
            {
                yield return CoroutineEx.StartCoroutine( Datas.StationData.SetDataWithCards( req.Result));
            }
        }
    }
    /// <summary>
    /// 點擊 開始探索按鈕
    /// </summary>
    public void OnClick()
    {
        // 如果沒有體力 商城購買
        if(Datas.UserData.Explore == 0)
        {
            CoroutineEx.StartCoroutine(SimpleMarket.ShowByStoreType(StoreType.ADD_EXPLORE));
        }
        else
        {
            // With explore count above zero the start request is sent, and StartParallelRoutines
            // runs it without this handler waiting.
            CoroutineEx.StartParallelRoutines(AskStarting());            
        }
    }

    #region Net request events
    /// <summary>
    /// 請求開始探索
    /// </summary>
    /// <returns></returns>
    public IEnumerator AskStarting()
    {
        RID481Request req = new RID481Request( RID481Request._nAskingStart );
        yield return NetManager.Send(req);

        if(req.Result == null) {
            DebugEx.LogError("rid481 is NULL");
            yield break;
        }
        DebugEx.Log("rid481:", req.Result);

        if (req.Status == 0)
        {
            // start
            yield return CoroutineEx.StartCoroutine(Datas.StationData.SetData(req.Result));
            // On success the prompt is hidden and the pair label refreshed from the new data;
            // statuses 11 and 12 show their configured messages and any other status is ignored.
            _stationAdventureBoard.StationExploringMsg.gameObject.SetActive( false );
            _stationAdventureBoard.UpdatePair();
        }
        else if(req.Status == 11)
        {
            CommonMessage.createOkUI(SBSettings.String[54003].Msg);
        }
        else if(req.Status == 12)
        {
            CommonMessage.createOkUI(SBSettings.String[54004].Msg);
        }
    }

    /// <summary>
    /// Test Posting end and Reset the whole game
    /// </summary>
    public void ClickFinalFinish()
    {
        CoroutineEx.StartCoroutine( EndGameShowAnswer());
    }

    /// <summary>
    /// 請求結束探索
    /// </summary>
    /// <returns></returns>
    IEnumerator EndGameShowAnswer()
    {
        RID481Request req = new RID481Request( RID481Request._nEndGameAndReStart );
        yield return NetManager.Send(req);

        if(req.Result == null) {
            DebugEx.LogError("rid481 is NULL");
            yield break;
        }

        DebugEx.Log("rid481:", req.Result);
        if (req.Status == 0)
        {
            // Data is cleared before reloading so nothing from the ended round remains, and then
            // the board runs its close-and-reshow reset.
            Datas.StationData.Clear();
            yield return CoroutineEx.StartCoroutine(Datas.StationData.SetData(req.Result));
            CoroutineEx.StartCoroutine( _stationAdventureBoard.CloseAndReShow());
        }
    }
    #endregion Net request events

    public override IEnumerator HideStage()
    {
        gameObject.SetActive( false );
        yield break;
    }

    #region Back
    public void Back()
    {
        // Uses the stored return action when one is set, otherwise goes home.
        if (_backTo != null)
        {
            _backTo();
        }
        else
        {
            BackHome();
        }
    }

    public void BackHome()
    {
        CoroutineEx.StartCoroutine(GoBackHome());
    }

    IEnumerator GoBackHome()
    {
        // The main menu is shown first, then the panel and both station stages are destroyed.
        _backTo = null;
        yield return CoroutineEx.StartCoroutine(MainMenuController.Show());
        Object.Destroy(_broadcastController);
        StageManager.DestoryStage(SID.StationController);
        StageManager.DestoryStage(SID.StationTop);
    }
    #endregion
}
