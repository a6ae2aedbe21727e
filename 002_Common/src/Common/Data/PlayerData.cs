/*
 * Holds the player's card collection, keyed by player id, along with per-team arrays of hitter,
 * fielder and pitcher ids and one officer list shared by all teams. SetData loads the collection
 * and the current team from a server reply, then passes the lineups through the update methods,
 * which check them against the collection and blank out any id it lacks. Lineup edits, stat resets
 * and card additions or removals change these same Json objects in place, and RemovePlayer runs
 * the lineup checks again so a deleted card drops out of every team. Card additions and removals
 * notify listeners through the user-data event, while team changes and card-info updates go
 * through PlayerEvent. A countdown timer starts a status request that sets StatusId and ExpectId
 * on each returned card.
 */
using UnityEngine;
using System.Collections;
using Common.EnhanceItem.Enums;
using Common.Players;
using System.Collections.Generic;
using Engine.Utility;

/// <summary>
/// 玩家球員資料
/// </summary>
namespace Common.Data
{
    public class PlayerData : IGameDatas
    {
        public PlayerData()
        {   
            PlayerEvent = new global::UpdatePlayerData.Event.UpdatePlayerDataEvent();

            // Each lineup array gets one slot per team, and all slots start empty, so ContainsTeam
            // reports false for a team until all three of its lineups are filled.
            Hitters    = new JsonArray(new Json[GameDefine.TEAM_NUMBER]);
            Fielders   = new JsonArray(new Json[GameDefine.TEAM_NUMBER]);
            Pitchers   = new JsonArray(new Json[GameDefine.TEAM_NUMBER]);
            // Officers is a single array of OFFICE_NUMBER empty-string slots, and
            // GetTargetTeamContent returns this same object whichever team is asked for.
            Officers   = new Json();
            Officers.IsArray = true;
            for (int i = 0; i < GameDefine.OFFICE_NUMBER; i++)
                Officers[i] = string.Empty;
        }

        /// <summary>
        /// 玩家資料更動
        /// </summary>
        public UpdatePlayerData.Event.UpdatePlayerDataEvent PlayerEvent { get; private set; }

        /// <summary>
        /// 清除所有資料(結束遊戲)
        /// </summary>
        public void Clear()
        {
            // Clear stops the countdown started by DoCountTimeUpdatStatus and drops the
            // PlayerEvent listeners, but leaves the card collection and the lineups in place.
            TimerEx.RemoveTimer(this);
            PlayerEvent.RemoveAllCallbacks();
        }

        /// <summary>
        /// 的目前這隻隊伍號碼
        /// </summary>
        int _currectTeamNum = 0;
        /// <summary>
        /// 所有球員資料
        /// </summary>
        Json _allPlayers;
        /// <summary>
        /// 打者ID陣列
        /// </summary>
        public JsonArray Hitters;
        /// <summary>
        /// 野手ID陣列
        /// </summary>
        public JsonArray Fielders;
        /// <summary>
        /// 投手ID陣列
        /// </summary>
        public JsonArray Pitchers;
        /// <summary>
        /// 所屬職員
        /// </summary>
        public Json Officers;

        /// <summary>
        /// 目前球員總數
        /// </summary>
        public int GetPlayerNum { get { return _allPlayers == null ? 0 : _allPlayers.Count; } }
        /// <summary>
        /// 目前球隊伍號碼 TEAM_NUMBER
        /// </summary>
        public int CurrectTeamNum { get { return _currectTeamNum; } set { _currectTeamNum = value; PlayerEvent.DispatchCallback(UpdatePlayerData.Event.UpdatePlayerDataType.UPDATE_TEAM_NUM); } }
        /// <summary>
        /// 玩家所有球員
        /// </summary>
        public Json AllPlayers { get { return _allPlayers; } }
        
        /// <summary>
        /// All Player Ids
        /// </summary>
        public string[] AllPIDs { get { return _allPlayers.Keys; } }

