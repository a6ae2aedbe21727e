/*
 * Drives the corps list screen. Show resets to page 1, then GetPageDetail fetches that page from
 * the server into the shared page data, creates the page selector on first use and redraws. The
 * right panel fills its rows from the stored page before the left panel shows the first row's
 * league. A page change from the selector reruns the same fetch-and-redraw path with the
 * selector's page.
 */
using System.Collections;
using Common.Data;
using Common.Settings;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Corps lists controller.
/// </summary>
public class CorpsListsController : MonoBehaviour 
{
    public const int MAX_PAGE_NUM = 6;

    [Comment("球團左方資訊",CommentType.Info)]
    public CorpsListsLeftPanel _leftPanel;
    [Comment("球團右方資訊頻道",CommentType.Info)]
    public CorpsListsRightPanel _rightPanel;
    [Comment("創建球團按鈕",CommentType.Info)]
    public Button _btnCreatCorp;
    [Comment("創建球團UI",CommentType.Info)]
    public CreateCorpsMsg _createCorpsMsg;
    public CommonPageSelector pageSelectorCommom;


    void InitionPageSelector()
    {
        var resource = Resources.Load<GameObject>(CommonPageSelector.ComonPrefabURL);
        pageSelectorCommom = _rightPanel.SelectPagePosition.ExAddChild(resource).GetComponent<CommonPageSelector>();
        // The selector starts on the page already stored, keeping the two in step.
        pageSelectorCommom.CurrentPage=Datas.CorpsData.PageListData.CurrentPage;

    }

	/// <summary>
	/// Show this instance.
	/// </summary>
	public IEnumerator Show()
	{
	    Datas.CorpsData.PageListData.CurrentPage = 1;
        yield return CoroutineEx.StartCoroutine(GetPageDetail());
    }

    //拿這頁資訊
    private IEnumerator GetPageDetail()
    {
        yield return CoroutineEx.StartCoroutine(GetLeaguePageFromServer(Datas.CorpsData.PageListData.CurrentPage));
        if (pageSelectorCommom == null)
        {
            InitionPageSelector();
        }
        UpdatePage();
    }

    void OnSendPageChangedMessage(object[] param)
    {
        // The selector's page is copied into the shared data first, since GetPageDetail fetches
        // whatever page that data holds.
        Datas.CorpsData.PageListData.CurrentPage = pageSelectorCommom.CurrentPage;
        CoroutineEx.StartCoroutine(GetPageDetail());
    }

    //刷新UI
    private void UpdatePage()
    {
        pageSelectorCommom.TotalPage =Datas.CorpsData.PageListData.TotalPage;
        pageSelectorCommom.CurrentPage = Datas.CorpsData.PageListData.CurrentPage;
        _rightPanel.Show();
        // Must follow _rightPanel.Show, which sets each row's LeagueStruct; an empty page leaves
        // row 0 null and the left panel clears itself.
        _leftPanel.Show(_rightPanel.listItem[0].LeagueStruct);
        gameObject.SetActive(true);
    }

    /// <summary>
	/// Update the left U.
	/// </summary>
    public void UpdateLeftUI(int Index)
    {
		_leftPanel.Show(_rightPanel.listItem[Index].LeagueStruct);
    }

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide()
	{
		_leftPanel.Hide();
		_rightPanel.Hide();
		gameObject.SetActive(false);
	}

    /// <summary>
    /// Creats the corps request.
    /// </summary>
    public void ApplyCreatCorpsRequest()
	{
       _createCorpsMsg.Show();
	}

    //從server拿球團列表
    public IEnumerator GetLeaguePageFromServer(int page)
    {
        RID402Request req = new RID402Request(page);
        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid402 is NULL");
            yield break;
        }

        DebugEx.Log("rid402:", req.Result);

        if (req.Status == 0)
        {
            // The page data is stored before the kick-out flag is read, so the list is updated
            // even when a notice follows.
            yield return CoroutineEx.StartCoroutine(Datas.CorpsData.PageListData.SetData(req.Result));

            if (req.Result["f"] == null)
            {
                yield break;
            }

            int nkictOut = req.Result["f"].IntValue;

            if (nkictOut != 0)
            {
                // A nonzero "f" value shows a notice: 1 picks message 70061, and any other nonzero
                // value picks 70060.
                int msgID = (nkictOut == 1) ? 70061 : 70060;
                CommonMessage.createOkUI(SBSettings.CorpsDefinition[msgID].StrName, null);
            }
        }
        else if (req.Status == 11)
        {
			DebugEx.LogError("rid 402 查無此資料");
        }
    }
}
