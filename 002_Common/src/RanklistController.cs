/*
 * Drives a paged leaderboard screen that shows five rows per page for the current category,
 * nowType. Showing the stage runs two chains in parallel. RID321 fetches the player's ability
 * score for PlayerInfo. RID322 fetches the entry count for nowType, sets the page total, and then
 * chains RID323 to fetch one page of rows. Page clicks and tab switches rerun those fetches using
 * pageSelector.currectPage and nowType. Attacking a row sends RID325 and stores the page and type
 * in the battle data, so a later show with that data restores them.
 */
using Engine;
using Engine.Net;
using Engine.Utility;

/// <summary>
/// 排名控制器
/// </summary>
public partial class RanklistController : BaseStage
{
	#region 頁面相關宣告

	/// <summary>
	/// 頁面最大數
	/// </summary>
	public const int MAX_PAGE_NUM = 5;

	/// <summary>
	/// 排行榜Top
	/// </summary>
	[HeavyDutyInspector.Comment("排行榜Top", HeavyDutyInspector.CommentType.Info)]
	public BaseStage RanklistTop;

	#endregion

	/// <summary>
	/// 玩家資訊
	/// </summary>
	public RanklistPlayerInfo PlayerInfo;

	/// <summary>
	/// Rank list 物件
	/// </summary>
	public RanklistItem[] RankListItems;

	/// <summary>
	/// 個人榜單
	/// </summary>
	public RanklistItem UserRankList;

	/// <summary>
	/// 總實力
	/// </summary>
	private int totalAbility;

	/// <summary>
	/// 排行榜長度
	/// </summary>
	private int rankLength;

	/// <summary>
	/// 目前類別
	/// </summary>
	private int nowType;

	/// <summary>
	/// 頁數選擇器
	/// </summary>
	public PageSelector pageSelector;

	/// <summary>
	/// 切換Toggle
	/// </summary>
	public UnityEngine.UI.Toggle[] toggleGroup;

    #region 排行榜Datas
    /// <summary>
    /// 個人資料
    /// </summary>
    private Json _myRankData;
    /// <summary>
    /// 排行榜List
    /// </summary>
    private Json _rankDataList;

	#endregion

	/// <summary>
	/// Set in AwakeStage; until then TabSwitch ignores every call, so no toggle event fetches
	/// before the stage is set up.
	/// </summary>
	private bool startFlag;

	/// <summary>
	/// 展示排行榜首頁
	/// </summary>
	public static System.Collections.IEnumerator Show()
	{
		return MainMenuController.ShowTheme(SID.RanklistController);
	}

	/// <summary>
	/// Awake the stage.
	/// </summary>
	public override void AwakeStage()
	{
		Engine.Stage.StageManager.BindStage(SID.RanklistTop, RanklistTop);

        // Seal cost of one attack, read from the settings constant keyed 3200; BattleTeam checks
        // it before sending and GoBattle subtracts it after success.
        this.SEAL_PER_ATTACK = Common.Settings.SBSettings.Const[3200].Value.IntValue;

        // Categories are one-based: toggleGroup is indexed with nowType - 1, so category 1 is the
        // first toggle.
        nowType = 1;
        startFlag = true;
        // The page selector calls pageClick on a page press, which refetches rows for the
        // now-current page.
        pageSelector.btnClick = this.pageClick;

		PlayerInfo.SetUserData();
    }

    private int SEAL_PER_ATTACK;

	/// <summary>
	/// 頁面顯示
	/// </summary>
	public override System.Collections.IEnumerator ShowStage(SID fromSid, object[] param)
	{
        //最上層
        this.gameObject.transform.ExSetHighestOrder();
        // Opens the ranklist guide only while the player's data lacks that tutorial step.
        if (!Common.Data.Datas.UserData.hasTutorialStep(Guide.TutorialStep.RANKLIST_EXPLAIN))
        {
            GuideController.goTeachUI(Guide.TutorialStep.RANKLIST_EXPLAIN, SID.RanklistController);
        }

        // No param means a plain entry that keeps the current nowType and page.
        if (param == null)
        {
            yield return this.initRoutines();
        }
        else if (param != null)
		{
			// Expects the first element to carry nowPage and nowType, the keys GoBattle writes
			// into the battle data before starting a battle.
			Json data = (Json)param;
            data.IsArray = true;
			pageSelector.currectPage = (int)data[0]["nowPage"];
			nowType = (int)data[0]["nowType"];
			// nowType is already updated, so if this toggle's handler calls TabSwitch, the nowType
			// != type check stops a second fetch.
			toggleGroup[nowType - 1].isOn = true;
            yield return this.initRoutines();
		}

		MainControl.LogScreen("RanklistController");
	}

