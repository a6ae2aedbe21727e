/*
 * Request 429 has no payload fields. Its debug reply is a random status from RandomEx.GetInt(0,
 * 10) and data holding only rid 429.
 */
using Engine.Net;


using System.Collections.Generic;
using Engine.Utility;


/// <summary>
/// 取得首頁的最新消息
/// </summary>
public class RID429Request : BaseRequest
{
    public RID429Request()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 429;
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
