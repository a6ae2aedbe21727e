/*
 * Request 51 has no payload fields. GetDebugData returns a Json with a random status and a data
 * object holding only rid 51.
 */
using Engine.Net;

using System.Collections.Generic;
using Engine.Utility;


/// <summary>
/// 要求兌換註碼碼
/// </summary>
public class RID51Request : BaseRequest
{
    public RID51Request()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 51;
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
