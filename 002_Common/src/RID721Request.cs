/*
 * Request 721 has no fields. GetDebugData returns a Json holding only a random status from
 * RandomEx.GetInt(0, 10).
 */
using Engine.Net;
using Engine.Utility;



/// <summary>
/// 籌碼轉換卡片
/// </summary>
public class RID721Request : BaseRequest
{
    public RID721Request()
    {

    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 721;
        }
    }

    public override Json GetDebugData()
    {
        var json = new Json();
        json["status"] = RandomEx.GetInt(0, 10);

        return json;
    }
}
