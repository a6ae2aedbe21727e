/*
 * Runs the combo-win reward track: a window of RewardListItem slots over the PVP20Reward table, a
 * progress bar and a claim button. OnEnable requests the claimed count with RID144 and stores it
 * in Datas.PvpData.RewardListData. UpdateUI then runs a fixed chain: find the claimed row, choose
 * the window start, fill the slots, size the bar, and set the button and HasReward. Claiming sends
 * RID145 and then repeats the RID144 request, so the whole chain reruns on fresh data.
 */
using UnityEngine;
using System.Collections;
using Common.Settings;
using UnityEngine.UI;
using System.Collections.Generic;
using Common.Data;
using Common.Settings.Tables;
using Engine.Resource;
using Engine.Settings;
using Engine.Net;
using HeavyDutyInspector;

public class PVPRewardList : MonoBehaviour {
    [Comment("領獎按鈕")]
    public Button GetReward;
    [Comment("連勝獎品")]
    public PVPRewardListItem[] RewardListItem;
    [Comment("累積連勝達成Bar")]    
    public Image RateBar;
    [Comment("連勝獎勵規則說明")]
    public Text[] UIDescription;
    [Comment("連勝獎勵名稱")]
    public Text[] ComboName;
    [Comment("連勝獎勵其他獎品")]
    public Text[] ComboItemDescription;
    [Comment("達成次數")]
    public Text AchieveTimes;

    /// <summary>
    /// 1-based table row shown in slot 0.
    /// </summary>
    private int _itemStart;               // 區間起點
    /// <summary>
    /// 1-based index of the last claimed row; 0 means none has been claimed.
    /// </summary>
    private int _itemAlreadyGot;          // 已領取得獎項
    /// <summary>
    /// 1-based index of the highest row whose Times the current win count reaches.
    /// </summary>
    private int _itemAllCanGet;           // 達成次數可領的獎項
    /// <summary>
    /// Bar fill for each count of reached slots: index n is the fill when n slots in the window are
    /// reached.
    /// </summary>
    private float[] barFill = new float[] { 0.000F, 0.010F, 0.200F, 0.390F, 0.600F, 0.800F, 1.000F }; // 設定每5條的下一個事件的港位置

    public void Awake() {     //初始化

        // Without loaded settings the strings and items stay untouched.
        if (!SettingsManager.IsLoaded){ return; }

        for (int i = 0; i < ComboName.Length; ++i){
            // Each combo text reads its own consecutive string row, offset by the slot index.
            ComboName[i].text = SBSettings.String[2002 + i].Msg;
            ComboItemDescription[i].text = SBSettings.String[2006 + i].Msg;
        } //設定Combo文字
        for (int i=0; i < UIDescription.Length; ++i){
            UIDescription[i].text = SBSettings.String[2010 + i].Msg;
        } //設定UI獎勵規則
        for (int i = 0; i < RewardListItem.Length; ++i){
            RewardListItem[i].Initialize();
        }//7個item 物件初始化
        AchieveTimes.text = string.Empty;
        RateBar.fillAmount = 0.000f;
    }

    public void OnEnable(){
        CoroutineEx.StartCoroutine( RequestAchieveTime());//與server要資料
    }

    private IEnumerator RequestAchieveTime()//與server要資料
    {
        RID144Request req_144 = new RID144Request();
        yield return NetManager.Send(req_144);
        if (req_144.Result == null)
        {
            DebugEx.LogError("rid144 is NULL");
            yield break;
        }
        // AchieveTimes is read from the shared data here and is not set by this reply.
        Datas.PvpData.RewardListData.SetAlreadyGotTimes((int)req_144.Result);
        UpdateUI(Datas.PvpData.RewardListData.AchieveTimes, Datas.PvpData.RewardListData.AlreadyGotTimes);
    }


