/*
 * Holds the signed-in player's profile and resource counts, and raises an UpdateUserDataEvent
 * whenever a property setter changes a value so listeners can refresh. SetData loads the profile
 * from a server Json, reads regeneration intervals from SBSettings.Const, registers a repeating
 * TimerEx callback that counts down the stamina, seal, food, VIP and explore durations, and hooks
 * ResetTimeData to app restore; Clear removes the timer, the restore hook and every event
 * listener. Each countdown setter adds one point when it reaches zero below its maximum, and each
 * regenerating resource setter zeroes its countdown once the maximum is reached. The stamina,
 * seal, food and card-slot caps come from SBSettings.Level rows keyed by Level, plus extras sent
 * by the server.
 */
using Common.Settings;
using Engine.Net;
using Engine.Resource;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Engine.Utility;

namespace Common.Data
{
    public class UserData : IGameDatas
    {
        int _gold;          //代幣
        int _money;        //元寶
        /// <summary>
        /// _staminaPerSec, _sealPerSec and _foodPerSec are loaded in SetData and are the values
        /// each countdown restarts from; the TotalDuration getters multiply them by the points
        /// still missing.
        /// </summary>
        int _staminaPerSec;
        int _stamina;
        int _staminaDuration;    // sec / cmpty
        int _sealPerSec;
        int _seal;
        int _sealDuration;    // sec / cmpty
        int _foodPerSec;
        int _food;
        int _foodDuration;    // sec / cmpty
        int _vipMonthDuration;//VIP月卡倒數秒數
        int _dgScore;
        int _level;
        int _frame;
        int _cardSlot;
        int _jade1;//武將之魂, 金
        int _jade2;//武將之魂, 木
        int _jade3;//武將之魂, 水
        int _jade4;//武將之魂, 火
        int _gradeupPearl; //秘術材料數
        int _war_flag; //征戰令
        int _elite_token; //精英令通行證
        int _explore;
        int _exploreDuration;
        /// <summary>
        /// Stays null until SetData assigns it or NewbieState is first read, which creates an empty
        /// Json.
        /// </summary>
        Json _newbie_state;

        /// <summary>
        /// Exposed read-only as SeasonTicket, and no code here raises UserEvent for it.
        /// </summary>
        ValueObserver<int> _seasonTicket = new ValueObserver<int>(0);
        /// <summary>
        /// Enhance item counts keyed by item id, filled by AddEnhanceItem and read by
        /// GetEnhanceItemNum and GetEnhanceItemIds.
        /// </summary>
        Json _enhanceItem = new Json();

        public UserData()
        {
            // Created here so that the setters run by SetData already have an event object to
            // dispatch through.
            UserEvent = new UpdateUserData.Event.UpdateUserDataEvent();
        }

        public UpdateUserData.Event.UpdateUserDataEvent UserEvent { get; private set; }

        public string Id { get; private set; }//角色ID
        public int Sex { get; private set; }
        public string NickName { get; private set; }
        public int State { get; private set; }
        public int Assistant { get; private set; }//助理召喚時間
        public string Teamname { get; private set; }//軍團戰隊名
        public int Captain { get; private set; }//團長職位 0-1玩家 2-團長
        public int Logo { get; private set; }
        #region 產出型
        public int Gold
        {
            get { return _gold; }
            set
            {
                // Listeners receive the new total and then the change, e.g. going from 100 to 130
                // dispatches 130 and 30; no lower bound is applied here, and SubtractGold handles
                // overdrafts.
                int diff = value - _gold;
                _gold = value;
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.GOLD, _gold, diff);
            }
        }