        /// <summary>
        /// 取得ResultInfo傳過來的資料
        /// </summary>
        public void SetData(Json data)
        {
            // The reply's "r" array is read by position: 0 is the card map keyed by player id, 1
            // the hitters, 2 the fielders and 3 the pitchers. The map must be stored first,
            // because the update methods below look each id up in it.
            _allPlayers = data["r"][0];
            // "b" is one-based while the lineup arrays are zero-based, so b = 2 selects index 1.
            // The field is written directly here, so the UPDATE_TEAM_NUM event that the
            // CurrectTeamNum setter sends is not dispatched.
            _currectTeamNum = data["b"].IntValue - 1;

            UpdateHittersTeamData(data["r"][1], _currectTeamNum);
            UpdateFieldersTeamData(data["r"][2], _currectTeamNum);
            // Pitchers are stored as received, without the count and id checks that
            // UpdatePitchersTeamData applies.
            Pitchers[_currectTeamNum] = data["r"][3];

            DebugEx.Log("目前的組別 : ", (_currectTeamNum + 1));
            DebugEx.Log("目前的棒次 : ", Hitters[_currectTeamNum].ToString());
            DebugEx.Log("目前的野手 : ", Fielders[_currectTeamNum].ToString());
            DebugEx.Log("目前的投手 : ", Pitchers[_currectTeamNum].ToString());
        }

        /// <summary>
        /// A team counts as present only when its hitter, fielder and pitcher lineups are all set;
        /// officers play no part in this test.
        /// </summary>
        public bool ContainsTeam(int teamIndex) {
            if (Hitters[teamIndex] == null ||
                Fielders[teamIndex] == null ||
                Pitchers[teamIndex] == null) 
                    return false;
            return true;
        }
        
        /// <summary>
        /// 更新棒次資料
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        public void UpdateHittersTeamData (Json data, int index) {
            // A team index out of range is ignored without any log, and every lineup stays
            // unchanged.
            if (index < 0 || index >= GameDefine.TEAM_NUMBER)
                return;

            // 防呆: 陣列數目錯地
            if (data.Count != GameDefine.HITTER_NUMBER)
            {
                // An array of the wrong size is rejected as a whole, so the team keeps its
                // previous batting order.
                DebugEx.LogError("Hitters的陣列資料數目錯誤 :", data.Count);
                return;
            }

            // 防呆: 空字串的情況
            for (int i = 0; i < GameDefine.HITTER_NUMBER; i++) {
                // Each slot whose id has no entry in the card collection is overwritten with an
                // empty string in the caller's own Json, which is then stored. A removed card
                // therefore leaves a blank slot, and later hitters do not move up.
                if (_allPlayers[data[i].StringValue] == null) {
                    DebugEx.Log("Hitters有不存在的卡片(自動補空字串) Index: ", i);
                    data[i] = string.Empty;
                }
            }

            Hitters[index] = data;
        }

        /// <summary>
        /// 更新野手資料
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public void UpdateFieldersTeamData (Json data, int index) {
            // Fielders get no count check. Their slots are keyed 1 through FIELDERS_NUMBER rather
            // than from 0, and a missing key is added as an empty string.
            if (index < 0 || index >= GameDefine.TEAM_NUMBER)
                return;

            // 防呆: 空值
            for (int i = 1; i <= GameDefine.FIELDERS_NUMBER; i++) {
                if (data[i] == null) {
                    DebugEx.Log("Fielders有漏號(自動補空字串) Index: ", i);
                    // Writes use the string key i.ToString(), so slot 3 is written under "3",
                    // while the reads above use the integer i.
                    data[i.ToString()] = string.Empty;
                } else if (_allPlayers[data[i].StringValue] == null) {
                    DebugEx.Log("Fielders有不存在的卡片(自動補空字串) Index: ", i);
                    data[i.ToString()] = string.Empty;
                }
            }
            
            Fielders[index] = data;
        }

