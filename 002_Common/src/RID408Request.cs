/*
 * Request 408 has no payload fields. GetDebugData returns a Json with a random status and a data
 * object that holds only rid 408.
 */
using Engine.Net;


using System.Collections.Generic;
using Engine.Utility;


/// <summary>
/// 取得團員狀態
/// </summary>
public class RID408Request : BaseRequest
{
    public RID408Request()
    { }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 408;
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
