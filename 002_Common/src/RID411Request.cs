/*
 * Request 411 has no payload fields. GetDebugData builds a Json with a random status and a data
 * object whose only entry is rid 411.
 */
using Engine.Net;


using System.Collections.Generic;
using Engine.Utility;


/// <summary>
/// 團體資訊
/// </summary>
public class RID411Request : BaseRequest
{
    public RID411Request()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 411;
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
