/*
 * Names the card shop events, from top-bar actions and purchase results to pack opening, page
 * changes and shelf updates. CardPackEvent is the BaseEvent type that carries them.
 */
using Common.Event;

    public enum CardPackEventType {
        TOP_BAR_BACK,
        TOP_BAR_HOME,  
        TIPS,  
        INTO_ACTIVITIES_CARD_SHOP_PACK,
        INTO_CARD_SHOP_EXCEPT_SHELVES,
        INTO_CARD_SHOP_EXCEPT_UPDATE_PAGE,
        SWITCH_PURCHASE_RESPONSE_OK,
        SWITCH_PURCHASE_RESPONSE_FAIL,
        BUY_SUCCESS_JADE,
        BUY_SUCCESS_ITEM,        
        BUY_SUCCESS_MONTHCARD,
        BUY_SUCCESS_WARFLAG,
        BUY_SUCCESS_ELITETOKEN,
        BUY_SUCCESS_EXCHANGE,
        BUY_SUCCESS_ITEM_CLOSE,

        OPEN_CARD_PACK,
        OPEN_CARD_PACK_YUANBAO,
        OPEN_CARD_PACK_WARFLAG,
        OPEN_CARD_PACK_ELITETOKEN,
        PAY_ERROR_FAIL,
        PAY_ERROR_OK,
        RESEIVE_LOGIN_MONTH_CARD_REWARD,
        CHANGE_PAGE,
        RELOAD_EXCHANGE_MENU,
        SHELVES_REMAIN_TIME,
        SHELVES
    }

public class CardPackEvent : BaseEvent<CardPackEventType> {}
