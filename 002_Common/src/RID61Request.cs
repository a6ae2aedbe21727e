/*
 * Request 61 sends a host player ID string, tagged "host", and a Json list, tagged "sacrifice",
 * both taken from the constructor. GetDebugData returns only a random status, with no data object.
 */
using Engine.Net;
using Engine.Utility;



/// <summary>
/// 蓋牌請求
/// </summary>
public class RID61Request : BaseRequest
{
    public RID61Request(string hostPlayerId, Json sacrifice)
    {
        HostPlayerId = hostPlayerId;
        Sacrifice = sacrifice;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 61;
        }
    }

    /// <summary> 要蓋牌的卡片玩家ID </summary>
    [JsonName("host")]
    public string HostPlayerId { get;  set; }

    /// <summary> 要合成的牌ID列表 </summary>
    [JsonName("sacrifice")]
    public Json Sacrifice { get;  set; }

    public override Json GetDebugData()
    {
        var json = new Json();
        json["status"] = RandomEx.GetInt(0, 10);

        return json;
    }
}
