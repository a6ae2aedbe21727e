/*
 * Shows the season record's per-player stat rows in an infinite list, for pitchers or for
 * fielders. OnEnable listens to the record's pitcher mode, and each mode change moves the listener
 * to the matching player list. Each list update stores the players, picks that mode's 15 titles
 * and tips, fills the name texts from the team roster and forces the list to redraw. SetRowData
 * then draws each stat row from the stored players, and WatchPlayerInfo opens a player card by
 * column. OnDisable drops all three listeners and the cached roster.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

using HeavyDutyInspector;
using Common;
using Common.Data;
using Common.Players;
using Common.Settings;
using Common.Settings.Tables;
using static Common.Data.SeasonData.RecordData;
using Engine.Utility;

public class SeasonRecordRecordPage : BasePage
{
    #region 顯示項目

    [Comment("玩家名稱")]
    public Text[] TxNames;

    [Comment("投手旗標")]
    public GameObject PitcherFlags;

    [Comment("野手旗標")]
    public GameObject FielderFlags;

    [Comment("數值列表內容")]
    public InfiniteLayoutGroup Content;

    #endregion

    #region 資料

    /// <summary>
    /// The first roster entry from the team cache, keyed by player id; element 0 of each player
    /// entry is the card source.
    /// </summary>
    private Json _teamData;
    private PlayerInfo[] _rowdatas = null;

    private string[] _title = null;
    private int[] _titleTip = null;

    private List<string> _playerIds = new List<string>();

    #region 投手數據項目列表

    /// <summary>
    /// Each title pairs with the tip string id at the same index, and the row index passed to
    /// SetRowData selects both.
    /// </summary>
    private static string[] PITCHER_TITLE =
        new string[] { "被壘", "防率", "勝投", "敗投", "救援", "三振", "保送", "責失", "局數", "被長", "得被", "被全", "暴投", "雙殺", "牽制", };
    private static int[] PITCHER_TITLE_TIP =
        new int[] { 66051, 66052, 66053, 66054, 66055, 66056, 66057, 66058, 66059, 66060, 66061, 66062, 66063, 66064, 66065 };

    #endregion

    #region 野手數據項目列表

    private static string[] FIELDER_TITLE =
        new string[] { "攻指", "打率", "打點", "安打", "全壘", "壘打", "盜壘", "壘率", "打數", "長率", "得打", "三振", "保送", "造誤", "失誤" };
    private static int[] FIELDER_TITLE_TIP =
        new int[] { 66151, 66152, 66153, 66154, 66155, 66156, 66157, 66158, 66159, 66160, 66161, 66162, 66163, 66164, 66165 };

    #endregion

    #endregion

    #region 資料 => 介面

    public void SetRowData(int index, GameObject go)
    {
        var item = go.GetComponent<EliteRecordPlayerRecordItem>();

        // 沒有數據表示資料尚未載入
        if (Datas.SeasonData.CurrentRecord == null)
        {
            // With no record loaded, rows show pitcher titles and tips without values.
            item.SetData(PITCHER_TITLE[index], SBSettings.String[PITCHER_TITLE_TIP[index]].Msg);
        }
        // 有數據項列表
        else if (_rowdatas != null && _rowdatas.Length > 0)
        {
            PlayerRecordsTable.Row valueLevelData;
            if (Datas.SeasonData.CurrentRecord.Type4.InPitcherMode.Value)
                valueLevelData = SBSettings.PlayerRecords.GetPitcherValue(index);
            else
                valueLevelData = SBSettings.PlayerRecords.GetFielderValue(index);

            List<float> Values = new List<float>();
            // There is one value per name column: column i reads stat index of player i. For
            // example, with 3 names and index 1, the values are the second stat of players 0, 1
            // and 2.
            for (int i = 0; i < TxNames.Length; i++)
                Values.Add(_rowdatas[i].Values[index]);
            item.SetData(_title[index], SBSettings.String[_titleTip[index]].Msg, Values.ToArray(), valueLevelData);
        }
        // 沒有數據列表則是空窗狀態
        else
        {
            item.SetData(_title[index], SBSettings.String[_titleTip[index]].Msg);
        }
    }

    #endregion

    #region UI EVENTS

    /// <summary>
    /// Toggle handlers: only a true value sets the mode, so switching a toggle off changes nothing,
    /// and the other toggle's true event sets the mode instead.
    /// </summary>
    public void GoPitcherMode(bool value)
    {
        if (Datas.SeasonData.CurrentRecord == null)
            return;

        if(value)
            Datas.SeasonData.CurrentRecord.Type4.InPitcherMode.Value = true;
    }
    public void GoFielderMode(bool value)
    {
        if (Datas.SeasonData.CurrentRecord == null)
            return;

        if (value)
            Datas.SeasonData.CurrentRecord.Type4.InPitcherMode.Value = false;
    }

    void OnEnable()
    {
        if (Datas.SeasonData.CurrentRecord == null)
            return;
        // Both list listeners are removed before one is added, so only the current mode's list can
        // overwrite _rowdatas and the titles.
        Datas.SeasonData.CurrentRecord.Type4.InPitcherMode.AddListener(this, delegate(bool isPitcherMode)
        {
            // 設定旗標
            PitcherFlags.SetActive(isPitcherMode);
            FielderFlags.SetActive(!isPitcherMode);

            // 清除野手投手模式轉換時的監聽
            Datas.SeasonData.CurrentRecord.Type4.Pitchers.RemoveAllListeners(this);
            Datas.SeasonData.CurrentRecord.Type4.Fielders.RemoveAllListeners(this);

            // 取得目前要監聽的物件
            ValueObserver<PlayerInfo[]> valueObserver =
                isPitcherMode ?
                Datas.SeasonData.CurrentRecord.Type4.Pitchers :
                Datas.SeasonData.CurrentRecord.Type4.Fielders;

            // 設定監聽
            valueObserver.AddListener(this, delegate(PlayerInfo[] v)
            {
                _rowdatas = v;
                _title = isPitcherMode ? PITCHER_TITLE : FIELDER_TITLE;
                _titleTip = isPitcherMode ? PITCHER_TITLE_TIP: FIELDER_TITLE_TIP;
                _playerIds.Clear();

                if (v != null && v.Length > 0)
                {
                    // Names come from the roster through player id, then card source, then
                    // PlayerBase name. Columns beyond the list length are blanked and get no id.
                    _teamData = Datas.SeasonData.TeamCache.GetTeam(Datas.SeasonData.CurrentRecord.Id, Datas.SeasonData.CurrentRecord.Me.Id)["roster"][0];

                    for(int i = 0; i < TxNames.Length; i++)
                    {
                        if (i >= v.Length)
                        {
                            TxNames[i].text = string.Empty;
                            continue;
                        }
                        string playerId = v[i].PlayerId;

                        _playerIds.Add(playerId);

                        // 透過 ID 找到球種
                        int cardSource = _teamData[playerId][0].IntValue;
                        // 取得除去技能的種類
                        PlayerBase player = new PlayerBase(cardSource);
                        TxNames[i].text = player.Name;
                    }     
                }
                else
                {                    
                    Array.ForEach(TxNames, t => { t.text = string.Empty; });
                }

                // Makes the list redraw its rows through SetRowData with the new players and
                // titles.
                Content.ForceUpdate();
            });
        });
    }

    #region 觀看玩家資訊

    /// <summary>
    /// index is the name column. Ids exist only for filled columns, so clicks on blank columns are
    /// ignored.
    /// </summary>
    public void WatchPlayerInfo(int index)
    {
        if (index >= _playerIds.Count)
            return;

        string playerId = _playerIds[index];
        
        if (string.IsNullOrEmpty(playerId))
            return;

        // Passes every shown id, the chosen one and the roster data to the card panel.
        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPId(_playerIds, playerId, _teamData, true));
    }
    #endregion

    void OnDisable()
    {
        if (Datas.SeasonData.CurrentRecord != null)
        {
            // Dropping the roster and ids makes WatchPlayerInfo do nothing until the next list
            // update.
            _teamData = null;
            _playerIds.Clear();
            Datas.SeasonData.CurrentRecord.Type4.InPitcherMode.RemoveAllListeners(this);
            Datas.SeasonData.CurrentRecord.Type4.Pitchers.RemoveAllListeners(this);
            Datas.SeasonData.CurrentRecord.Type4.Fielders.RemoveAllListeners(this);            
        }
    }
    
    #endregion
}
