/*
 * Request 56 has no payload fields. GetDebugData returns a random status with a data object that
 * contains just rid 56.
 */
using Engine.Net;


using System.Collections.Generic;
using Engine.Utility;

/// <summary>
/// 清除玩家推送次数
/// 用途：更新登入訊息中的推送次數為0
/// </summary>
public class RID56Request : BaseRequest
{
    public RID56Request()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 56;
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
