/*
 * Shows the league contribution page for today or yesterday. Show runs Initialize, which fetches
 * data with RID415 requests, stores it in the shared CorpsData.OwnDatas and only then turns the
 * page on. The chosen day is kept in _donatePage, which tab clicks set through OnChangePage.
 * GetListFromType maps that day to the DonateToday or DonateYesterday struct. Listeners on that
 * struct's RewardStatus keep the claim button and the notice icon current, and GetReward sets the
 * status to GOT_ALREDY to trigger them. Hide removes those listeners, so Show and Hide are meant
 * to be called in pairs.
 */
using Common;
using Common.Data;
using Cyrevio.UI;
using Engine.Message;
using Engine.Net;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CorpsDonatePage : MonoBehaviour, ICorpsPage
{
    /// <summary>
    /// The value is cast to int and sent as the request type for RID415 and RID416: TODAY is 0 and
    /// YESTERDAY is 1. RequestData separately sends 2 to get today's reward detail.
    /// </summary>
    public enum DonateDay { TODAY, YESTERDAY };

    public CorpsControl _corpsControler;
    
    [HeavyDutyInspector.Comment("文字-今日球團營收", CommentType.Info)]
    public Text UI_CorpsRevenue;
    [HeavyDutyInspector.Comment("文字-今日個人貢獻", CommentType.Info)]
    public Text UI_SelfDonate;
    [HeavyDutyInspector.Comment("文字-排名說明", CommentType.Info)]
    public Text UI_RankTip;
    [HeavyDutyInspector.Comment("文字-個人貢獻說明", CommentType.Info)]
    public Text UI_SelfTip;
    [HeavyDutyInspector.Comment("文字-球團獎勵", CommentType.Info)]
    public Text UI_Reward;
    [HeavyDutyInspector.Comment("Icon-領取提示", CommentType.Info)]
    public GameObject UI_RewardNotice;

    [HeavyDutyInspector.Comment("按鈕-領取", CommentType.Info)]
    public Button UI_GetReward;
    [HeavyDutyInspector.Comment("分頁按鈕群組", CommentType.Info)]
    public TabButtonGroup UI_TabGroup;
    [HeavyDutyInspector.Comment("介面-個人貢獻", CommentType.Info)]
    public SelfDonateMsg UI_SelfDonateMsg;
    [HeavyDutyInspector.Comment("貢獻排名物件", CommentType.Info)]
    public CorpsDonateRankRow[] UI_DonateRankItem;

    /// <summary>
    /// Holds the number of rank rows assigned in the inspector. It is passed to SetDonateRank along
    /// with the day and the server result.
    /// </summary>
    private int _nShowRankAmount;
    /// <summary>
    /// Defaults to TODAY, the first enum value, until a tab is clicked. It keeps its value across
    /// Hide and Show.
    /// </summary>
    private DonateDay _donatePage;

    public bool ShowTeachIcon { get { return true; } }

    public void Show()
    {
        // Returns at once. The page becomes active only after Initialize's network request has
        // finished.
        CoroutineEx.StartCoroutine(Initialize());
    }

    public void Hide()
    {
        // Removes the listeners keyed by this page, which RequestData and UpdateUI added, and the
        // one keyed by the notice icon, which Initialize added.
        GetListFromType(_donatePage).RewardStatus.RemoveAllListeners(this);
        Common.Data.Datas.CorpsData.OwnDatas.DonateYesterday.RewardStatus.RemoveAllListeners(UI_RewardNotice);
        this.gameObject.SetActive(false);
    }

    public Corps_League_Page_Type PageType { get { return Corps_League_Page_Type.Type_Donate; } }

    public CorpsControl CorpsControler { get { return _corpsControler; } }

    private IEnumerator Initialize()
    {
        // Read before RequestData, because RequestData passes it on to SetDonateRank.
        _nShowRankAmount = UI_DonateRankItem.Length;
        
        yield return CoroutineEx.StartCoroutine(RequestData(_donatePage));

        // The notice icon always follows yesterday's reward status, whichever tab is showing.
        Common.Data.Datas.CorpsData.OwnDatas.DonateYesterday.RewardStatus.AddListener(UI_RewardNotice, (x) =>
        {
            UI_RewardNotice.SetActive(x == CorpsDonateStruct.EnumRewardStatus.CAN_GET);
        });

        this.gameObject.SetActive(true);
    }

    private void UpdateRewardButton(CorpsDonateStruct.EnumRewardStatus status)
    {
        // Only CAN_GET enables the button. NOT_ACHIEVE and CAN_GET share one label and GOT_ALREDY
        // uses another. Any other status leaves the label as it is.
        this.UI_GetReward.interactable = status== CorpsDonateStruct.EnumRewardStatus.CAN_GET ? true: false;
        switch (status)
        {
            case CorpsDonateStruct.EnumRewardStatus.NOT_ACHIEVE:                
            case CorpsDonateStruct.EnumRewardStatus.CAN_GET:
                this.UI_GetReward.transform.Find("Groups/Text").GetComponent<Text>().text = Common.Settings.SBSettings.CorpsDefinition[422].StrName;
                break;
            case CorpsDonateStruct.EnumRewardStatus.GOT_ALREDY:
                this.UI_GetReward.transform.Find("Groups/Text").GetComponent<Text>().text = Common.Settings.SBSettings.CorpsDefinition[423].StrName;
                break;
        }
        
    }

    private IEnumerator RequestData(DonateDay type)
    {
        var donateStruct = GetListFromType(_donatePage);        
        // The day's data is fetched again only once UTC now has reached the cached UpdateTime;
        // before that the stored data is reused. The today-detail request below still runs on
        // every call.
        if (DateTime.UtcNow.CompareTo(donateStruct.UpdateTime) >= 0)
        {
            var req = new RID415Request((int)type);
            yield return NetManager.Send(req);

            // A null result or a status of 100 ends the coroutine before the UI is updated, so the
            // page keeps its earlier contents.
            if (req.Result == null)
            {
                DebugEx.LogError("rid415 is NULL");
                yield break;
            }
            if(req.Status == 100)
            {
                CoroutineEx.StartCoroutine(_corpsControler.OutOfLeague());
                yield break;
            }
            Common.Data.Datas.CorpsData.OwnDatas.SetDonateRank(type, _nShowRankAmount, req.Result);
            
        }

        //當日貢獻獎勵資訊
        if (type == DonateDay.TODAY)
        {
            // Request type 2 fetches today's reward detail, which SetTodayDonateDetail stores.
            var reqDetail = new RID415Request(2);
            yield return NetManager.Send(reqDetail);

            if (reqDetail.Result == null)
            {
                DebugEx.LogError("rid415 is NULL");
                yield break;
            }
            if (reqDetail.Status == 100)
            {
                CoroutineEx.StartCoroutine(_corpsControler.OutOfLeague());
                yield break;
            }
            Common.Data.Datas.CorpsData.OwnDatas.SetTodayDonateDetail(reqDetail.Result);
        }        
               

        // The UI is filled only after the data is stored. The rank rows then read RankList from
        // the same struct.
        UpdateUI(type);
        UpdateRankList(_donatePage);
        GetListFromType(_donatePage).RewardStatus.AddListener(this, UpdateRewardButton);
        
    }

    private void UpdateUI(DonateDay type)
    {
        UI_RankTip.text = Common.Settings.SBSettings.CorpsDefinition[417].StrName;
        // The tip is filled with three values: the threshold from definition 35, the amount from
        // definition 36, and the name of the resource whose Basic id is in definition 37. These
        // are the same values the bonus check below uses.
        UI_SelfTip.text = Common.Settings.SBSettings.CorpsDefinition[418].StrName.ExCombineString
            (Common.Settings.SBSettings.CorpsDefinition[35].Value,                
                Common.Settings.SBSettings.CorpsDefinition[36].Value,
                Common.Settings.SBSettings.Basic[Common.Settings.SBSettings.CorpsDefinition[37].Value].Name);
        UI_CorpsRevenue.text = Common.Data.Datas.CorpsData.OwnDatas.CorpsTodayIncome.ToString();
               
        //個人貢獻
        var dataStruct = this.GetListFromType(type);
        UI_SelfDonate.text = dataStruct.SelfDonate.ToString();
        UI_GetReward.interactable = dataStruct.RewardStatus.Value == CorpsDonateStruct.EnumRewardStatus.CAN_GET;
        //個人獎勵        
        var strResource = "<size=28><color=#ffffff>";
              
        //貢獻銀幣
        double nGetCoin = Math.Round(dataStruct.SelfDonate * Common.Settings.SBSettings.CorpsDefinition[38].FloatValue, MidpointRounding.AwayFromZero);
        strResource += nGetCoin + Common.Settings.SBSettings.Basic[2].Name;
        strResource += "  </color></size>";

        //條件達成資源
        bool bUnAchieve = false;
        strResource += "<size=24><color=#c69cff>";
        // The extra resource line is added once SelfDonate reaches the definition 35 threshold.
        // The flag then puts a separator before the rank bonus.
        if (dataStruct.SelfDonate >= Common.Settings.SBSettings.CorpsDefinition[35].Value)
        {
            strResource += "+" + Common.Settings.SBSettings.CorpsDefinition[36].Value + Common.Settings.SBSettings.Basic[Common.Settings.SBSettings.CorpsDefinition[37].Value].Name;
            bUnAchieve = true;
        }

        //貢獻名次資源
        if (dataStruct.SelfRank > 0 && dataStruct.SelfRank <= 5)
        {
            double nGetCoin2 = Math.Round(nGetCoin * Common.Settings.SBSettings.CorpsDefinition[28 + dataStruct.SelfRank].FloatValue, MidpointRounding.AwayFromZero);
            if (nGetCoin2 != 0)
            {
                if (bUnAchieve)
                {
                    strResource += "  ";
                }
                strResource += "+" + nGetCoin2 + Common.Settings.SBSettings.Basic[2].Name;
            }
        }

        strResource += "</color></size>";

        UI_Reward.text = strResource;
                
        // Listeners are removed before being added so that repeated refreshes do not stack
        // callbacks under this owner.
        GetListFromType(_donatePage).RewardStatus.RemoveAllListeners(this);
        GetListFromType(_donatePage).RewardStatus.AddListener(this, UpdateRewardButton);
    }

    private void UpdateRankList(DonateDay type)
    {
        var dataStruct = this.GetListFromType(type);
        // A null RankList leaves the rows untouched. The loop indexes RankList once for every UI
        // row.
        if(dataStruct.RankList == null) { return; }
        for (int i = 0; i < UI_DonateRankItem.Length; ++i)
        {
            UI_DonateRankItem[i].ResetCard( dataStruct.RankList[i]);
        }
    }

    private CorpsDonateStruct GetListFromType(DonateDay type)
    {
        return type == DonateDay.TODAY ? Common.Data.Datas.CorpsData.OwnDatas.DonateToday : Common.Data.Datas.CorpsData.OwnDatas.DonateYesterday;
    }

    private IEnumerator ShowSelfDonate()
    {
        // Status checks come before the null check, so status 12 shows the panel with false even
        // when Result is null.
        RID416Request req = new RID416Request((int)_donatePage);
        yield return NetManager.Send(req);

        DonatePersonalStruct donatePersonal = new DonatePersonalStruct(_donatePage);

        if (req.Status == 12)
        {
            //沒有貢獻
            UI_SelfDonateMsg.Show(false, donatePersonal);
            yield break;
        }
        else if(req.Status == 100)
        {
            CoroutineEx.StartCoroutine(_corpsControler.OutOfLeague());
            yield break;
        }

        if (req.Result == null)
        {
            DebugEx.LogError("rid416 is NULL");
            yield break;
        }

        //有貢獻
        donatePersonal.SetDonate(req.Result);
        UI_SelfDonateMsg.Show(true, donatePersonal);
        

    }

    //點擊頁面
    public void OnChangePage()
    {
        // The tab is identified by the checked button's name. "CheckedButton0" selects today and
        // any other name selects yesterday.
        if(this.UI_TabGroup.CheckedButton.name == "CheckedButton0")
        {
            _donatePage = DonateDay.TODAY;
        }else
        {
            _donatePage = DonateDay.YESTERDAY;
        }
        // Started without waiting. RequestData repaints the page when its requests finish.
        CoroutineEx.StartCoroutine(RequestData(_donatePage));
    }

    public void OnShowSelfDonate()
    {
        CoroutineEx.StartCoroutine(this.ShowSelfDonate());
    }

    public void OnGetReward()
    {
        CoroutineEx.StartCoroutine(this.GetReward());
    }
  

    private IEnumerator GetReward()
    {
        //昨日貢獻獎勵
        RID417Request req = new RID417Request(RID417Request.RID417Type.REWARD);
        yield return NetManager.Send(req);

        // On failure the status is mapped to a message: 11 and 12 get a text, and any other status
        // shows an empty one. Status 100 also starts OutOfLeague.
        if (req.Result == null)
        {
            DebugEx.LogError("rid 417 is null");

            string strError = string.Empty;
            switch (req.Status)
            {
                case 11: strError = "尚未加入聯盟"; break;
                case 12: strError = "未達領取條件"; break;
                case 100: CoroutineEx.StartCoroutine(_corpsControler.OutOfLeague()); break;
            }

            MainControl.ShowNetErrorMsg(strError);

            yield break;
        }

        //顯示獎勵
        SBResource.ExAddResourceItemsFromServer(req.Result["g"], true);
        AllBuildStatus.CorpsIncome.Value = false;

        GetListFromType(_donatePage).RewardStatus.Value = CorpsDonateStruct.EnumRewardStatus.GOT_ALREDY;
        
    }
   
}
