using Engine.Datas;
using Engine.Net;

/// <summary>
/// 西洋棋 -> GameInformationPage.cs
/// 即時分析 (CMDSX_ANS_REQUEST_GAME_ANALYSIS)
/// </summary>
public class RID450Request : BaseRequest
{
    /// <summary>
    /// 即時分析 -> GameInformationPage.cs
    /// (CMDSX_ANS_REQUEST_GAME_ANALYSIS)
    /// </summary>
    /// <param name="gameId">比賽編號 </param>
    public RID450Request(string gameId)
    {
        // The game id is sent as the request's single value.
        SingleValue = gameId;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 450; }
    }
}
