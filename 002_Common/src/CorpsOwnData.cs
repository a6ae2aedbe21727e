using UnityEngine;
using System;
using Engine.Resource;
using Engine.Utility;

using Common.Data;

/********************************* Self Corps Data *********************************/
/// <summary>
/// Own corps data.
/// 自己的軍團相關資料
/// </summary>
public class CorpsOwnData
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CorpsOwnData"/> class.
    /// </summary>
    public CorpsOwnData()
    {
        // Both donate structs exist from construction, so the donate setters can write to them
        // without null checks. Only OwnLeagueStruct is created lazily.
        DonateToday = new CorpsDonateStruct();
        DonateYesterday = new CorpsDonateStruct();
    }

    /// <summary>
    /// Sets the CD time.
    /// 切換CD時間
    /// </summary>
    /// <param name="CDType">CD type.</param>
    public void SetCDTime(int CDType)
    {        
        // Uses local time. CorpsControl.MENU_BTN_CD selects the main menu timer; any other value
        // sets the update button timer.
        DateTime tempTime = DateTime.Now;       
        if (CDType == CorpsControl.MENU_BTN_CD)
        {
            MainMenuCDTime = tempTime;            
        }
        else
        {           
            BtnUpdateCDTime = tempTime;
        }        
    }
    
    /// <summary>
    /// Gets the own league data.
    /// 屬於自己軍團的軍團資料
    /// </summary>
    /// <value>The own league data.</value>
    public LeagueData OwnLeagueStruct { get; private set; }

    /// <summary>MainMenu按鈕切換CD計時</summary>
    public DateTime MainMenuCDTime;
    /// <summary>BtnUpdate按鈕切換CD計時</summary>
    public DateTime BtnUpdateCDTime;
    /// <summary>Gets the new member request.</summary>
    public int NewMemberRequest { get; private set; }
    /// <summary>Gets the pay.</summary>
    public IResourceItem[] Pay { get; private set; }
    /// <summary>Gets the donate today.</summary>
    public CorpsDonateStruct DonateToday { get; private set; }
    /// <summary>Gets the donate yesterday.</summary>
    public CorpsDonateStruct DonateYesterday { get; private set; }
	/// <summary>Gets the corps today income.</summary>
    public int CorpsTodayIncome { get; private set; }

    /// <summary>自己的個人軍團資料</summary>
    private MemberStruct _ownMemberStruct = new MemberStruct();
    public MemberStruct OwnMemberStruct
    {
        get { return _ownMemberStruct; }
    }

    /// <summary>
    /// 自己的軍團資料與個人資料
    /// </summary>
    public void SetData(Json data)
    {
        // Null on the first call and after Clear, so it is rebuilt here.
        if (OwnLeagueStruct == null)
        {
            // 自己的軍團第一次資料初始化
            OwnLeagueStruct = new LeagueData();
        }

        Json leagueData = data["a"];
        Json memberData = data["m"];
        Json applyData = data["news"];
        Json pay = data["pay"];

        // 經營的資源改變直接更新至本地端
        if (pay)
        {
            // Resource changes in the response go straight to the local resources, before the
            // league and member data are applied.
            ResourceManager.AddResourceItemsFromServer(pay);
        }

        // 會員申請
        if (applyData)
        {
            // When the response has no news field, the previous count is kept.
            NewMemberRequest = applyData.IntValue;
        }

        OwnLeagueStruct.SetData(leagueData);
        OwnMemberStruct.SetData(memberData);
    }

    /// <summary>
    /// 設定捐獻排行榜資料
    /// </summary>
    /// <param name="type">捐獻日期類型：今天、昨天</param>
    /// <param name="len">總筆數</param> 
    /// <param name="data">捐獻排行榜資料</param>
    public void SetDonateRank(CorpsDonatePage.DonateDay type, int len, Json data)
    {
        // Without a list both donate structs stay unchanged. Any type other than TODAY is stored
        // as yesterday.
        if (data["list"] != null)
        {                        
            switch (type)
            {
                case global::CorpsDonatePage.DonateDay.TODAY:
                    {                        
                        DonateToday.SetData(len, data);                          
                        break;
                    }
                default:
                    {
                        DonateYesterday.SetData(len, data);
                        break;
                    }
            }  
        }                                                          
    }

    /// <summary>
    /// 設定本日自己的捐獻記錄
    /// </summary>
    /// <param name="data">資料</param>
    public void SetTodayDonateDetail(Json data)
    {
        // 設定自己的軍團總體收入
        if (data["r"] != null)
        {
            // Each field is overwritten only when present, so a partial response keeps the other
            // value.
            CorpsTodayIncome = data["r"].IntValue;
        }        
        // 設定自己的捐獻記錄
        if (data["d"] != null)
        {
            DonateToday.SetSelfDonate(data["d"].IntValue);                     
        }
    }


    /// <summary>
    /// 清除資料
    /// </summary>
    public void Clear()
    {        
        // The timers are reset on the instances registered in Datas.CorpsData. new DateTime() is
        // DateTime.MinValue, which puts every cooldown in the past. Donate and member data are
        // kept.
        OwnLeagueStruct = null;
        Common.Data.Datas.CorpsData.JournalDatas.MainMenuCDTime = new DateTime();
        Common.Data.Datas.CorpsData.JournalDatas.BtnUpdateCDTime = new DateTime();
        Common.Data.Datas.CorpsData.OwnDatas.MainMenuCDTime = new DateTime();
        Common.Data.Datas.CorpsData.OwnDatas.BtnUpdateCDTime = new DateTime();
    }
}
