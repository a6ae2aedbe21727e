/*
 * Request packet 444 sends an index into the league group list as g_id and a page as p_id; Rid
 * itself is kept out of the JSON.
 */
using Engine.Datas;
using Engine.Net;

/// <summary>
/// 西洋棋 -> AdTeamPointsPage.cs
/// 目前今日賽程資訊 (CMDSX_ANS_REQUEST_MATCH_CURRENT)
/// </summary>
public class RID444Request : BaseRequest
{
    public RID444Request(int groupIndex,int pageIndex)
    {
        GroupIndex = groupIndex;
        // Zero-based input is sent one-based: page 0 goes out as p_id 1.
        PageIndex = pageIndex + 1;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 444; }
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
}
