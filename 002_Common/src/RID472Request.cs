/*
 * Request 472 sends the constructor's teamId, tagged "id". The only constructor needs that value.
 * GetDebugData returns a random status and data holding rid 472.
 */
using Engine.Net;


using System.Collections.Generic;
using Engine.Utility;


/// <summary>
/// 戰鬥中
/// </summary>
public class RID472Request : BaseRequest
{
    public RID472Request(int teamId)
    {
        TeamId = teamId;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 472;
        }
    }

    /// <summary> 玩家ID </summary>
    [JsonName("id")]
    public int TeamId { get; set; }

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
