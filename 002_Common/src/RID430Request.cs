/*
 * Request 430 has no payload fields. GetDebugData returns a random status together with a data
 * object that contains only rid 430.
 */
using Engine.Net;


using System.Collections.Generic;
using Engine.Utility;


/// <summary>
/// 取得社群的最新消息
/// </summary>
public class RID430Request : BaseRequest
{
    public RID430Request()
    {

    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 430;
        }
    }

    public override Json GetDebugData()
    {
        Json data = new Json();
        data["status"] = RandomEx.GetInt(0, 10);
        data["data"] = (Json)new Dictionary<string, object>
        {
            {"rid", this.Rid}
        };

        return data;
    }
}
