/*
 * Request 52 sends an integer Use, tagged "use", and a Json Modify, tagged "modify", both taken
 * from the constructor. GetDebugData returns only a random status, with no data object.
 */
using Engine.Net;
using Engine.Utility;




/// <summary>
/// 設定玩家名稱
/// </summary>
public class RID52Request : BaseRequest
{
    public RID52Request(int use, Json modify)
    {
        Use = use;
        Modify = modify;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 52;
        }
    }

    /// <summary> 储存当前卡片 </summary>
    [JsonName("use")]
    public int Use { get; set; }

    /// <summary> 直接修改指定属性 </summary>
    [JsonName("modify")]
    public Json Modify { get; set; }

    public override Json GetDebugData()
    {
        var json = new Json();
        json["status"] = RandomEx.GetInt(0, 10);

        return json;
    }
}