        /// <summary>
        /// 更新投手資料
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public void UpdatePitchersTeamData (Json data, int index) {
            // Follows the same rules as the hitter update: an index out of range is ignored and a
            // wrong count keeps the old lineup.
            if (index < 0 || index >= GameDefine.TEAM_NUMBER)
                return;

            // 防呆: 陣列數目錯地
            if (data.Count != GameDefine.PITCHER_NUMBER)
            {
                DebugEx.LogError("Pitchers的陣列資料數目錯誤 :", data.Count);
                return;
            }

            // 防呆: 空字串的情況
            for (int i = 0; i < GameDefine.PITCHER_NUMBER; i++) {
                // Pitcher ids missing from the collection become empty strings in place, so every
                // remaining pitcher keeps its zero-based slot.
                if (_allPlayers[data[i].StringValue] == null) {
                    DebugEx.Log("Pitchers有不存在的卡片(自動補空字串) Index: ", i);
                    data[i] = string.Empty;
                }
            }
            
            Pitchers[index] = data;
        }

        /* 球員操作 */
        /// <summary>
        /// 打者換位置
        /// </summary>
        public bool ExChangeHitter(int index1, int index2, int teamIndex) {
            
            // Swaps two slots of one team's batting order in place. It returns false only when
            // that team has no batting order, and it dispatches no PlayerEvent.
            var member = Hitters[teamIndex];
            if (member != null)
            {
                var temp = (string)member[index1];
                member[index1] = member[index2];
                member[index2] = temp;

                DebugEx.Log(member.ToString());
                return true;
            }

            DebugEx.LogWarning("ExChangeHitter : hitter is null");

            return false;
        }
        /// <summary>
        /// 打者將 PlayerID指派至Index位置
        /// </summary>
        public bool SetHitter(int index, string playerID, int teamIndex) {
            // Overwrites one slot without checking that playerID is in the collection or already
            // sits in another slot, so the same id can fill two slots.
            var member = Hitters[teamIndex];
            if (member != null)
            {
                member[index] = playerID;
                return true;
            }

            DebugEx.LogWarning("SetHitter : hitter is null");

            return false;
        }
        /// <summary>
        /// 野手換位置
        /// </summary>
        public bool ExChangeFielder(int index1, int index2, int teamIndex) {
            // Fielder slots are keyed from 1, the same positions that GetFieldersIndexByPlayerId
            // returns.
            var member = Fielders[teamIndex];
            if (member != null)
            {
                var temp = (string)member[index1];
                member[index1] = member[index2];
                member[index2] = temp;

                DebugEx.Log(member.ToString());
                return true;
            }

            DebugEx.LogWarning("ExChangeFielder : fielder is null");

            return false;
        }
        /// <summary>
        /// 野手將 PlayerID指派至Index位置
        /// </summary>
        public bool SetFielder(int index, string playerID, int teamIndex)
        {
            // The same one-based slot keys apply when assigning a fielder directly.
            var member = Fielders[teamIndex];
            if (member != null)
            {
                member[index] = playerID;
                return true;
            }

            DebugEx.LogWarning("SetFielder : fielder is null");
             
            return false;
        }
        /// <summary>
        /// 投手換位置
        /// </summary>
        public bool ExChangePitcher(int index1, int index2, int teamIndex)
        {
            // Pitcher slots are zero-based, matching GetPitchersIndexByPlayerId.
            var member = Pitchers[teamIndex];
            if (member != null)
            {
                var temp = (string)member[index1];
                member[index1] = member[index2];
                member[index2] = temp;

                DebugEx.Log(member.ToString());
                return true;
            }

            DebugEx.LogWarning("ExChangePitcher : pitcher is null");

            return false;
        }
        /// <summary>
        /// 投手將 PlayerID指派至Index位置
        /// </summary>
        public bool SetPitcher(int index, string playerID, int teamIndex)
        {
            // Assigns without any membership check, like SetHitter and SetFielder.
            var member = Pitchers[teamIndex];
            if (member != null)
            {
                member[index] = playerID;
                return true;
            }

            DebugEx.LogWarning("SetPitcher : pitcher is null");

            return false;
        }
        /// <summary>
        /// 會員目標組別的 打者,野手,投手 陣列
        /// </summary>
        public Json GetTargetTeamContent(int targetTeam) {

            // Returns null unless hitters, fielders and pitchers are all set for that team.
            if (!ContainsTeam(targetTeam))
                return null;

            // The result is an array in a fixed order: 0 hitters, 1 fielders, 2 pitchers, 3 the
            // shared officer list.
            Json temp       = new Json();
            temp.IsArray    = true;
            temp[0]         = Hitters[targetTeam];
            temp[1]         = Fielders[targetTeam];
            temp[2]         = Pitchers[targetTeam];
            temp[3]         = Officers;
            return temp;
        }


