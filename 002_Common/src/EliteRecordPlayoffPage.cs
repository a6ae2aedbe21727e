/*
 * Draws the playoff bracket from a record keyed by round: round 0 holds four sets, round 1 two,
 * and round 2 the final. Each set is a pair of entries, home then away, and each entry holds a
 * 1-based team index, a win count and a won flag. RefreshUI fills PlayoffSets two slots per set.
 * When a later round has no set yet, it shows the winners of the two feeding sets from the round
 * before. Along the way it tracks how far the user's team got, picks the matching PRAISE_STRING,
 * and shows ChampionEffect once the final has a winner.
 */
using Common.Data;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;

public class EliteRecordPlayoffPage : BasePage
{
    [Comment("下方賀詞", CommentType.Info)]
    public Text TxPraise;
    /// <summary>
    /// Slots 0–7 hold round 0, 8–11 round 1, 12–13 round 2 and 14 the champion. Within each pair
    /// the even slot takes the home entry and the odd slot the away entry.
    /// </summary>
    [Comment("全部分組(順序:1>8>4>5>2>7>3>6>group2>1>2>3>4>group3>1>2>champion", CommentType.Info)]
    public EliteGamePlayoffSet[] PlayoffSets;
    [Comment("冠軍特效", CommentType.Info)]
    public GameObject ChampionEffect;

    enum ResultType { None, HomeWin, AwayWin }
    /// <summary>
    /// Indexed by the progress state computed in RefreshUI: 0 shows nothing, while 1, 2 and 3
    /// follow the rounds the user's team reached.
    /// </summary>
    static readonly string[] PRAISE_STRING = new[] { string.Empty, "恭喜\n進入前4強", "恭喜\n進入總決賽", "恭喜\n獲得冠軍" };

    SeasonTeamStruct[] _teamDatas;

    protected virtual void OnEnable()
    {
        TxPraise.text = string.Empty;
        PlayoffSets.ForEach(s => s.Hide());
        ChampionEffect.SetActive(false);
    }

    public virtual void RefreshUI(SeasonTeamStruct[] teamDatas, Json record)
    {
        if (!gameObject.activeSelf) { return; }
        PlayoffSets.ForEach(s => s.Hide());
        _teamDatas = teamDatas;

        // Progress of the user's team: the index of the last round it appears in, 2 for playing
        // the final and 3 for winning it.
        int state = 0;
        if (record != null) {

            // Seven passes, one per set: i 0–6 map to round 0 sets 0–3, i 8–10 to round 1 sets
            // 0–1, and i 12 to round 2 set 0. For example, i = 10 gives teamIndex 1 and setIndex
            // 1.
            for (int i = 0; i < 14; i += 2) {

                int teamIndex = (i < 8) ? 0 : ((i < 12) ? 1 : 2);
                int setIndex = (i < 8) ? Mathf.FloorToInt(i / 2) : ((i < 12) ? Mathf.FloorToInt((i - 8) / 2) : 0);

                if (record.ContainsKey(teamIndex) && record[teamIndex].ContainsKey(setIndex)) {
                    var set = record[teamIndex][setIndex];
                    var resultType = GetSetResult(set);
                    SetPlayoffSetData(PlayoffSets[i], set[0], resultType);
                    SetPlayoffSetData(PlayoffSets[i + 1], set[1], resultType);
                    // Later rounds come later in the loop, so the deepest round the user's team
                    // played overwrites the earlier ones.
                    if (HasMyTeamJoin(set)) { state = teamIndex; }
                }
                else if (i >= 8) {
                    // The round is not recorded yet. Set s of a round is fed by sets 2s and 2s+1
                    // of the round before, so for i = 10 the slots show the winners of round 0
                    // sets 2 and 3.
                    Json prevSet0 = null;
                    if (record.ContainsKey(teamIndex - 1) && record[teamIndex - 1].ContainsKey(setIndex*2)) {
                        prevSet0 = record[teamIndex - 1][setIndex * 2];
                        SetPrevWinPlayoffSetData(PlayoffSets[i], prevSet0);
                    }
                    Json prevSet1 = null;
                    if (record.ContainsKey(teamIndex - 1) && record[teamIndex - 1].ContainsKey(setIndex*2+1)) {
                        prevSet1 = record[teamIndex - 1][setIndex*2 + 1];
                        SetPrevWinPlayoffSetData(PlayoffSets[i + 1], prevSet1);
                    }
                    // Winning into a round that has no set yet still counts as reaching it.
                    if (IsMyTeamWin(prevSet0) || IsMyTeamWin(prevSet1)) { state = teamIndex; }
                }
            }

            if (record.ContainsKey(2)) {
                // Slot 14 shows only the final's winner; the two finalists come from the i = 12
                // pass.
                var championSet = record[2][0];
                var resultType = SetPrevWinPlayoffSetData(PlayoffSets[14], championSet);
                if (resultType != ResultType.None) {
                    if (ChampionEffect != null) { ChampionEffect.SetActive(true); }

                    // Playing the final gives 2 and winning it gives 3; being in the final before
                    // it has a result also gives 2.
                    if (HasMyTeamJoin(championSet)) {
                        if (IsMyTeamWin(championSet)) { state = 3; }
                        else { state = 2; }
                    }
                }
                else if (HasMyTeamJoin(championSet)) { state = 2; }
            }
        }
        if (TxPraise != null) { TxPraise.text = PRAISE_STRING[state]; }
    }

