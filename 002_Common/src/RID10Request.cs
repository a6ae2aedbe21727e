/*
 * Request whose Rid is 10. It turns its params arguments into a Json value stored as SingleValue.
 */
using Engine.Net;
using Engine.Utility;

public class RID10Request : BaseRequest
{
    public RID10Request(params object[] message)
    {
        SingleValue = Json.Parse(message);
        // Marked as an array even when only one argument is passed.
        SingleValue.IsArray = true;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 10; }
    }

    public override Json GetDebugData()
    {
        Json ret = new Json();
        ret["status"] = RandomEx.GetInt(0, 10);
        return ret;
    }
}
