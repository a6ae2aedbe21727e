/*
 * Request 722 has no payload fields. Its debug reply is a Json containing just a random status
 * value.
 */
using Engine.Net;
using Engine.Utility;


public class RID722Request : BaseRequest
{
    public RID722Request()
    {

    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 722;
        }
    }

    public override Json GetDebugData()
    {
        var json = new Json();
        json["status"] = RandomEx.GetInt(0, 10);

        return json;
    }
}
