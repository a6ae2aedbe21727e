/*
 * Request 57 has no fields. GetDebugData returns an empty Json with no status set.
 */
using Engine.Net;
using Engine.Utility;



/// <summary>
/// 要求兌換序號
/// </summary>
public class RID57Request : BaseRequest
{
    public RID57Request()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 57;
        }
    }
    
    public override Json GetDebugData()
    {
        var json = new Json();
        return json;
    }
}
