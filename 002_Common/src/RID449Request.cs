using Engine.Datas;
using Engine.Net;

/// <summary>
/// 西洋棋 -> TeamDataModel.cs
/// 查詢隊伍資料，此封包回傳有時間差
/// </summary>
public class RID449Request : BaseRequest
{
    /// <summary>
    /// 查詢隊伍資料，此封包回傳有時間差
    /// 西洋棋 -> TeamDataModel.cs (CMDSX_ANS_REQUEST_TEAM_INFO)
    /// </summary>
    /// <param name="teamId">隊伍ID </param>
    public RID449Request(string teamId)
    {
        // The team id is sent as the request's single value.
        SingleValue = teamId;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 449; }
    }
}