    /// <summary>
    /// The home flag is checked first, so if both entries are flagged as won, the set counts as
    /// HomeWin. If neither is flagged, the set is still undecided.
    /// </summary>
    ResultType GetSetResult(Json setData)
    {
        var homeData = setData[0];
        bool homeWin = homeData[2].BoolValue;
        var awayData = setData[1];
        bool awayWin = awayData[2].BoolValue;
        return (homeWin) ? ResultType.HomeWin : ((awayWin) ? ResultType.AwayWin : ResultType.None);
    }

    /// <summary>
    /// A negative winCount means the count is read from the entry's second field; callers that show
    /// only an advancing winner pass 0. The slot is marked finished whenever resultType is not
    /// None.
    /// </summary>
    void SetPlayoffSetData(SeasonPlayoffSet setItem, Json playoffData, ResultType resultType, int winCount = -1)
    {
        int teamIndex = playoffData[0].IntValue - 1;
        var team = _teamDatas[teamIndex];
        bool isHomePlayoff = playoffData[2].BoolValue;
        winCount = (winCount < 0) ? playoffData[1].IntValue : winCount;
        setItem.SetData(string.Empty, team.Id, team.CaptainId, team.Name, winCount, isHomePlayoff, resultType != ResultType.None);
    }

    /// <summary>
    /// Hides the slot while the set is undecided. Otherwise it shows the winning side with zero
    /// wins and no finished mark, then returns the result for callers that need it.
    /// </summary>
    ResultType SetPrevWinPlayoffSetData(SeasonPlayoffSet setItem, Json setData)
    {
        var resultType = GetSetResult(setData);
        switch (resultType) {
            case ResultType.None:
                setItem.Hide();
                break;
            case ResultType.HomeWin:
                SetPlayoffSetData(setItem, setData[0], ResultType.None, 0);
                break;
            case ResultType.AwayWin:
                SetPlayoffSetData(setItem, setData[1], ResultType.None, 0);
                break;
        }
        return resultType;
    }

    bool IsMyTeamWin(Json setData)
    {
        // A null set, as left when a feeding set is absent, counts as no win.
        if (setData == null) { return false; }
        var homeData = setData[0];
        int homeIndex = homeData[0].IntValue - 1;
        string homeTeamId = _teamDatas[homeIndex].Id;
        bool homeWin = homeData[2].BoolValue;
        var awayData = setData[1];
        int awayIndex = awayData[0].IntValue - 1;
        string awayTeamId = _teamDatas[awayIndex].Id;
        bool awayWin = awayData[2].BoolValue;
        // The user's team is found by comparing the user's id with team ids.
        string myTeamId = Datas.UserData.Id;
        return (homeTeamId == myTeamId && homeWin) || (awayTeamId == myTeamId && awayWin);
    }

    bool HasMyTeamJoin(Json setData)
    {
        var homeData = setData[0];
        int homeIndex = homeData[0].IntValue - 1;
        string homeTeamId = _teamDatas[homeIndex].Id;
        var awayData = setData[1];
        int awayIndex = awayData[0].IntValue - 1;
        string awayTeamId = _teamDatas[awayIndex].Id;
        string myTeamId = Datas.UserData.Id;
        return homeTeamId == myTeamId || awayTeamId == myTeamId;
    }
}
