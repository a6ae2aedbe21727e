/*
 * Request 410 carries one integer ID, set by the constructor and tagged with the JSON name "id".
 * GetDebugData gives a random status and data holding rid 410.
 */
using Engine.Net;


using System.Collections.Generic;
using Engine.Utility;


/// <summary> 進入城鎮UI通知 </summary>
public class RID410Request : BaseRequest
{
    public RID410Request(int id)
    {
        ID = id;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 410;
        }
    }
    [JsonName("id")]
    public int ID { get; set; }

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
