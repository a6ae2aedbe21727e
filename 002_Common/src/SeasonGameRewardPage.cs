/*
 * Claims and shows the season game reward. When the page is enabled and connected, it resets the
 * badges and texts, plays a click and starts RequestReward. RequestReward sends request 75, stores
 * the returned base data and fills the gold ball, score and merit texts from the reward items. It
 * then lights the badges from the sa_times flags. It compares the season level before and after
 * storing the new exp, and Back hands that result to the game page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using HeavyDutyInspector;
using Engine.Net;
using Engine.Resource;
using Common;
using Common.Data;
using Common.Settings;
using Common.Settings.Tables;

/// <summary>
/// A badge whose sparkle animation shows only while the badge is not gray.
/// </summary>
public class SeasonGameRewardBadge : GrayContainerWithChildren
{
    [Comment("閃爍動畫")]
    public GameObject Sparkling;

    public override bool EnableGray
    {
        get
        {
            return base.EnableGray;
        }
        set
        {
            Sparkling.SetActive(!value);
            base.EnableGray = value;
        }
    }        
}

public class SeasonGameRewardPage : BasePage
{
    #region 顯示物件

    [Comment("季賽中控頁面")]
    public SeasonGame GamePage;
    [Comment("得獎抬頭")]
    public Text TxTitle;
    [Comment("投手獎項旗標")]
    public SeasonGameRewardBadge[] PitcherRewardFlags;
    [Comment("野手獎項旗標")]
    public SeasonGameRewardBadge[] FielderRewardFlags;
    [Comment("金球獎勵")]
    public Text TxGoldBall;
    [Comment("積分獎勵")]
    public Text TxScore;
    [Comment("功勳獎勵")]
    public Text TxExp;

    #endregion

    #region 資料

    /// <summary>
    /// True when the level derived from season exp rose after the reward reply was stored; Back
    /// reads it.
    /// </summary>
    private bool _hasUpgradeExp;

    #endregion

    #region 領獎流程

    #region UI => 網路訓練
    void OnEnable()
    {
        // 如果沒網路就需要將路徑被終止
        if (!NetManager.IsConnectToServer())
            return;

        // 取消光芒
        foreach(var flag in PitcherRewardFlags)
        {
            // Every badge starts gray so that only the awards flagged in the reply light up.
            flag.EnableGray = true;
        }
        foreach (var flag in FielderRewardFlags)
        {
            flag.EnableGray = true;
        }
        TxTitle.text = string.Empty;
        TxGoldBall.text = "0";
        TxScore.text = "0";
        TxExp.text = "0";
        AudioManagerEx.Play(AudioID.Click2);

        StartCoroutine(RequestReward());
    }

    public void Back()
    {
        AudioManagerEx.Play(AudioID.GetAndPay);
        // Reports to the game page whether the season level went up.
        GamePage.GetRewardBack(_hasUpgradeExp);
    }

    #endregion

    private IEnumerator RequestReward()
    {
        var req = new RID75Request();
        yield return NetManager.Send(req);

        // 發生錯誤處理
        if (req.Status != ServerErrorStatus.Pass)
        {
            // On any status other than Pass, the texts keep their reset values and _hasUpgradeExp
            // is not updated.
            Debug.LogError("RID75發生錯誤未處理");
            yield break;
        }

        // The level is read before SetData overwrites the exp, so it can be compared with nextLv
        // afterwards.
        int currentExpLv = SBSettings.SeasonLevel.ExpToLv(Datas.SeasonData.Base.Exp.Value);

        Datas.SeasonData.Base.SetData(req.Result);

        TxScore.text = req.Result["getscore"].StringValue;

        var items = ResourceManager.AddResourceItemsFromServer(req.Result["reward"]);

        foreach (var item in items)
        {
            switch (item.ResourceType)
            {                
                case ResourceItemType.JADE1:
                    // Only gold ball and exploit items change a text. Other item types are still
                    // added by AddResourceItemsFromServer but are not shown.
                    TxGoldBall.text = ((Jade1Item)item).Count.ToString();
                    break;
                case ResourceItemType.EXPLOIT:
                    TxExp.text = item.Count.ToString();
                    break;
            }
        }        

        int nextLv = SBSettings.SeasonLevel.ExpToLv(Datas.SeasonData.Base.Exp.Value);
        _hasUpgradeExp = nextLv > currentExpLv;

        // 顯示得到的獎項
        switch (req.Result["playoff"].IntValue)
        {
            // Playoff values outside 1 to 5 leave the title empty, as reset in OnEnable.
            case 1:
                TxTitle.text = "冠軍";
                break;
            case 2:
                TxTitle.text = "亞軍";
                break;
            case 3:
                TxTitle.text = "四強";
                break;
            case 4:
                TxTitle.text = "八強";
                break;
            case 5:
                TxTitle.text = "十六強";
                break;
        }
        // 設定顯示核取項目
        for (int i = 0; i < 4; i++)
        {
            // 取得獎項類別
            int rewardIndex = 3 + i;
            // sa_times indices 3 to 6 drive the four pitcher badges and 7 to 10 the fielder
            // badges. A true flag turns that badge's gray off and starts its sparkle.
            PitcherRewardFlags[i].EnableGray = !req.Result["sa_times"][rewardIndex].BoolValue;
        }

        // 設定野手項目
        for (int i = 0; i < 4; i++)
        {
            // 取得獎項類別
            int rewardIndex = 7 + i;
            FielderRewardFlags[i].EnableGray = !req.Result["sa_times"][rewardIndex].BoolValue;
        }
    }
    #endregion
}