        /// <summary>
        /// 更新玩家貨幣資料
        /// </summary>
        public IEnumerator RefreshGold()
        {
            // Asks the server through RID10 for the gold entry only; each result entry is an array
            // of [resource type, amount].
            var req = new RID10Request("gold");
            yield return NetManager.Send(req);
            var result = req.Result;
            // A non-zero status, a null result or an empty payload leaves Gold untouched and fires
            // no event.
            if (req.Status == 0 &&
                result != null &&
                !result.StringValue.ExIsNullOrEmpty())
            {
                foreach (Json res in req.Result)
                {
                    var type = (ResourceItemType)(int)res[0];
                    if (type != ResourceItemType.GOLD)
                        continue;
                    // Goes through the setter so the GOLD event fires with the server's value.
                    Gold = (int)res[1];
                }
            }
        }

        public int Money
        {
            get
            {
                return _money;
            }
            set
            {
                // Same dispatch shape as Gold: the new total, then the change.
                int diff = value - _money;
                _money = value;
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.MONEY, _money, diff);
            }
        }

        /// <summary>
        /// Row 22 of the level table gives the base cap for the current Level, and the server
        /// extras from SetExtraData are added on top.
        /// </summary>
        public int StaminaMax { get { return SBSettings.Level[22].Value(Level) + StaminaExtra; } }
        public int StaminaExtra { get; private set; }

        public int Stamina
        {
            get
            {
                return _stamina;
            }
            set
            {
                // diff is taken against the old value, before clamping.
                int diff = value - _stamina;

                // Clamp(value, 0, value) only raises negatives to zero and sets no upper cap, so
                // -3 becomes 0 while 120 stays 120 even above StaminaMax.
                _stamina = Mathf.Clamp(value, 0, value);
                // Reaching the cap zeroes the countdown through its setter, which then only
                // dispatches STAMINA_EXTRA_TIME because its Stamina < StaminaMax test fails.
                if (_stamina >= StaminaMax) StaminaDuration = 0;
                // The event carries the change and then the value passed in, not the clamped one.
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA, diff, value);
            }
        }
        public int StaminaDuration
        {
            get
            {
                return _staminaDuration;
            }
            set
            {
                // Written by SetData's timer callback and by the Stamina setter. Reaching 0 while
                // below the cap adds one point through Stamina, whose own event serves as the
                // notification; any other value, including the restart value, raises
                // STAMINA_EXTRA_TIME so countdowns on screen refresh.
                _staminaDuration = value;
                if (_staminaDuration == 0 && Stamina < StaminaMax)
                {
                    Stamina++;
                }
                else
                {
                    UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA_EXTRA_TIME);
                }
            }
        }

        /// <summary>
        /// 體力完全回滿秒數
        /// </summary>
        public int StaminaTotalDuration
        {
            get
            {
                if (Stamina >= StaminaMax) return 0;
                // The point now counting down needs only StaminaDuration, and each further missing
                // point needs a full _staminaPerSec, e.g. cap 100, stamina 97, interval 300 and
                // 120 left gives (100-97-1)*300+120 = 720.
                return (StaminaMax - Stamina - 1) * _staminaPerSec + StaminaDuration;
            }
        }

        /// <summary>
        /// Seal mirrors stamina, using level row 26, _sealPerSec and the SEAL events; its SEAL
        /// event carries only the change.
        /// </summary>
        public int SealMax { get { return SBSettings.Level[26].Value(Level) + SealExtra; } }
        public int SealExtra { get; private set; }

        public int Seal
        {
            get
            {
                return _seal;
            }
            set
            {
                int diff = value - _seal;

                _seal = Mathf.Clamp(value, 0, value);
                if (_seal >= SealMax) SealDuration = 0;
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.SEAL, diff);
            }
        }
        public int SealDuration
        {
            get
            {
                return _sealDuration;
            }
            set
            {
                _sealDuration = value;
                if (_sealDuration == 0 && Seal < SealMax)
                {
                    Seal++;
                }
                else
                {
                    UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.SEAL_EXTRA_TIME);
                }
            }
        }

        /// <summary>
        /// 封印完全回滿秒數
        /// </summary>
        public int SealTotalDuration
        {
            get
            {
                if (Seal >= SealMax) return 0;
                return (SealMax - Seal - 1) * _sealPerSec + SealDuration;
            }
        }
        /// <summary>
        /// Food mirrors stamina, using level row 31 and _foodPerSec, and its FOOD event carries the
        /// change and the value passed in.
        /// </summary>
        public int FoodMax { get { return SBSettings.Level[31].Value(Level) + FoodExtra; } }
        public int FoodExtra { get; private set; }

        public int Food
        {
            get
            {
                return _food;
            }
            set
            {
                int diff = value - _food;

                _food = Mathf.Clamp(value, 0, value);
                if (_food >= FoodMax) FoodDuration = 0;
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.FOOD, diff, value);
            }
        }
        public int FoodDuration
        {
            get
            {
                return _foodDuration;
            }
            set
            {
                _foodDuration = value;
                if (_foodDuration == 0 && Food < FoodMax)
                {
                    Food++;
                }
                else
                {
                    UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.FOOD_EXTRA_TIME);
                }
            }
        }

        /// <summary>
        /// 口糧完全回滿秒數
        /// </summary>
        public int FoodTotalDuration
        {
            get
            {
                if (Food >= FoodMax) return 0;
                return (FoodMax - Food - 1) * _foodPerSec + FoodDuration;
            }
        }

        /// <summary>
        /// 是否為VIP月卡
        /// </summary>
        public bool vipMonth
        {
            get
            {
                // The month card counts as active only while its countdown is above zero; the
                // timer stops decrementing at zero, so it stays inactive until VipMonthDuration is
                // set again.
                if (_vipMonthDuration > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// VIP月卡倒數秒數
        /// </summary>
        public int VipMonthDuration
        {
            get
            {
                return _vipMonthDuration;
            }
            set
            {
                // Dispatches on every write, so while the card is active the decrement in the
                // timer callback raises VIP_MONTH_EXTRA_TIME on each call.
                _vipMonthDuration = value;
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.VIP_MONTH_EXTRA_TIME);
            }
        }
        public int DgScore
        {
            get { return _dgScore; }
            set
            {
                // DgScore and Frame follow the Gold pattern but dispatch only the change.
                int diff = value - _dgScore;
                _dgScore = value;
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.DG_SCORE, diff);
            }
        }
        public int Level
        {
            get { return _level; }
            set
            {
                int diff = value - _level;
                _level = value;
                // PACKET is raised as well because MaxCardSlot depends on Level; the stamina, seal
                // and food caps also follow Level, but no event is fired for them here.
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.LEVEL, diff);
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.PACKET);
            }
        }
        public int LoginDay { get; private set; }
        public int Frame
        {
            get { return _frame; }
            set
            {
                int diff = value - _frame;
                _frame = value;
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.FRAME, diff);
            }
        }

        public int CardExtra { get; private set; }
        public int CardSlot
        {
            get { return _cardSlot; }
            set
            {
                // No diff is computed; PACKET tells listeners that the capacity from MaxCardSlot
                // has changed.
                _cardSlot = value;
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.PACKET);
            }
        }
        #region Card Extend Slot 卡牌包 擴充格子
        /// <summary>
        /// Capacity is the base from level row 23 plus bought slots plus server extras, e.g. 40 + 5
        /// + 5 = 50.
        /// </summary>
        public int MaxCardSlot { get { return SBSettings.Level[23].Value(Level) + CardSlot + CardExtra; } }

        public bool CheckPacketNum(int add)
        {
            // Compares the count after adding against capacity, e.g. 48 held plus 3 new is 51 >
            // 50, so the not-enough-space message is shown and false is returned; exactly filling
            // the capacity is allowed.
            if ((Datas.PlayerData.GetPlayerNum + add) > MaxCardSlot)
            {
                CommonMessage.NotEnoughPacketSpace();
                return false;
            }
            return true;
        }
        #endregion 卡牌包 擴充格子

        public int EquipSlot { get; private set; }
        public int Jade1
        {
            get { return _jade1; }
            set
            {
                _jade1 = value;
                // Jade1 to Jade4 dispatch the new total, not a change.
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.JADE1, _jade1);
            }
        }
        public int Jade2
        {
            get { return _jade2; }
            set
            {
                _jade2 = value;
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.JADE2, _jade2);
            }
        }
        public int Jade3
        {
            get { return _jade3; }
            set
            {
                _jade3 = value;
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.JADE3, _jade3);
            }
        }
        public int Jade4
        {
            get { return _jade4; }
            set
            {
                _jade4 = value;
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.JADE4, _jade4);
            }
        }

        /// <summary>
        /// 秘術升段材料
        /// </summary>
        public int GradeupPearl
        {
            get { return _gradeupPearl; }
            set 
            { 
                _gradeupPearl = value;
                // Reported under GOLD_GLOVE, so listeners for this material subscribe to that
                // type.
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.GOLD_GLOVE, _gradeupPearl);
            }
        }
        public ValueObserver<int> SeasonTicket
        {
            get
            {
                return _seasonTicket;
            }
        }
        /// <summary>
        /// 征戰令數量
        /// </summary>
        public int WarFlag
        {
            get
            {
                return _war_flag;
            }
            set
            {
                _war_flag = value;
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.WAR_FLAG, _war_flag);
            }
        }
        /// <summary>
        /// 精英令數量
        /// </summary>
        public int EliteToken
        {
            get
            {
                return _elite_token;
            }
            set
            {
                _elite_token = value;
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.ELITE_TOKEN, _elite_token);
            }
        }

        public int ExplorePerSec { get; private set; }

        public int Explore
        {
            get
            {
                return _explore;
            }
            set
            {
                // Unlike stamina, no clamp is applied here, and the event fires before the cap
                // check.
                _explore = value;
                UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.EXPLORE, _explore);

                // Only exact equality with ExploreMax stops the countdown by setting it to 0; the
                // nested setter then just raises EXPLORE_EXTRA_TIME.
                if (_explore == ExploreMax)
                {
                    ExploreDuration = 0;
                }
            }
        }

        public int ExploreMax { get; private set; }

        public int ExploreDuration
        {
            get
            {
                return _exploreDuration;
            }
            set
            {
                // Explore regenerates differently from the other resources: the timer only
                // decrements a positive ExploreDuration and never restarts it from 0, so this
                // setter reloads the countdown itself.
                _exploreDuration = value;

                // Reaching 0 below the cap adds one point. With Explore 2 and cap 5, Explore
                // becomes 3 and the countdown is written straight to ExplorePerSec, which bypasses
                // the setter so no second increment runs. Going from 4 to 5, the Explore setter
                // zeroes the countdown, and it stays idle until StationData restarts it.
                if (_exploreDuration == 0 && Explore < ExploreMax)
                {
                    Explore += 1;

                    UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.EXPLORE_EXTRA_TIME);

                    if (Explore < ExploreMax)
                    {
                        _exploreDuration = ExplorePerSec;
                    }
                }
                else
                {
                    UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.EXPLORE_EXTRA_TIME);
                }
            }
        }
        #endregion

        /// <summary>
        /// 根據類型取得自己所擁有的貨幣數
        /// </summary>
        public int GetOwnCurrency(ResourceItemType type)
        {
            // Only the seven listed types are looked up; Money, stamina and every other type
            // return 0 instead of failing.
            switch (type)
            {
                case ResourceItemType.JADE1:
                    return _jade1;
                case ResourceItemType.JADE2:
                    return _jade2;
                case ResourceItemType.JADE3:
                    return _jade3;
                case ResourceItemType.JADE4:
                    return _jade4;
                case ResourceItemType.WAR_FLAG:
                    return _war_flag;
                case ResourceItemType.GOLD:
                    return _gold;
                case ResourceItemType.ELITE_TOKEN:
                    return _elite_token;
                default:
                    break;
            }
            return 0;
        }

        public void Clear()
        {
            // Undoes what SetData registers, the timer keyed on this object and the app-restore
            // hook, and drops every UserEvent listener.
            TimerEx.RemoveTimer(this);
            ApplicationEx.OnAppRestore -= this.ResetTimeData;
            UserEvent.RemoveAllCallbacks();
        }

        /// <summary>
        /// 回復(減少)體力等資源資料
        /// </summary>
        public void ResetTimeData()
        {
            // When not connected, nothing is requested and the local counts are kept as they are.
            if (NetManager.IsConnectToServer())
            {
                CoroutineEx.StartCoroutine(UpdateUserResources());
            }
        }
        private IEnumerator UpdateUserResources()
        {
            // Requests the stamina, seal, food, monthly payment and explore entries in one RID10
            // call.
            RID10Request req = new RID10Request("stamina", "seal", "food", "monthly_payment", "explore");
            yield return NetManager.Send(req);

            DebugEx.Log("恢復玩家資源: [status:", req.Status, "data:", req.Result.ToString(), "]");
            
            if (req.Status == 0)
            {
                foreach (Json res in req.Result)
                {
                    switch ((ResourceItemType)(int)res[0])
                    {
                        case ResourceItemType.STAMINA:
                            // The server sends absolute counts. Each regenerating resource is
                            // rewritten as its difference from the local value before the list
                            // goes to AddResourceItemsFromServer, e.g. a server 57 with a local 50
                            // becomes 7. Entries of other types, including the monthly payment,
                            // pass through unchanged.
                            res[1] = (int)res[1] - Stamina;
                            break;
                        case ResourceItemType.SEAL:
                            res[1] = (int)res[1] - Seal;
                            break;
                        case ResourceItemType.FOOD:
                            res[1] = (int)res[1] - Food;
                            break;
                        case ResourceItemType.EXPLORE:
                            res[1] = (int)res[1] - Explore;
                            break;
                    }
                }

                ResourceManager.AddResourceItemsFromServer(req.Result);
            }
            else
            {
                MainControl.ShowNetErrorMsg("收到rid10錯誤回傳資料: status:" + req.Status + "data:" + req.Result.ToString());
            }
        }

        public void SetData(Json data)
        {
            Id = data["id"].StringValue;
            NickName = data["nickname"].StringValue;
            Sex = data["sex"].IntValue;
            Assistant = data["assistant"].IntValue;
            Captain = data["captain"].IntValue;
            Logo = data["logo"].IntValue;

            // Level is set through its setter, so the LEVEL and PACKET events fire while loading.
            Level = data["level"].IntValue;
            LoginDay = data["login_day"].IntValue;

            NewbieState = data["newbie_state"];

            // A corps_id of 0 means the player belongs to no corps.
            Datas.CorpsData.SetDoesJoin(data["corps_id"].IntValue == 0 ? false : true);
            // The intervals and the explore cap must be read before the timer starts, because its
            // callback restarts the countdowns from them.
            ExploreMax = SBSettings.Const[6050].Value.IntValue;
            _sealPerSec = SBSettings.Const[19].Value.IntValue;
            _staminaPerSec = SBSettings.Const[20].Value.IntValue;
            _foodPerSec = SBSettings.Const[132].Value.IntValue;
            ExplorePerSec = SBSettings.Const[6051].Value.IntValue;
            // Registers the repeating callback keyed on this object, which Clear removes with
            // TimerEx.RemoveTimer(this).
            TimerEx.OnTimer(this, 1, x =>
            {
                // Stamina, seal and food count down while positive and restart from their interval
                // on the call after reaching 0, so at the cap they keep cycling without adding
                // points; the VIP and explore countdowns only decrement and stop at 0.
                if (StaminaDuration > 0)
                {
                    StaminaDuration -= 1;
                }
                else if (StaminaDuration == 0)
                {
                    StaminaDuration = _staminaPerSec;
                }

                if (SealDuration > 0)
                {
                    SealDuration -= 1;
                }
                else if (SealDuration == 0)
                {
                    SealDuration = _sealPerSec;
                }

                if (FoodDuration > 0)
                {
                    FoodDuration -= 1;
                }
                else if (FoodDuration == 0)
                {
                    FoodDuration = _foodPerSec;
                }

                if (VipMonthDuration > 0)
                {
                    VipMonthDuration -= 1;
                }

                if (ExploreDuration > 0)
                {
                    ExploreDuration -= 1;
                }
            });

            // On restore from background, ResetTimeData resyncs the counts with the server.
            ApplicationEx.OnAppRestore += this.ResetTimeData;
        }
        public void SetExtraData(Json data)
        {
            // The extras raise StaminaMax, SealMax, FoodMax and MaxCardSlot; the dispatches with a
            // null payload make listeners redraw the values and countdowns that depend on those
            // caps.
            StaminaExtra = data["stamina"].IntValue;
            SealExtra = data["seal"].IntValue;
            FoodExtra = data["food"].IntValue;
            CardExtra = data["card"].IntValue;
            UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.FOOD, null);
            UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.SEAL, null);
            UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA, null);
            UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.FOOD_EXTRA_TIME, null);
            UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.SEAL_EXTRA_TIME, null);
            UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA_EXTRA_TIME, null);
        }


        public void AddGold(int buy)
        {
            Gold += buy;
        }
        public void SubtractGold(int spend)
        {
            // An overspend is logged and zeroes the balance, rather than subtracting part of it or
            // going negative.
            if (spend > Gold)
            {
                DebugEx.LogError("要扣的Gold超過了擁有的金額[ ", spend, " ]");
                Gold = 0;
                return;
            }
            Gold -= spend;
        }
        public void AddMoney(int buy)
        {
            Money += buy;
        }
        public void SubtractMoney(int spend)
        {
            if (spend > Money)
            {
                DebugEx.LogError("要扣的Money超過了擁有的金額[ ", spend, " ]");
                Money = 0;
                return;
            }
            Money -= spend;
        }

        //配上伺服器時使用
        public List<int> GetEnhanceItemIds()
        {
            List<int> ids = new List<int>();
            // Returns null rather than an empty list when the Json reports no key array; the
            // stored keys are converted back to ints.
            if (_enhanceItem.Keys == null)
            {
                return null;
            }
            for (int i = 0; i < _enhanceItem.Keys.Length; i++)
            {
                var value = System.Convert.ToInt32(_enhanceItem.Keys[i]);
                ids.Add(value);
            }
            return ids;
        }

        public int GetEnhanceItemNum(int id)
        {
            // Unknown ids count as 0.
            if (_enhanceItem.ContainsKey(id))
            {
                return _enhanceItem[id];
            }
            return 0;
        }

        public void AddEnhanceItem(int id, int value)
        {
            DebugEx.Log("AddEnhanceItem id = ", id, " [", value, " ]");
            // The first add stores the value and later adds accumulate, e.g. 3 then 2 leaves 5.
            if (!_enhanceItem.ContainsKey(id))
            {
                _enhanceItem[id] = value;
            } 
            else
            {
                _enhanceItem[id] = _enhanceItem[id] + value;
            }
        }

        #region === 新手教學引導 ===
        /// <summary>
        /// 教學進度狀態
        /// </summary>
        public Json NewbieState
        {
            get 
            {
                // Created lazily so that readers never get null through this property.
                if (_newbie_state == null) 
                {
                    _newbie_state = new Json();
                }
                return _newbie_state;
            }
            set 
            {
                _newbie_state = value;
            }
        }

        public bool hasTutorialStep(Guide.TutorialStep step)
        {
            bool result = false;
            // A step counts as done only when its entry equals 1, which is what addNewbieState
            // writes.
            if (NewbieState[(int)step] == 1)
            {
                result = true;
            }

            return result;

        }

        public void addNewbieState(int value)
        {
            _newbie_state[value] = 1;
        }
        #endregion

        public Guide.TutorialStep GuideMissionStep { get; set; }
    }
}