    /// <summary>
    /// The order matters: each step reads fields set by the one before.
    /// </summary>
    private void UpdateUI(int achieveTime = -1, int alreadyGot = -1)
    {
        AchieveTimes.text = achieveTime.ToString();  // 目前達成連贏次數
        UpdateAlreadyGotStatus(alreadyGot); // 已領取次數
        _itemStart = CheckStartFrom(); // 目前類示的起點              
        UpdateShowingItem(); //根據項目更新顯示項目
        UpdateRewardRate();  //更新Bar顯示
        UpdateGetRewardButton(); //判斷是否Button可以按          
    }

    private void UpdateAlreadyGotStatus(int value) // 您目前時連勝獎勵第幾個
    {
        int lenth = SBSettings.PVP20Reward.GetLength();
        // Rows are 1-based. With no row whose Times equals the claimed count, _itemAlreadyGot
        // keeps its previous value.
        for (int i = 1; i <= lenth; ++i)
        {
            if (value == SBSettings.PVP20Reward[i].Times)
            {
                _itemAlreadyGot = i;
                break;
            }// 判斷到達次數對應到第幾項連勝獎勵，就等於第幾個
        }
    }

    private int CheckStartFrom() // //目前類示的起點        
    {
        int lenth = SBSettings.PVP20Reward.GetLength(); // 連勝獎勵列表長度
        if (_itemAlreadyGot == 0) { return 1; } // 如果未領過的話 從1開始
        // Clamps the window so it ends on the last row. With 10 rows and 7 slots the highest start
        // is 4: 6 claimed gives start 4 (rows 4 to 10), and 3 claimed gives start 3 (rows 3 to 9).
        if (_itemAlreadyGot >= lenth - (RewardListItem.Length - 1))
        {
            return lenth - (RewardListItem.Length - 1);
        }
        return _itemAlreadyGot;
       
    }

    private void UpdateShowingItem() //根據項目更新顯示項目
    {
        for (int i = 0; i < RewardListItem.Length; ++i)
        {
            // Row number for slot i is _itemStart + i; a null row past the table's end marks the
            // slot as not yet open.
            PVP20RewardTable.Row node = SBSettings.PVP20Reward[_itemStart + i];
            PVPRewardListItem item = RewardListItem[i];

            // Reset leaves the slot as "?", with no icon and no masks, before its state is
            // applied.
            item.Reset(); //重設項目

            // 判斷列表內容
            if (node == null){
                item.Unopen(true); //判斷是否為PVP20Reward 最後一項存在，如果不存在則為未開放
            }
            else{
                item.SetIcon(SBResource.GetResoureItemsFromPackage(node.RewardId)[0]); //設定物件圖片
                item.SetTimes(node.Times.ToString());   // 設定達成次數

                if (_itemStart + i <= _itemAlreadyGot)     //判斷是否該項領取獎勵
                {
                    item.HasGet(true);                      // 已領獎的項目
                    // Only the last claimed row clears all frames. It sits at a lower slot than
                    // the next row, so a frame set later in the loop survives.
                    if (_itemStart + i == _itemAlreadyGot) {
                        ShowRewardEffect(-1);                        
                    }
                }
                else
                {                                    // 判斷是否是領取獎勵範圍
                    // The next row after the claimed ones gets the highlight frame only when the
                    // win count already reaches its Times.
                    if ( _itemStart + i == _itemAlreadyGot + 1
                        && Datas.PvpData.RewardListData.AchieveTimes >= SBSettings.PVP20Reward[_itemAlreadyGot + 1].Times)
                    {// 如果目前為 已領獎項目往後推一項 且達成次數 大於等於 該數項數字 可領取獎項
                        ShowRewardEffect(i);    //出現領獎動畫
                    }
                    else if (Datas.PvpData.RewardListData.AchieveTimes >= node.Times)
                    {                   // 判斷是否已經到達次數
                        item.MaskGroup.SetActive(false);    //關閉遮罩
                    }
                    else
                    {                                       // 否則打開遮罩
                        item.MaskGroup.SetActive(true);
                    }
                }
            }
        }
    }

