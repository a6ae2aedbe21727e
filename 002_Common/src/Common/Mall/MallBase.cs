/*
 * Wraps one mall product's config row together with live shelf-countdown state. MallBase keeps
 * only the row ID and reads every property from SBSettings.Mall[ID] at the moment it is accessed,
 * caching nothing. MallDB adds remaining-time values and a countdown registered with TimerEx. The
 * countdown lowers ShelvesRemainTime and dispatches CardPackEvent callbacks that carry the ID;
 * RemoveTimer undoes that registration. MallPackItemStruct points at one slot (Order) of a
 * ProbabilityForm row and resolves type, item and quantity from that slot on every read.
 */
using Common.Settings;
using UnityEngine;

namespace Common.Mall
{
    /// <summary>
    /// Each property re-reads the config row when called. BannerPath prefixes the row's Pic, so Pic
    /// "a.png" gives "/images/banner/a.png".
    /// </summary>
    public class MallBase
    {
        public MallBase(int configID)
        {
            ID = configID;
        }
        /// <summary>
        /// Key into SBSettings.Mall, set only by the constructor; MallDB also sends it as the
        /// single argument of its events.
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// 商品名ID
        /// </summary>
        public string NameId { get { return SBSettings.Mall[ID].Name; } }

        /// <summary>
        /// 上架時間
        /// </summary>
        public long OnShelves { get { return SBSettings.Mall[ID].OnShelves; } }

        /// <summary>
        /// 下架時間
        /// </summary>
        public long Shelves { get { return SBSettings.Mall[ID].Shelves; } }

        /// <summary>
        /// 個人限購數量
        /// </summary>
        public int Limit { get { return SBSettings.Mall[ID].Limit; } }

        /// <summary>
        /// 夥伴評分門檻
        /// </summary>
        public int LimitDgScore { get { return SBSettings.Mall[ID].LimitDgScore; } }

        /// <summary>
        /// 季數限制
        /// </summary>
        public int LimitSeason { get { return SBSettings.Mall[ID].LimitSeason; } }

        /// <summary>
        /// 關卡數限制 
        /// </summary>
        public int LimitStage { get { return SBSettings.Mall[ID].LimitStage; } }

        /// <summary>
        /// pvp局數
        /// </summary>
        public int LimitPVP { get { return SBSettings.Mall[ID].LimitPVP; } }

        /// <summary>
        /// 貨幣型態
        /// </summary>
        public ResourceItemType Currency { get { return SBSettings.Mall[ID].Currency; } }

        /// <summary>
        /// 貨幣名稱ID index 型態 請在Inventory裡註冊
        /// </summary>
        public string CurrencyName { get { return SBSettings.Mall[ID].CurrencyName; } }

        /// <summary>
        /// 價格
        /// </summary>
        public int Money { get { return SBSettings.Mall[ID].Money; } }

        /// <summary>
        /// 價格 (十抽)
        /// </summary>
        public int MoneyTen { get { return SBSettings.Mall[ID].MoneyTen; } }

        /// <summary>
        /// 商品內容(種類 / 數量)
        /// </summary>
        public int Items { get { return SBSettings.Mall[ID].Items; } }

        /// <summary>
        /// 種類
        /// </summary>
        public int Type { get { return SBSettings.Mall[ID].Type; } }

        /// <summary>
        /// 卡牌顯示品質的物品要塞在這個欄位
        /// </summary>
        public int CardId { get { return SBSettings.Mall[ID].CardId; } }

        /// <summary>
        /// 應該是指text id
        /// </summary>
        public int StrId { get { return SBSettings.Mall[ID].StrId; } }

        /// <summary>
        /// 海報路徑
        /// </summary>
        public string BannerPath { get { return string.Format("/images/banner/{0}", SBSettings.Mall[ID].Pic); } }
    }

    /// <summary>
    /// With the one-argument constructor both remaining times are 0 and no event is set, so
    /// IsShelves is true and nothing is dispatched.
    /// </summary>
    public class MallDB : MallBase
    {
        public MallDB(int configID) :
            base(configID)
        {
            OnShelvesRemainTime = 0;
            ShelvesRemainTime = 0;
        }

