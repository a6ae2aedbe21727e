/*
 * Request 409 has no payload fields. Its debug reply pairs a random status from RandomEx.GetInt(0,
 * 10) with data containing just rid 409.
 */
using Engine.Net;


using System.Collections.Generic;
using Engine.Utility;


/// <summary>
/// 踢出團員處理
/// </summary>
public class RID409Request : BaseRequest
{
    public RID409Request()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 409;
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
