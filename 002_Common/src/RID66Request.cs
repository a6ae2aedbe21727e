/*
 * Request 66 has no fields. Its GetDebugData always reports status 0 rather than a random value.
 */
using Engine.Net;
using Engine.Utility;



/// <summary>
/// 新進站清除記錄
/// </summary>
public class RID66Request : BaseRequest
{
    public RID66Request()
    {

    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 66;
        }
    }
    public override Json GetDebugData()
    {
        var json = new Json();
        json["status"] = 0;

        return json;
    }
}