    /// <summary>
    /// 取得初始化的Coroutine相關 參數
    /// </summary>
    /// <returns></returns>
    private UnityEngine.Coroutine initRoutines()
    {
        // Runs the ability fetch and the count-then-page fetch side by side; ShowStage yields on
        // the returned Coroutine.
        return CoroutineEx.StartParallelRoutines(
            GoSetTotalAbilityAfterGetSectionData(),
            GoSetRanklistLengthAfterSetPageLength());
    }

	/// <summary>
	/// tag  隐藏Stage
	/// </summary>
	public override System.Collections.IEnumerator HideStage()
	{
        // Removes the top bar bound in AwakeStage together with this stage.
        Engine.Stage.StageManager.DestoryStage(SID.RanklistTop);
        Engine.Stage.StageManager.DestoryStage(SID.RanklistController);
		yield break;
	}

	/// <summary>
	/// 設定玩家排名資訊
	/// </summary>
	private System.Collections.IEnumerator GoGetRanklistInfo()
	{
		yield return CoroutineEx.StartCoroutine(GoToGetRanklistData());
	}

	/// <summary>
	/// 到伺服器取得排行榜資訊
	/// </summary>
	private System.Collections.IEnumerator GoToGetRanklistData()
	{
		// currectPage is zero-based and ranks are one-based; for example, page 2 gives base 10 and
		// start 11, asking for ranks 11 to 15.
		int baseNum = pageSelector.currectPage * MAX_PAGE_NUM;
		int start = baseNum + 1;

        RID323Request req = new RID323Request(
            nowType,
			start,
            MAX_PAGE_NUM
        );

        yield return NetManager.Send(req);

        // A null result only logs and leaves the old rows showing; a non-zero status shows message
        // 16190 and blanks every row.
        if (req.Result == null)
        {
            DebugEx.LogError("rid323 is NULL");
            yield break;
        }

        switch (req.Status)
		{
		case 0:
			// Own row and page rows are kept for SetRankListInfo and for the watch and battle
			// actions, which index into them later.
			this._myRankData = req.Result["mydata"];
			this._rankDataList = req.Result["list"];
			SetRankListInfo();
			break;
		default:
			CommonMessage.createOkUI(
				Common.Settings.SBSettings.String[16190].Msg,
				null);
			resetAllRowInfo();
			break;
		}
	}

	/// <summary>
	/// 重置所有排行榜資訊
	/// </summary>
	private void resetAllRowInfo()
	{
		UserRankList.Initial();
		pageSelector.ResetUI();

		// Requires RankListItems to hold at least MAX_PAGE_NUM items.
		for (int i = 0; i < MAX_PAGE_NUM; i++)
		{
			RanklistItem newRankItem = RankListItems[i];
			newRankItem.Initial();
		}
	}

	/// <summary>
	/// 取得Debug用的資料
	/// </summary>
	private Json getDebugDatasList
	{
		get
		{
			Json rankDataList = new Json();

			// Builds test rows with the same paging math; page 0 gives keys "1" to "5", each
			// holding the key, a zero-padded id, a test name and a number.
			for (int i = 0; i < MAX_PAGE_NUM; i++)
			{
				int baseNum = (pageSelector.currectPage) * MAX_PAGE_NUM;
				int start = baseNum + 1;
				string key = ((start) + i).ToString();

				rankDataList[key] = (Json)new object[]
				{ key , "000000000000" + key, "測試機器人" + key, "100000" + key};
			}

			return rankDataList;
		}
	}

