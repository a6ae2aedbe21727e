/*
 * Request 572 stores the constructor's single integer, wrapped in a Json, in SingleValue instead
 * of a named field. GetDebugData returns a random status and data holding rid 572.
 */
using Engine.Net;

using System.Collections.Generic;
using Engine.Utility;


/// <summary>
/// 聊天-加入城鎮聊天
/// </summary>
public class RID572Request : BaseRequest
{
    public RID572Request(int cardId)
    {
        SingleValue = new Json(cardId);
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 572;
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
