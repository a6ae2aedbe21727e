using Engine.Datas;
using Engine.Net;

/// <summary>
/// 西洋棋 -> LeagueInfoPage.cs
/// 後台類型資訊 (CMDSX_ANS_LEAGUE_GROUP_LIST)
/// </summary>
public class RID441Request : BaseRequest
{
    /// <summary>
    /// 西洋棋 -> LeagueInfoPage.cs
    /// 後台類型資訊 (CMDSX_ANS_LEAGUE_GROUP_LIST)
    /// 要求封包 RID 441
    /// </summary>
    /// <param name="groupIndex">
    /// 顯示比賽所須的第一層索引 
    /// (0:球探推荐; 1: 今日赛事;2: 滚球赛事; 3: 今日结束;4: 赛果;5: 总表)
    /// </param>
    public RID441Request(int groupIndex)
    {
        // The group index goes as the single value of the request, with no named field.
        SingleValue = groupIndex;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 441; }
    }
}
