using Engine.Net;
using Engine.Utility;

/// <summary>
/// Request whose Rid is 101 and which carries one integer under "id". GetDebugData returns only a
/// random status from RandomEx.GetInt(0, 10).
/// </summary>
public class RID101Request : BaseRequest
{
    public RID101Request(int id)
    {
        ID = id;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 101; }
    }

    [JsonName("id")]
    public int ID
    {
        get;
        set;
    }

    public override Json GetDebugData()
    {
        Json ret = new Json();
        ret["status"] = RandomEx.GetInt(0, 10);
        return ret;
    }
}
