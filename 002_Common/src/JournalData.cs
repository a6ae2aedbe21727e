using System;
using System.Collections.Generic;
using Engine.Utility;

/********************************* SelfDetails Data (自己的資料相關) *********************************/
/// <summary>
/// Journal data.
/// 日誌資料
/// </summary>
public class JournalData
{    
    /// <summary>
    /// Initializes a new instance of the <see cref="JournalData"/> class.
    /// </summary>
    public JournalData() { }    

    /// <summary>MainMenu按鈕切換CD計時</summary>
    public DateTime MainMenuCDTime;
    /// <summary>BtnUpdate按鈕切換CD計時</summary>
    public DateTime BtnUpdateCDTime;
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
    /// Gets the journal list.
    /// 日誌資料
    /// </summary>
    /// <value>The journal list.</value>
    public List<JournalStruct> JournalList { get; private set; }  
        
    /// <summary>
    /// 日誌資料
    /// </summary>
    public void SetData(Json data)
    {
        // Each call replaces the whole list; JournalList is null until the first call.
        JournalList = new List<JournalStruct>();

        Json pageData = data["list"];        
        foreach (Json d in pageData)
        {
            JournalStruct tempData = new JournalStruct();
            tempData.SetData(d);
            JournalList.Add(tempData);                        
        }
    }
}

/// <summary>Journal struct.</summary>
public class JournalStruct
{    
    /// <summary>
    /// Initializes a new instance of the <see cref="JournalStruct"/> class.
    /// </summary>
    public JournalStruct() { }    

    /// <summary>
    /// Gets the time.
    /// 事件時間
    /// </summary>
    /// <value>The time.</value>
    public int Time { get; private set; }

    /// <summary>
    /// Gets the act.
    /// 動作類型 0:提升軍團等級 1:解散軍團 2:捐獻 3:任免成員 4:修改宣言 5:我要入團 6:允許入團 7:拒絕入團
    /// </summary>
    /// <value>The act.</value>
    public int Act { get; private set; }

    /// <summary>
    /// Gets the amount.
    /// 金額   
    /// </summary>
    /// <value>The amount.</value>
    public int Amount { get; private set; }

    /// <summary>
    /// Gets the message.
    /// 日誌訊息額外內容
    /// </summary>
    /// <value>The message.</value>
    public Json MsgData { get; private set; }
   
    /// <summary>
    /// 取得個人軍團資料
    /// </summary>
    /// <param name="datas">資料輸入</param>
    public void SetData(Json datas)
    {
        // Row layout is time at 0, act at 1 and optional extra message data at 2. Rows with fewer
        // than three entries leave MsgData null.
        Time = datas[0].IntValue;
        Act = datas[1].IntValue;
        if (datas.Count >= 3)
        {
            MsgData = datas[2];
        }
    }
}
