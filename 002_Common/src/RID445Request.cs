using Engine.Datas;
using Engine.Net;

/// <summary>
/// 西洋棋 -> AdTeamPointsPage.cs
/// 根據 refreshtime 回傳前時間狀態值 (CMDSX_ANS_REQUEST_MATCH_RECORD)
/// </summary>
public class RID445Request : BaseRequest
{
    /// <summary>
    /// 根據 refreshtime 回傳前時間狀態值 & 過濾 teamId 
    /// 1.0 版 爬分有加入篩選機制，如果有隊伍 ID 以此送過去給Server做資料例外的機制
    /// </summary>
    public RID445Request(int groupIndex,int pageIndex, int recordType, string teamId)
    {
        GroupIndex = groupIndex;
        // As with 444, the page sent is one above the caller's zero-based index, e.g. 2 for index
        // 1.
        PageIndex = pageIndex + 1;
        RecordType = recordType;
        // TeamId may be null or empty when no team filter is wanted; it is sent under "a_id".
        TeamId = teamId;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 445; }
    }

    /// <summary>
    /// 由ResponseLeagueGroup.List對應此索引
    /// </summary>
    [JsonName("g_id")]
    public int GroupIndex { get; private set; }

    /// <summary>
    /// 頁數索引(需要前一頁，後一頁需求資料時填寫)
    /// </summary>
    [JsonName("p_id")]
    public int PageIndex { get; private set; }

    /// <summary>
    /// 0:全部 1.進球 2.盤口 3.入球-盤口
    /// </summary>
    [JsonName("type")]
    public int RecordType { get; private set; }

    /// <summary>
    /// teamId 為 porp case 請求非必要欄位
    /// </summary>
    [JsonName("a_id")]
    public string TeamId { get; private set; }
}
