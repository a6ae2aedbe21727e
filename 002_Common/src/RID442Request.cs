using Engine.Datas;
using Engine.Net;

/// <summary>
/// 西洋棋 -> Model/LeagueGroupDataModel.cs
/// 查詢後台所有聯盟 (CMDSX_ANS_ALL_LEAGUE_LIST)
/// </summary>
public class RID442Request : BaseRequest
{
    /// <summary>
    /// 西洋棋 -> Model/LeagueGroupDataModel.cs (CMDSX_ANS_ALL_LEAGUE_LIST)
    /// 查詢後台所有聯盟
    /// 要求封包 RID 442
    /// </summary>
    /// <param name="page">所需頁數</param>
    /// <param name="all">顯示模式 :  0 : 常用(顯示 getType==0), 1: 全部</param>
    public RID442Request(int page, bool all)
    {
        // Page and the all flag are sent under the short keys "p" and "a".
        Page = page;
        All = all;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 442;
        }
    }

    /// <summary>
    /// 所需頁數
    /// </summary>
    [JsonName("p")]
    public int Page { get; private set; }

    /// <summary>
    /// 顯示模式 :  {0 : 常用(顯示 getType==0, 1: 全部)
    /// </summary>
    [JsonName("a")]
    public bool All { get; private set; }
}