	/// <summary>
	/// 檢查是否為階段
	/// </summary>
	private string checkStr(int num)
	{
		// Category 4 holds season experience, shown as the matching season level name; other
		// categories show the raw number.
		if (nowType == 4)
		{
			return Common.Settings.SBSettings.SeasonLevel.ExpToName(num);
		}
		else
		{
			return num.ToString();
		}
	}

	/// <summary>
	/// Sets the length of the ranklist after set page length.
	/// </summary>
	private System.Collections.IEnumerator GoSetRanklistLengthAfterSetPageLength()
	{
		// Clears the page buttons before the count request so the old category's page total is not
		// left on screen while waiting.
		pageSelector.ResetUI();
		yield return CoroutineEx.StartCoroutine(GoToPageLengthData(nowType));
	}

	/// <summary>
	/// 設定總頁面數
	/// </summary>
	private void SetPagNumDisplay()
	{
		pageSelector.SetTotalPage(getMaxPage);
	}

	/// <summary>
	/// 取得總頁面數
	/// </summary>
	private int getMaxPage
	{
        get
        {
            bool isOk = rankLength > 0;
            // Ceiling division: 12 entries give 11 / 5 + 1 = 3 pages, 5 give 1, and 0 or fewer
            // give 0.
            return isOk ? (this.rankLength - 1) / MAX_PAGE_NUM + 1 : 0;
        }
	}

	/// <summary>
	/// 透過type去取得目前伺服器的排行榜資料量
	/// </summary>
	private System.Collections.IEnumerator GoToPageLengthData(int type)
	{
        RID322Request req = new RID322Request(type);

        // Uses mask TYPE_1 with a fully transparent colour, while the ability request uses NONE.
        yield return NetManager.Send(req, new NetMaskData(Engine.Net.NetMaskType.TYPE_1, ColorEx.GetColorFromRGB(0, 0, 0, 0)));

        if (req.Result == null)
        {
            DebugEx.LogError("rid322 is NULL");
            yield break;
        }

        switch (req.Status)
		{
		case 0:
			this.rankLength = (int)req.Result["num"];
			SetPagNumDisplay();
			// Not yielded, so the coroutine returned by initRoutines can finish before the page
			// rows arrive.
			CoroutineEx.StartCoroutine(GoGetRanklistInfo());		//---->(設定玩家排名資訊)
			break;
		default:
			string error = string.Empty;
			switch (req.Status)
			{
			// Status 11 only changes the logged text; every failing status blanks the rows the
			// same way.
			case 11:			//Data In格式有誤
				error = "排行榜Data In格式有誤";
				break;
			default:
				break;
			}

			resetAllRowInfo();
			DebugEx.Log("Error = " + error);
			break;
		}
	}

	/// <summary>
	/// 設定區段實力與取得實力
	/// </summary>
	private System.Collections.IEnumerator GoSetTotalAbilityAfterGetSectionData()
	{
		// SetPlayerTotalAbilbty runs even after a null or failed request, showing whatever
		// totalAbility held before, which is 0 if nothing was ever stored.
		yield return CoroutineEx.StartCoroutine(GetTotalAbilityData()); 	//GetTotalAbilityData
		SetPlayerTotalAbilbty();
	}

	/// <summary>
	/// 設定玩家區段實力
	/// </summary>
	private void SetPlayerTotalAbilbty()
	{
		PlayerInfo.SetTotal(totalAbility);
	}

	/// <summary>
	/// 取得玩家區段實力
	/// </summary>
	private System.Collections.IEnumerator GetTotalAbilityData()
	{
        RID321Request req = new RID321Request();

        yield return NetManager.Send(req, new NetMaskData(Engine.Net.NetMaskType.NONE, ColorEx.GetColorFromRGB(0, 0, 0, 0)));

        if (req.Result == null)
        {
            DebugEx.LogError("rid321 is NULL");
            yield break;
        }

        switch (req.Status)
		{
		case 0:
			totalAbility = (int)req.Result["ability"];
			break;
		default:
			string error = string.Empty;
			switch (req.Status)
			{
			case 11:
				error = "排行榜玩家資料有誤";
				break;
			default:
				break;
			}

			DebugEx.Log("RID321Request ERROR:", error);
            CommonMessage.createOkUI(
				Common.Settings.SBSettings.String[16190].Msg,
				null);
			break;
		}
	}