        /// <summary>
        /// 該球員是否正在上場
        /// </summary>
        public bool IsStart(string playerId)
        {
            // Only the current team's fielders and pitchers are checked, so a player who appears
            // only in the batting order counts as not starting.
            return IsCurrectFielderTeam(playerId) || IsCurrectPitcherTeam(playerId);
        }
        /// <summary>
        /// 該球員是否正在上場(野手)
        /// </summary>
        public bool IsCurrectFielderTeam(string playerId)
        {
            // Fielder slots are read from 1 up to Count, and the current team's fielder lineup
            // must already be set.
            for (int i = 1; i <= Fielders[_currectTeamNum].Count; i++)
            {
                if (playerId.Equals((string)Fielders[_currectTeamNum][i]))
                    return true;
            }

            return false;
        }
        /// <summary>
        /// 該球員是否正在上場(投手)
        /// </summary>
        public bool IsCurrectPitcherTeam(string playerId)
        {
            // Pitcher slots are read from 0 to Count minus 1 in the current team.
            for (int i = 0; i < Pitchers[_currectTeamNum].Count; i++)
            {
                if (playerId.Equals((string)Pitchers[_currectTeamNum][i]))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the one-based fielder slot holding playerId, with the first match winning. It
        /// returns -1 when the team has no fielder lineup or the id is not there.
        /// </summary>
        public int GetFieldersIndexByPlayerId(int teamIndex, string playerId)
        {
            var targetTeam = Fielders[teamIndex];
            if (targetTeam != null)
            {
                for (int i = 1; i <= targetTeam.Count; i++)
                {
                    if (playerId.Equals((string)targetTeam[i]))
                        return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the zero-based pitcher slot, or -1 when the team has no pitcher lineup or the id
        /// is absent.
        /// </summary>
        public int GetPitchersIndexByPlayerId(int teamIndex, string playerId)
        {
            var targetTeam = Pitchers[teamIndex];
            if (targetTeam != null)
            {
                for (int i = 0; i < targetTeam.Count; i++)
                {
                    if (playerId.Equals((string)targetTeam[i]))
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the zero-based batting slot, or -1 when the team has no batting order or the id
        /// is absent.
        /// </summary>
        public int GetHittersIndexByPlayerId(int teamIndex, string playerId)
        {
            var targetTeam = Hitters[teamIndex];
            if (targetTeam == null)
                return -1;

            for (int i = 0; i < targetTeam.Count; i++)
            {
                if (playerId.Equals((string)targetTeam[i]))
                    return i;
            }

            return -1;
        }

        public PlayerDB GetPlayerByPlayerId(string playerId)
        {
            // Returns null for an id that is not in the collection; otherwise each call builds a
            // new PlayerDB over that id's record.
            if (!_allPlayers.ContainsKey(playerId))
                return null;

            return new PlayerDB(playerId, _allPlayers[playerId]);
        }

        public TotalPlayerData GetTotalPlayerDataByTeamID(int teamId)
        {
            // Collects fielders first and then pitchers, skipping any id the collection lacks.
            // Hitters are not included, and a player listed in both lineups is added twice.
            var members = new List<PlayerDB>();

            var fieldersArr = Fielders[teamId];
            if (fieldersArr != null)
            {
                for (int i = 1; i <= fieldersArr.Count; i++)
                {
                    var pid = fieldersArr[i].StringValue;
                    if (AllPlayers.ContainsKey(pid))
                    {
                        var target = new PlayerDB(pid, AllPlayers[pid]);
                        members.Add(target);
                    }
                }
            }
            var pitchersArr = Pitchers[teamId];
            if (pitchersArr != null)
            {
                for (int i = 0; i < pitchersArr.Count; i++)
                {
                    var pid = pitchersArr[i].StringValue;
                    if (AllPlayers.ContainsKey(pid))
                    {
                        var target = new PlayerDB(pid, AllPlayers[pid]);
                        members.Add(target);
                    }
                }
            }
            return new TotalPlayerData(members.ToArray());
        }

        /// <summary>
        /// 重新給球員轉生次數
        /// </summary>
        public bool ResetPlayerBorn(string playerId, int born )
        {
            // The rebirth count is written to record position 13; the sibling methods below write
            // level to 12, experience to 11, evolution base to 18 and potential to 22.
            if (_allPlayers.ContainsKey(playerId))
            {
                _allPlayers[playerId][13] = born;
                return true;
            }

            DebugEx.LogError("找不到要重新設定G等級的卡片[ ", playerId, " ]");
            return false;
        }
        /// <summary>
        /// 重新給球員等級
        /// </summary>
        public bool ResetPlayerLevel(string playerId, int level)
        {
            if (_allPlayers.ContainsKey(playerId))
            {
                _allPlayers[playerId][12] = level;
                return true;
            }

            DebugEx.LogError("找不到要重新設定等級的卡片[ ", playerId, " ]");
            return false;
        }

        public bool ResetPlayerExp(string playerId, int exp)
        {
            if (_allPlayers.ContainsKey(playerId))
            {
                _allPlayers[playerId][11] = exp;

                return true;
            }

            DebugEx.LogError("找不到要重新設定經驗值的卡片[ ", playerId, " ]");
            return false;
        }

        /// <summary>
        /// 設定選手轉生條件之保底值
        /// </summary>
        public bool ResetPlayerEvolutionBase(string playerId, int evBase)
        {
            if (_allPlayers.ContainsKey(playerId))
            {
                // Only the upper bound is clamped: 150 is stored as 100 and 80 as 80, while a
                // negative value is stored unchanged.
                _allPlayers[playerId][18] = (evBase > 100 ? 100 : evBase);
                return true;
            }

            DebugEx.LogError("找不到要重新設定轉生保底的卡片[ ", playerId, " ]");
            return false;
        }

        /// <summary>
        /// 重新給成長度
        /// </summary>
        public bool ResetPlayerPotential(string playerId, int potential)
        {
            if (_allPlayers.ContainsKey(playerId))
            {
                _allPlayers[playerId][22] = potential;
                return true;
            }

            DebugEx.LogError("找不到要重新設定成長度的卡片[ ", playerId, " ]");
            return false;
        }


        /// <summary>
        /// 重新給球員技力敏精強化強度
        /// </summary>
        public bool AddPlayerAbility(string playerId, EnhanceItemAbility ability, int value)
        {
            if (_allPlayers.ContainsKey(playerId))
            {
                // Each ability maps to a fixed record slot: CONTACT 2, POWER 3, AGILITY 4, MENTAL
                // 5. For example, a stored 5 with value 3 becomes 8. Any other ability value
                // changes nothing but still returns true.
                switch (ability)
                {
                    case EnhanceItemAbility.CONTACT:
                        _allPlayers[playerId][2] = (int)_allPlayers[playerId][2] + value;
                        break;
                    case EnhanceItemAbility.POWER:
                        _allPlayers[playerId][3] = (int)_allPlayers[playerId][3] + value;
                        break;
                    case EnhanceItemAbility.AGILITY:
                        _allPlayers[playerId][4] = (int)_allPlayers[playerId][4] + value;
                        break;
                    case EnhanceItemAbility.MENTAL:
                        _allPlayers[playerId][5] = (int)_allPlayers[playerId][5] + value;
                        break;
                }
                return true;
            }

            DebugEx.LogError("找不到要增加卡片技(2)力(3)敏(4)精(5)強化強度的卡片[ ", playerId, " ]");
            return false;
        }

        /// <summary>
        /// 重新給球員技力敏精強化強度
        /// </summary>
        public bool SubtractPlayerAbility(string playerId, EnhanceItemAbility ability, int value)
        {
            if (_allPlayers.ContainsKey(playerId))
            {
                // Mirrors AddPlayerAbility with no lower limit, so a stored 2 minus 5 becomes -3.
                switch (ability)
                {
                    case EnhanceItemAbility.CONTACT:
                        _allPlayers[playerId][2] = (int)_allPlayers[playerId][2] - value;
                        break;
                    case EnhanceItemAbility.POWER:
                        _allPlayers[playerId][3] = (int)_allPlayers[playerId][3] - value;
                        break;
                    case EnhanceItemAbility.AGILITY:
                        _allPlayers[playerId][4] = (int)_allPlayers[playerId][4] - value;
                        break;
                    case EnhanceItemAbility.MENTAL:
                        _allPlayers[playerId][5] = (int)_allPlayers[playerId][5] - value;
                        break;
                }
                return true;
            }

            DebugEx.LogError("找不到要減少卡片技(2)力(3)敏(4)精(5)強化強度的卡片[ ", playerId, " ]");
            return false;
        }

        public bool ClearPlayerAbility(string playerId)
        {
            if (_allPlayers.ContainsKey(playerId))
            {
                // Sets all four ability slots to zero at once, whatever their earlier values were.
                _allPlayers[playerId][2] = 0;
                _allPlayers[playerId][3] = 0;
                _allPlayers[playerId][4] = 0;
                _allPlayers[playerId][5] = 0;
                return true;
            }

            DebugEx.LogError("找不到要減少卡片技(2)力(3)敏(4)精(5)強化強度的卡片[ ", playerId, " ]");
            return false;
        }

        /// <summary>
        /// 增加玩家卡片
        /// </summary>
        public bool AddPlayer(Json playerData)
        {
            // The incoming Json is a pair: position 0 is the player id and position 1 is its
            // record.
            string playerId = playerData[0].StringValue;
            if (!_allPlayers.ContainsKey(playerId))
            {
                _allPlayers[playerId] = playerData[1];

                // The user-data PACKET event fires only after a successful add; a duplicate id
                // leaves the existing record untouched.
                Datas.UserData.UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.PACKET);
                return true;
            }
            else
            {
                DebugEx.LogError("卡片已經存在[ ", playerId, " ]");
                return false;
            }
        }

        /// <summary>
        /// 增加玩家卡片
        /// </summary>
        public bool AddPlayer(PlayerDB player)
        {
            string playerId = player.PlayerId;
            if (!_allPlayers.ContainsKey(playerId))
            {
                // Unlike the Json overload, this overload also registers the card id with the book
                // data.
                _allPlayers[playerId] = player.DBData;

                Datas.UserData.UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.PACKET);
                Datas.BookData.AddCardId(player.CardId.ToString());
                return true;
            }
            else
            {
                DebugEx.LogError("卡片已經存在[ ", playerId, " ]");
                return false;
            }
        }

        /// <summary>
        /// 移除玩家卡片
        /// </summary>
        public bool RemovePlayer(string playerId)
        {
            // 這張卡存在
            if (_allPlayers.ContainsKey(playerId))
            {
                DebugEx.LogWarning("刪除的卡片 : ", playerId);
                // The count is logged before and after the removal to show that exactly one entry
                // was dropped.
                DebugEx.LogWarning("數量 : ", _allPlayers.Count);
                _allPlayers.Remove(playerId);
                DebugEx.LogWarning("數量 : ", _allPlayers.Count);
                // After the removal, the lineups of each complete team are parsed again from their
                // string form and passed back through the update methods. Any slot that held the
                // removed id then becomes an empty string, and teams missing a lineup are skipped.
                for (int i = 0; i < GameDefine.TEAM_NUMBER; i++) {
                    if (ContainsTeam(i)) 
                    {
                        UpdateHittersTeamData (Json.Parse((string)Hitters[i]), i);
                        UpdateFieldersTeamData(Json.Parse((string)Fielders[i]), i);
                        UpdatePitchersTeamData(Json.Parse((string)Pitchers[i]), i);
                    }
                }

                Datas.UserData.UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.PACKET);
                return true;
            }
            else
            {
                DebugEx.LogError("找不到要刪除的卡片[ ", playerId, " ]");
                return false;
            }
        }
        
        /// <summary>
        /// 通知UI更新卡片資料
        /// </summary>
        public void UpdateCardInfo(string playerId) {
            // Looks the id up without first checking that it exists, then sends the wrapped record
            // with the UPDATE_INFO event.
            var playerDB = new PlayerDB(playerId, AllPlayers[playerId]);
            PlayerEvent.DispatchCallback(UpdatePlayerData.Event.UpdatePlayerDataType.UPDATE_INFO, playerDB);
        }

        public void DoCountTimeUpdatStatus(int time)
        {
            // Removing first means a repeated call restarts the countdown instead of leaving two
            // timers on this object.
            TimerEx.RemoveTimer(this);
            TimerEx.OnTimer(this, 1.0f, (float x) => {

                // The closure captures time and decrements it on each callback. Starting from 2,
                // the callbacks see 2, 1 and then 0, and that third callback stops the timer and
                // starts the status request.
                if (time > 0)
                    time -= 1;
                else
                {
                    TimerEx.RemoveTimer(this);

                    // 要求更新狀態
                    CoroutineEx.StartCoroutine(UpdatePlayerStatusRequest());
                }
            
            });
        }

        private IEnumerator UpdatePlayerStatusRequest()
        {
            // 送出狀態請求
            var req = new RID66Request();
            // The coroutine waits for the send to finish before it reads Result and Status.
            yield return Engine.Net.NetManager.Send(req);

            if (req.Result == null)
            {
                DebugEx.LogError("rid66 is NULL");
                yield break;
            }

            DebugEx.Log("收到rid66回傳資料: status:", req.Status, "data:", req.Result.ToString());

            // A non-zero status shows a message from the settings string table and leaves every
            // card unchanged.
            if (req.Status != 0)
            {
                // 系統調整中
                CommonMessage.createOkUI( Common.Settings.SBSettings.String[16162].Msg );
            }
            else
            {
                // 更新選手狀態
                var data = req.Result["cards"];
                // Each key under "cards" is a player id whose value is read as an array: position
                // 0 gives StatusId and position 1 gives ExpectId.
                foreach (var pid in data.Keys)
                {
                    var updateData = data[pid];
                    updateData.IsArray = true;

                    // GetPlayerByPlayerId returns null for an id that is not in the collection,
                    // and the returned PlayerDB is a new wrapper around that id's record.
                    var player = Datas.PlayerData.GetPlayerByPlayerId(pid);
                    player.StatusId = (int)updateData[0];
                    player.ExpectId = (int)updateData[1];
                }
            }
        }
    }
}
