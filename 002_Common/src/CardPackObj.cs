/*
 * Renders one card-pack page: the preview card, the pack panel, the buy buttons and the unlock
 * conditions for the MallDB held in _info. InitialCardInfo sets the preview card and then
 * SetCardPackInfo, which picks the gold (activity) panel or the normal panel by currency, sets the
 * currency sprites and costs, and ends with CheckPackOpen. CheckPackOpen decides whether the buy
 * buttons are usable and whether the condition text shows. Start subscribes to user currency
 * changes and to the controller's shared Event, and OnDestroy removes the same callbacks. The
 * buttons forward to CardPackController, either through its static buy handlers or through
 * SendMessageUpwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using Engine.Resource;
using Engine.Stage;
using UnityEngine.UI;
using Common.Data;
using Common.Players;
using Common.Settings;
using Common.Mall;

public class CardPackObj : BaseObj<MallDB>
{
    /// <summary>
    /// Fetched in Start and used again in OnDestroy, so the controller stage must exist for this
    /// object's whole life.
    /// </summary>
    private CardPackController _cardPackController;
    public SmallCard UICard
    {
        get;
        private set;
    }
    [HeavyDutyInspector.Comment("活動包資訊面", order = 0, type = HeavyDutyInspector.CommentType.Info)]
    public BasePackInfo activitiesPack;
    [HeavyDutyInspector.Comment("普通包資訊面", order = 0, type = HeavyDutyInspector.CommentType.Info)]
    public BasePackInfo normalPack;
    /// <summary>
    /// SetPackCurrencyInfo indexes this array as follows: JADE1 to JADE4 use 0 to 3, WAR_FLAG uses
    /// 4, GOLD uses 5 and ELITE_TOKEN uses 6. It therefore needs at least seven sprites.
    /// </summary>
    [HeavyDutyInspector.Comment("貨幣種類(0:金球,1:銀球,2:銅球,3:鐵球,4:戰旗,5:元寶,6:菁英)", order = 0, type = HeavyDutyInspector.CommentType.Info)]
    public Sprite[] UICurrencyKindSource;
    [HeavyDutyInspector.Comment("一包資訊", order = 0, type = HeavyDutyInspector.CommentType.Info)]
    public Image UICurrency;
    public SpendResourceButton UIMoney;
    [HeavyDutyInspector.Comment("十包資訊", order = 0, type = HeavyDutyInspector.CommentType.Info)]
    public Image UICurrencyTen;
    public SpendResourceButton UIMoneyTen;
    [HeavyDutyInspector.Comment("卡包條件", order = 0, type = HeavyDutyInspector.CommentType.Info)]
    public Text UIOpenCondition;
    [HeavyDutyInspector.Comment("卡包條件-目前官階", order = 0, type = HeavyDutyInspector.CommentType.Info)]
    public Text UIOpenConditionName;

    private GameObject _goldPackTitle;

    /// <summary>
    /// Null until the first SetCardPackInfo. Every event handler returns early while it is null, so
    /// events that arrive before setup are ignored.
    /// </summary>
    private BasePackInfo _currentPack;

    private void Start()
    {
        _cardPackController = (CardPackController)StageManager.GetStage(SID.CardPackController);

        UICard = transform.ExBindComponent<SmallCard>("card0/card_position/CardInfo");

        _goldPackTitle = transform.ExBindComponent<Image>("GoldTitle").gameObject;

        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.JADE1, UpdateJADE1);
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.JADE2, UpdateJADE2);
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.JADE3, UpdateJADE3);
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.JADE4, UpdateJADE4);
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.WAR_FLAG, UpdateFLAG);
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.GOLD, UpdateGOLD);
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.ELITE_TOKEN, UpdateElite);

        // These events carry a pack ID in param[0] and are raised on the controller's single
        // shared Event.
        _cardPackController.Event.AddCallback(CardPackEventType.SHELVES_REMAIN_TIME, UpdateRemainTime);
        _cardPackController.Event.AddCallback(CardPackEventType.SHELVES, UpdateShelves);
    }

    private void OnDestroy()
    {
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.JADE1, UpdateJADE1);
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.JADE2, UpdateJADE2);
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.JADE3, UpdateJADE3);
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.JADE4, UpdateJADE4);
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.WAR_FLAG, UpdateFLAG);
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.GOLD, UpdateGOLD);
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.ELITE_TOKEN, UpdateElite);

        _cardPackController.Event.RemoveCallback(CardPackEventType.SHELVES_REMAIN_TIME, UpdateRemainTime);
        _cardPackController.Event.RemoveCallback(CardPackEventType.SHELVES, UpdateShelves);
    }

    protected override void InitialCardInfo()
    {
        // The preview card is built from the pack's CardId before the pack panel is set up.
        UICard.ResetCard(new PlayerBase(_info.CardId));

        SetCardPackInfo();
    }


    #region   貨幣更新

    private void UpdateJADE1(object[] param = null)
    {
        if (_currentPack == null)
        {
            return;
        }
        // Each currency handler refreshes the current panel for its own currency, whatever
        // currency this pack actually uses.
        _currentPack.UpdatePackToken(ResourceItemType.JADE1);
    }

    private void UpdateJADE2(object[] param = null)
    {
        if (_currentPack == null)
        {
            return;
        }
        _currentPack.UpdatePackToken(ResourceItemType.JADE2);
    }

    private void UpdateJADE3(object[] param = null)
    {
        if (_currentPack == null)
        {
            return;
        }
        _currentPack.UpdatePackToken(ResourceItemType.JADE3);
    }

    private void UpdateJADE4(object[] param = null)
    {
        if (_currentPack == null)
        {
            return;
        }
        _currentPack.UpdatePackToken(ResourceItemType.JADE4);
    }

    private void UpdateFLAG(object[] param = null)
    {
        if (_currentPack == null)
        {
            return;
        }
        _currentPack.UpdatePackToken(ResourceItemType.WAR_FLAG);
    }

    private void UpdateElite(object[] param = null)
    {
        if (_currentPack == null)
        {
            return;
        }
        _currentPack.UpdatePackToken(ResourceItemType.ELITE_TOKEN);
    }

    private void UpdateGOLD(object[] param = null)
    {
        if (_currentPack == null)
        {
            return;
        }
        _currentPack.UpdatePackToken(ResourceItemType.GOLD);
    }

    #endregion

    private void UpdateRemainTime(object[] param)
    {
        if (_currentPack == null)
        {
            return;
        }

        // Every page listens to the same Event, so events for other packs are dropped here.
        if ((int)param[0] != _info.ID)
        {
            return;
        }

        _currentPack.UpdatePackTime();
    }

    private void UpdateShelves(object[] param)
    {
        if (_currentPack == null)
        {
            return;
        }

        if ((int)param[0] != _info.ID)
        {
            return;
        }

        // A shelf change re-runs the unlock and button checks for this pack.
        CheckPackOpen();
    }

    public void SetCardPackInfo()
    {
        if (_currentPack != null)
        {
            // The page is recycled across packs, so the old panel is cleared before a different
            // one may be chosen.
            _currentPack.Clear();
        }

        // GOLD packs use the activity panel and the gold title; the listed token currencies use
        // the normal panel. Any other currency keeps the previously chosen panel.
        switch (_info.Currency)
        {
            case ResourceItemType.JADE1:
            case ResourceItemType.JADE2:
            case ResourceItemType.JADE3:
            case ResourceItemType.JADE4:
            case ResourceItemType.WAR_FLAG:
            case ResourceItemType.ELITE_TOKEN:
                _goldPackTitle.SetActive(false);
                _currentPack = normalPack;
                break;
            case ResourceItemType.GOLD:
                _goldPackTitle.SetActive(true);
                _currentPack = activitiesPack;
                break;
        }

        _currentPack.ResetCard(_info);

        SetPackCurrencyInfo();

        CheckPackOpen();
    }

    /// <summary>
    /// 設定卡包Button的貨幣種類與相關聯的按鈕在商店畫面上
    /// </summary>
    private void SetPackCurrencyInfo()
    {
        // Stays 0 for a currency not listed below, and in that case the buttons are not
        // reconfigured.
        int _kind = 0;

        switch (_info.Currency)
        {
            case ResourceItemType.JADE1:
                _kind = 0;
                SetBtnCurrency(UpdateUserData.Event.UpdateUserDataType.JADE1);
                break;
            case ResourceItemType.JADE2:
                _kind = 1;
                SetBtnCurrency(UpdateUserData.Event.UpdateUserDataType.JADE2);
                break;
            case ResourceItemType.JADE3:
                _kind = 2;
                SetBtnCurrency(UpdateUserData.Event.UpdateUserDataType.JADE3);
                break;
            case ResourceItemType.JADE4:
                _kind = 3;
                SetBtnCurrency(UpdateUserData.Event.UpdateUserDataType.JADE4);
                break;
            case ResourceItemType.WAR_FLAG:
                _kind = 4;
                SetBtnCurrency(UpdateUserData.Event.UpdateUserDataType.WAR_FLAG);
                break;
            case ResourceItemType.GOLD:
                _kind = 5;
                SetBtnCurrency(UpdateUserData.Event.UpdateUserDataType.GOLD);
                break;
            case ResourceItemType.ELITE_TOKEN:
                _kind = 6;
                SetBtnCurrency(UpdateUserData.Event.UpdateUserDataType.ELITE_TOKEN);
                break;
        }
        SetImageSprite(UICurrency, this.UICurrencyKindSource[_kind]);
        SetImageSprite(UICurrencyTen, this.UICurrencyKindSource[_kind]);
    }

    /// <summary>
    /// 設置商店選項面的購買按鈕
    /// </summary>
    private void SetBtnCurrency(UpdateUserData.Event.UpdateUserDataType type)
    {
        // Both buttons share the currency type; the single and ten-pack costs come from Money and
        // MoneyTen.
        UIMoney.SetType(type);
        UIMoneyTen.SetType(type);
        UIMoney.SetCost(_info.Money);
        UIMoneyTen.SetCost(_info.MoneyTen);
    }

    /// <summary>
    /// Checks the limits in a fixed order: score, total soul count, season level, then PVP
    /// achievements. It returns the requirement text for the first limit the player has not met, or
    /// an empty string when all are met. The controller's default page also relies on this.
    /// </summary>
    public static string getPackOpenStr(MallDB info)
    {
        string _OpenCondition = string.Empty;

        if (info.LimitDgScore > Datas.UserData.DgScore)
        {
            _OpenCondition = string.Format(SBSettings.String[17624].Msg, info.LimitDgScore);
        }
        else if (info.LimitStage > Datas.WarData.TotalSoulNum)
        {
            _OpenCondition = string.Format(SBSettings.String[17622].Msg, info.LimitStage);
        }
        else if (info.LimitSeason > SBSettings.SeasonLevel.ExpToLv(Datas.SeasonData.Base.Exp.Value))
        {
            _OpenCondition = string.Format(SBSettings.String[17621].Msg, info.LimitSeason.ToString(), SBSettings.SeasonLevel.ExpLvToName(info.LimitSeason));
        }
        else if (info.LimitPVP > Datas.PvpData.RewardListData.AchieveTimes)
        {
            _OpenCondition = string.Format(SBSettings.String[17623].Msg, info.LimitPVP.ToString());
        }

        return _OpenCondition;
    }

    /// <summary>
    /// Uses the same order and tests as getPackOpenStr, but its text shows the player's current
    /// value, for example the current season name, so both strings describe the same unmet limit.
    /// </summary>
    public static string getPackOpenStrType(MallDB info)
    {
        string _OpenCondition = string.Empty;

        if (info.LimitDgScore > Datas.UserData.DgScore)
        {
            _OpenCondition = StringExtension.ExCombineString(SBSettings.String[17626].Msg, Datas.UserData.DgScore.ToString());
        }
        else if (info.LimitStage > Datas.WarData.TotalSoulNum)
        {
            _OpenCondition = StringExtension.ExCombineString(SBSettings.String[17627].Msg, Datas.WarData.TotalSoulNum.ToString());
        }
        else if (info.LimitSeason > SBSettings.SeasonLevel.ExpToLv(Datas.SeasonData.Base.Exp.Value))
        {
            _OpenCondition = StringExtension.ExCombineString(SBSettings.String[17625].Msg, SBSettings.SeasonLevel.ExpToName(Datas.SeasonData.Base.Exp.Value));
        }
        else if (info.LimitPVP > Datas.PvpData.RewardListData.AchieveTimes)
        {
            _OpenCondition = StringExtension.ExCombineString(SBSettings.String[17628].Msg, Datas.PvpData.RewardListData.AchieveTimes.ToString());
        }

        return _OpenCondition;
    }

    /// <summary>
    /// 檢查是否開放給玩家抽卡
    /// false:
    ///     玩家達成等級，但卡包尚未上架。
    ///     玩家等級尚未達成，卡包顯示未解鎖
    ///     卡包已下架
    /// </summary>
    private void CheckPackOpen()
    {
        string _OpenCondition = getPackOpenStr(_info);
        
        string _OpenConditionType = getPackOpenStrType(_info);

        // All limits are met. If the pack reports IsShelves, both buttons are disabled and the
        // panel's Shelves view is shown; otherwise both are enabled.
        if (_OpenCondition.ExIsNullOrEmpty())
        {
            if (_info.IsShelves)
            {
                UIMoney.interactable = false;
                UIMoneyTen.interactable = false;
                _currentPack.Shelves(); //超出時間 顯示卡包條件
            }
            else
            {
                UIMoney.interactable = true;
                UIMoneyTen.interactable = true;
            }
            UIOpenCondition.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            // A limit is not met, so both buttons are disabled and the requirement is shown next
            // to the player's current value.
            UIMoney.interactable = false;
            UIMoneyTen.interactable = false;
            UIOpenCondition.text = _OpenCondition;
            UIOpenConditionName.text = _OpenConditionType;
            UIOpenCondition.transform.parent.gameObject.SetActive(true);
        }
        
    }

    /// <summary>
    /// //檢查物件
    /// </summary>
    public void OnShowCardPackContent()
    {
        if (_info == null)
        {
            return;
        }

        // Reaches OnShowCardPackContentMessage on an ancestor, such as CardPackController.
        // DontRequireReceiver keeps this silent when no ancestor handles it.
        SendMessageUpwards("OnShowCardPackContentMessage", new object[] { _info }, SendMessageOptions.DontRequireReceiver);
    }

    public void OnSendBuyCardPack()
    {
        if (_info == null)
        {
            return;
        }

        // Buying calls the controller's static handler directly, so it does not depend on the
        // hierarchy.
        CardPackController.OnSendBuyCardPackMessage(new object[] { _info });
    }

    public void OnSendBuyTenCardPack()
    {
        if (_info == null)
        {
            return;
        }

        CardPackController.OnSendBuyTenCardPackMessage(new object[] { _info });
    }

    /// <summary>
    /// 處理CardPackInfo傳來的點擊事件發出的訊息
    /// </summary>
    public void OnSendLongPressCardMessage(object[] param)
    {
        // param[0] must be a MinCard. Only BigCard instances open the panel; other card types are
        // ignored.
        MinCard card = (MinCard)param[0];
        var _isBigCard = card is BigCard;
        if (_isBigCard)
        {
            ShowBigCardPanelForOneCardOnly(card.Info);
        }
    }

    public void ShowBigCardPanelForOneCardOnly(PlayerBase card)
    {
        // The panel receives a one-element list and opens on that same card.
        IList<PlayerBase> cardList = new List<PlayerBase>();
        cardList.Add(card);
        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPlayerBase(cardList, card));
    }
}