	/// <summary>
	/// 頁碼點擊
	/// </summary>
	private void pageClick()
	{
		CoroutineEx.StartCoroutine(GoGetRanklistInfo());
	}

	/// <summary>
	/// 切換選單
	/// </summary>
	public void TabSwitch(int type)
	{
		if (startFlag)
		{
			// type is one-based. The click sound plays on every call, even when nothing changes.
			var toggle = toggleGroup[type - 1];
			AudioManagerEx.Play(AudioID.Click1);

			// Only the toggle turning on for a different category refetches; the previous toggle's
			// off event and reselecting the same tab fall through. The page returns to the first
			// one.
			if (toggle.isOn && nowType != type)
			{
				nowType = type;
				pageSelector.currectPage = 0;		//初始化頁碼數
				CoroutineEx.StartCoroutine(GoSetRanklistLengthAfterSetPageLength()); 	//Set Page Num
			}
		}
	}

	/// <summary>
	/// 查看自己
	/// </summary>
	public void WatchTeamSelf()
	{
		DebugEx.Log("Look own team");
		// Element 1 of the player's own row is passed as the id, the same position nowAid reads
		// from a list entry; _myRankData stays unset until a RID323 request succeeds.
		CoroutineEx.StartCoroutine(MainControl.Instance.GetPlayerInfo((string)_myRankData[1]));
	}

	/// <summary>
	/// 查看隊伍
	/// </summary>
	public void WatchTeam(int team)
	{
		CoroutineEx.StartCoroutine(MainControl.Instance.GetPlayerInfo(nowAid(team)));
	}

	/// <summary>
	/// 戰鬥
	/// </summary>
	public void BattleTeam(int team)
	{
        // Local pre-check only; the server can still reject with status 12.
        if (Common.Data.Datas.UserData.Seal - SEAL_PER_ATTACK < 0)
        {
            CommonMessage.NotEnoughSeal();
            return;
        }
        CoroutineEx.StartCoroutine(GoBattle(nowAid(team)));
	}

	/// <summary>
	/// 到遊戲伺服器戰鬥
	/// </summary>
	public System.Collections.IEnumerator GoBattle(string aid)
	{

        RID325Request req = new RID325Request(aid);

        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid325 is NULL");
            yield break;
        }

        switch (req.Status)
		{
		case 0:
            // Seal is deducted locally only after the server accepts the battle.
            Common.Data.Datas.UserData.Seal -= SEAL_PER_ATTACK;

			Json battleData = req.Result;
			// Lets ShowStage reselect this tab and page when the stage is shown again with this
			// data.
			battleData["nowPage"] = pageSelector.currectPage;		//頁碼數
			battleData["nowType"] = nowType;						//切換類型
			BattleStage.ShowSimple(battleData);
			break;
		default:
			switch (req.Status)
			{
			case 12:	//行动值不足
                CommonMessage.NotEnoughSeal();
				break;
			case 13:	//该玩家行动值低于你，请攻击行动值更低的玩家。
				CommonMessage.createOkUI(
					Common.Settings.SBSettings.String[16128].Msg,
					null);
				break;
			default:
				CommonMessage.createOkUI(
					Common.Settings.SBSettings.String[16190].Msg,
					null);
				break;
			}
			break;
		}
	}

	/// <summary>
	/// 取得目前使用的Data
	/// </summary>
	private string nowAid(int id)
	{
		int baseNum = pageSelector.currectPage * MAX_PAGE_NUM;
		int start = baseNum + 1;
		// team is the one-based row on the page; on page 1, row 2 gives index 6 + 2 - 1 = 7.
		Json nowList = _rankDataList[start + id - 1];
		string Aid = (string)nowList[1];
		return Aid;
	}
}