    private void UpdateRewardRate() //更新Bar顯示
    {
        //做進度條顯示
        int lenth = SBSettings.PVP20Reward.GetLength(); // 連勝獎勵列表長度
        
        // Scans down from the last row to the window start. If none is reached, _itemAllCanGet
        // keeps its previous value.
        for (int i = lenth; i >= _itemStart; i--)
        {
            if (Datas.PvpData.RewardListData.AchieveTimes >= SBSettings.PVP20Reward[i].Times)
            {//連勝領獎表物件中哪個pvp20Reward物件中的times 小於等於 達成連勝
                _itemAllCanGet = i;
                break;
            }
        }

        // Count of reached slots inside the window; for example, start 3 and reached row 5 gives
        // 3.
        int temp = _itemAllCanGet - (_itemStart - 1); // 可領獎勵項目 - （ 領獎項目起點 - 1）
        if (temp == 0)
        {       // 全部連勝都沒到
            RateBar.fillAmount = 0.000f;
        }
        else
        {
            if (temp >= RewardListItem.Length)
            {   // 如果連勝數都大於7個以上

                RateBar.fillAmount = 1.000f;            // 達成次數超過 最後獎勵次數
            }
            else
            {  
                // Interpolates between the last reached slot and the next one. With slot times 10
                // and 15, 12 wins and temp 2, dot is (12 - 10) / (15 - 10) * (0.39 - 0.20) =
                // 0.076, so the fill is 0.276. The IsOpen check keeps float.Parse away from an
                // unopened slot's "?" text.
                float dot = (RewardListItem[temp].IsOpen() && temp >= 1 && temp + 1 < barFill.Length)?
                    (float.Parse(Datas.PvpData.RewardListData.AchieveTimes.ToString()) - float.Parse(RewardListItem[temp-1].GetTimes() )) / (float.Parse(RewardListItem[temp].GetTimes()) - float.Parse(RewardListItem[temp-1].GetTimes())) * (barFill[temp + 1] - barFill[temp]) : 0;
                RateBar.fillAmount = barFill[temp] + dot;    //  取得Bar 所有填滿的位置                
            }
        }
    }


    private void ShowRewardEffect(int id) //秀出項目的動畫 當領獎或者是 準備領時會出現
    {        
        for (int i = 0; i < RewardListItem.Length; i++) 
        {
            RewardListItem[i].Frame.SetActive(false);
        }
        if (id == -1) { return; }
        RewardListItem[id].Frame.SetActive(true);
    }

    

    private void UpdateGetRewardButton() //判斷是否Button可以按
    {
        
        int lenth = SBSettings.PVP20Reward.GetLength(); // 連勝獎勵列表長度
        // When every row is claimed, the next-row check below is skipped, so no index past the
        // table is read.
        if (_itemAlreadyGot == lenth)   //全部領完了
        {
            Datas.PvpData.RewardListData.HasReward.Value = false;
            GetReward.interactable = false;
        }
        else if (_itemAlreadyGot < lenth && SBSettings.PVP20Reward[_itemAlreadyGot + 1].Times <= Datas.PvpData.RewardListData.AchieveTimes)
        {
            // HasReward is shared data, so writing it here also updates anything listening to
            // RewardListData.
            Datas.PvpData.RewardListData.HasReward.Value = true; 
            GetReward.interactable = true;
        }
        else
        {
            Datas.PvpData.RewardListData.HasReward.Value = false;
            GetReward.interactable = false;
        }
    }

    public void OnClickGetReward()
    {
        CoroutineEx.StartCoroutine(RequestGetReward());
    }

    private IEnumerator RequestGetReward()
    {
        RID145Request req_145 = new RID145Request();
        yield return NetManager.Send(req_145);
        if (req_145.Result == null)
        {
            DebugEx.LogError("rid145 is NULL");
            yield break;
        }

        // Status 11 means the player does not qualify; nothing is added and the UI is not
        // refreshed.
        if (req_145.Status == 11)
        {
            // 不符合領獎資格
            DebugEx.Log("不符合領獎資格");
            yield break;
        }

        SBResource.ExAddResourceItemsFromServer(req_145.Result, true);
        // Asks for the claimed count again, so the window, bar and button move on to the next row.
        CoroutineEx.StartCoroutine(RequestAchieveTime());
    }

}
