/*
 * Shows the stat table of a team's listed players, switching between a pitcher view and a fielder
 * view. RefreshUI(team, record) stores both and starts a coroutine. The coroutine refreshes the
 * team cache if it has expired, writes the player names from the roster and then sets the row
 * count to ROW_COUNT. SetRowData fills each row by index from the same record. _currentType
 * selects the record block and the TITLES and TITLE_TIPS arrays, and _playerIds keeps ids in
 * TxNames order for WatchPlayerInfo.
 */
using Common;
using Common.Data;
using Common.Players;
using Common.Settings;
using Common.Settings.Tables;
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;

public class EliteRecordPlayerRecordPage : BasePage
{
    [Comment("玩家名稱", CommentType.Info)]
    public Text[] TxNames;
    [Comment("投手旗標", CommentType.Info)]
    public GameObject PitcherFlags;
    [Comment("野手旗標", CommentType.Info)]
    public GameObject FielderFlags;
    [Comment("數值列表內容", CommentType.Info)]
    public InfiniteLayoutGroup RecordItemContent;
    [Comment("按鈕名稱", CommentType.Info)]
    public FilterNamePanel FilterButton;

    /// <summary>
    /// The values double as indexes into _record, TITLES and TITLE_TIPS, so Pitcher must stay 0 and
    /// Fielder 1.
    /// </summary>
    enum PlayerRecordType { Pitcher, Fielder }
    static readonly int ROW_COUNT = 15;
    /// <summary>
    /// One inner array per PlayerRecordType, each with ROW_COUNT entries indexed by row.
    /// </summary>
    static string[][] TITLES = new[] {
        new[] { "被壘", "防率", "勝投", "敗投", "救援", "三振", "保送", "責失", "局數", "被長", "得被", "被全", "暴投", "雙殺", "牽制" },
        new[] { "攻指", "打率", "打點", "安打", "全壘", "壘打", "盜壘", "壘率", "打數", "長率", "得打", "三振", "保送", "造誤", "失誤" }
    };
    /// <summary>
    /// String table keys for the title tips, laid out like TITLES.
    /// </summary>
    static int[][] TITLE_TIPS = new[] {
        new[] { 66051, 66052, 66053, 66054, 66055, 66056, 66057, 66058, 66059, 66060, 66061, 66062, 66063, 66064, 66065 },
        new[] { 66151, 66152, 66153, 66154, 66155, 66156, 66157, 66158, 66159, 66160, 66161, 66162, 66163, 66164, 66165 }
    };

    SeasonTeamStruct _targetTeam;
    PlayerRecordType _currentType;
    /// <summary>
    /// Indexed as [type][player][column]: column 0 is the player id and column row+1 holds the
    /// value for stat row 'row'.
    /// </summary>
    Json _record;
    List<string> _playerIds = new List<string>();

    /// <summary>
    /// Each enable starts in the pitcher view with empty names and no rows until RefreshUI runs.
    /// </summary>
    void OnEnable()
    {
        TxNames.ForEach(t => t.text = string.Empty);
        PitcherFlags.SetActive(true);
        FielderFlags.SetActive(false);
        RecordItemContent.GetComponentsInChildren<EliteRecordPlayerRecordItem>().ForEach(r => r.Clear());
        RecordItemContent.ChildCount = 0;
        _currentType = PlayerRecordType.Pitcher;
    }

    public void OnClickType(Cyrevio.UI.TabButton button)
    {
        // The type comes from the button's name after its first six characters, so a tab named
        // with a six-character prefix followed by "1" selects Fielder.
        var index = int.Parse(button.name.Remove(0, 6));
        _currentType = (PlayerRecordType)index;
        StartCoroutine(RefreshUI());
    }

    public void RefreshUI(SeasonTeamStruct targetTeam, Json record)
    {
        // While the page is inactive the new team and record are not stored, so data passed while
        // hidden is dropped.
        if (!gameObject.activeSelf) { return; }
        _targetTeam = targetTeam;
        _record = record;
        StartCoroutine(RefreshUI());
    }

    IEnumerator RefreshUI()
    {
        if (!gameObject.activeSelf) { yield break; }

        PitcherFlags.SetActive(_currentType == PlayerRecordType.Pitcher);
        FielderFlags.SetActive(_currentType == PlayerRecordType.Fielder);

        var team = _targetTeam;
        // Waits for the team info request when the cached data has expired. If the cache still has
        // nothing afterwards, names and rows are left untouched.
        if (Datas.EliteData.TeamDataCache.IsExpire(team.Id)) {
            yield return StartCoroutine(EliteController.RequestTeamInfo(team.Id));
        }
        var teamDatas = Datas.EliteData.TeamDataCache.GetTeamData(team.Id);
        if (teamDatas == null) { yield break; }

        var playerDatas = _record[(int)_currentType];
        _playerIds.Clear();
        for (int i = 0; i < TxNames.Length; i++) {
            string pid = playerDatas[i][0].StringValue;
            _playerIds.Add(pid);
            // The roster lookup by player id gives the id passed to PlayerBase, which supplies the
            // display name.
            int cid = teamDatas["roster"][0][pid][0].IntValue;
            TxNames[i].text = new PlayerBase(cid).Name;
        }
        // Rows are requested only after the names and _playerIds are ready, since SetRowData reads
        // the same record by index.
        RecordItemContent.ChildCount = ROW_COUNT;
    }

    public void SetRowData(int index, GameObject go)
    {
        var item = go.GetComponent<EliteRecordPlayerRecordItem>();

        int t = (int)_currentType;
        string title = TITLES[t][index];
        string titleTip = SBSettings.String[TITLE_TIPS[t][index]].Msg;
        // Looked up even when there is no record, in which case it goes unused.
        var compareSettings = (_currentType == PlayerRecordType.Pitcher) ? SBSettings.PlayerRecords.GetPitcherValue(index) : SBSettings.PlayerRecords.GetFielderValue(index);

        if (_record == null) {
            item.SetData(title, titleTip);
        }
        else {
            var records = _record[t];
            List<float> data = new List<float>();
            for (int i = 0; i < TxNames.Length; i++) {
                // index + 1 skips the player id in column 0.
                data.Add(records[i][index + 1].FloatValue);
            }
            item.SetData(title, titleTip, data.ToArray(), compareSettings);
        }
    }

    public void WatchPlayerInfo(int index)
    {
        // Ignores clicks on a name slot that RefreshUI has not filled.
        if (index >= _playerIds.Count) { return; }
        string playerId = _playerIds[index];
        if (string.IsNullOrEmpty(playerId)) { return; }
        var teamDatas = Datas.EliteData.TeamDataCache.GetTeamData(_targetTeam.Id);
        // Whether the viewed team is the user's own is judged by matching the user's nickname to
        // the checked team's name.
        bool IsMyTeam = Datas.UserData.NickName == FilterButton.CheckedTeam.Name;
        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPId(_playerIds, playerId, teamDatas["roster"][0], IsMyTeam));
    }
}