        public MallDB(int configID, int onShelvesRemainTime, int shelvesRemainTime, CardPackEvent updateMallDataEvent) : base(configID)
        {
            SetRemainTime(onShelvesRemainTime, shelvesRemainTime, updateMallDataEvent);
        }


        #region 取得該商品

        /// <summary>
        /// 上架剩餘時間
        /// </summary>
        private int _onShelvesRemainTime;
        /// <summary>
        /// Stored as given; the timer callback in SetRemainTime does not count this value down.
        /// </summary>
        public int OnShelvesRemainTime
        {
            get { return _onShelvesRemainTime; }
            set 
            {
                _onShelvesRemainTime = value;
            }
        }

        /// <summary>
        /// 下架剩餘時間
        /// </summary>

        private int _shelvesRemainTime;
        public int ShelvesRemainTime
        {
            get { return _shelvesRemainTime; }
            set 
            { 
                _shelvesRemainTime = value;
                // Every non-negative assignment made while an event is set dispatches
                // SHELVES_REMAIN_TIME, and reaching 0 also dispatches SHELVES. Counting down from
                // 2: at 1 only the remain-time event fires; at 0 the remain-time event and then
                // SHELVES fire. Negative values dispatch nothing.
                if (_shelvesRemainTime >= 0 && _event != null)
                {
                    _event.DispatchCallback(CardPackEventType.SHELVES_REMAIN_TIME, new object[] { ID });
                    if (ShelvesRemainTime == 0)
                        _event.DispatchCallback(CardPackEventType.SHELVES, new object[] { ID });
                }
            }
        }

        public bool IsShelves
        {
            get
            {
                // True only at exactly 0; a negative remaining time reads as not shelved.
                return _shelvesRemainTime == 0 ? true : false;
            }
        }

        #endregion

        #region 剩餘時間判斷

        private CardPackEvent _event;
        public void SetRemainTime(int onShelvesRemainTime, int shelvesRemainTime, CardPackEvent updateMallDataEvent)
        {
            // _event is assigned before the two property writes, so the initial ShelvesRemainTime
            // write already dispatches, including SHELVES when it starts at 0.
            _event = updateMallDataEvent;
            OnShelvesRemainTime = onShelvesRemainTime;
            ShelvesRemainTime = shelvesRemainTime;
            TimerEx.OnTimer(this, 1f, (x) => 
            {
                // The > 0 guard stops the count at 0, so the countdown raises SHELVES once and
                // later ticks dispatch nothing.
                if (ShelvesRemainTime > 0)
                    ShelvesRemainTime--;
            });
        }

        public void RemoveTimer()
        {
            // Counterpart of the TimerEx.OnTimer call in SetRemainTime, keyed by the same object.
            TimerEx.RemoveTimer(this);
        }

        #endregion


    }

    /// <summary>
    /// One pack entry: Id selects the ProbabilityForm row and Order the slot within it. The three
    /// computed properties read that slot on every access.
    /// </summary>
    public class MallPackItemStruct
    {
        public MallPackItemStruct(int id, int order, int itemId)
        {
            Id = id;
            Order = order;
            ItemId = itemId;
        }

        /// <summary>
        /// 概率區ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 概率區Order
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// 配置檔ItemID
        /// </summary>
        public int ItemId { get; set; }


        /// <summary>
        /// 配置檔TypeID
        /// </summary>
        public ResourceItemType TypeId 
        {
            get { return Settings.SBSettings.ProbabilityForm[Id].Type(Order); }
        }

        /// <summary>
        /// 配置檔TypeItemID
        /// </summary>
        public int TypeItemId
        {
            get { return Settings.SBSettings.ProbabilityForm[Id].Item(Order); }
        }

        /// <summary>
        /// 數量
        /// </summary>
        public int Quantity 
        {
            get { return Settings.SBSettings.ProbabilityForm[Id].Quantity(Order); }
        }
    }
}
