/*
 * Lists league journal entries in an InfiniteLayoutGroup, whose rows are filled through SetRowData
 * from JournalDatas.JournalList. Show and UpdateListClick fetch from the server only once their
 * cooldown has passed; otherwise they reuse the cached list. Both go through AskJournalFromServer,
 * which loads the data, sizes the list, shows the page and stamps the cooldown time.
 */
using Common;
using Common.Data;
using Cyrevio.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using Engine.Message;
using Engine.Utility;

public class CorpsJournalPage : MonoBehaviour, ICorpsPage
{
    public CorpsControl _corpsControler;
    //init
    public InfiniteLayoutGroup InfiniteGroup;
    
    public void SetRowData(int index, GameObject item)
    {
        var data = Common.Data.Datas.CorpsData.JournalDatas.JournalList[index];
        item.GetComponent<CorpsJournalRow>().SetRowData(data);
    }

    public void Show()
    {
        //一般
        if (CheckIsCD(CorpsControl.MENU_BTN_CD))
        {
            CoroutineEx.StartCoroutine(AskJournalFromServer(CorpsControl.MENU_BTN_CD));
        }
        else
        {
            InfiniteGroup.ChildCount = Common.Data.Datas.CorpsData.JournalDatas.JournalList.Count;
            this.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 手動更新
    /// </summary>
    public void UpdateListClick()
    {
        if (CheckIsCD(CorpsControl.UPDATE_CD))
        {
            CoroutineEx.StartCoroutine(AskJournalFromServer(CorpsControl.UPDATE_CD));
        }
        else
        {
            // While the cooldown is running, the controller shows a message built from the time of
            // the last manual update.
            CorpsControler._leagueController.ShowCDMSG(Common.Data.Datas.CorpsData.JournalDatas.BtnUpdateCDTime);
        }
    }
    public IEnumerator AskJournalFromServer(int CDType)
    {
        // The loading mask covers the whole fetch. The cooldown is stamped only after the data has
        // arrived.
        NetLoadMaskObj.Instance.ShowBallMask();
        yield return CoroutineEx.StartCoroutine(_corpsControler.GetJournalPageFromServers());
        InfiniteGroup.ChildCount = Common.Data.Datas.CorpsData.JournalDatas.JournalList.Count;
        this.gameObject.SetActive(true);
        Common.Data.Datas.CorpsData.JournalDatas.SetCDTime(CDType);
        NetLoadMaskObj.Instance.HideMask();
    }

    /// <summary>
    /// 檢查冷卻時間
    /// </summary>
    private bool CheckIsCD(int CDType)
    {
        //更新按鈕為合法後再往下執行伺服器要求
        //上次獲得資料的時間
        DateTime CDTime = CDType == CorpsControl.MENU_BTN_CD ? Common.Data.Datas.CorpsData.JournalDatas.MainMenuCDTime : Common.Data.Datas.CorpsData.JournalDatas.BtnUpdateCDTime;

        //現在時間
        DateTime NowTime = DateTime.Now;

        // Uses local time. A different calendar day always allows a refresh.
        if (CDTime.Date != NowTime.Date)
        {
            //隔日需要更新
            return true;
        }
        else
        {
            int totalMinutesNow = NowTime.Hour * 60 + NowTime.Minute;
            int totalMinutesLast = CDTime.Hour * 60 + CDTime.Minute;

            //達到冷卻時間
            if (totalMinutesNow - totalMinutesLast >= CDType)
            { return true; }
        }
        return false;
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public Corps_League_Page_Type PageType { get { return Corps_League_Page_Type.Type_Journal; } }

    public CorpsControl CorpsControler { get { return _corpsControler; } }

    public bool ShowTeachIcon { get { return false; } }
}
