/*
 * Request 731 has no fields, and its Rid is written as a one-line getter. The debug reply holds
 * only a random status.
 */
using Engine.Net;
using Engine.Utility;


/// <summary>
/// 購物車-租借碉堡
/// </summary>
public class RID731Request : BaseRequest
{
    public RID731Request()
    { }

    [JsonIgnore]
    public override int Rid { get { return 731; } }

    public override Json GetDebugData()
    {
        Json status = new Json();
        status["status"] = RandomEx.GetInt(0, 10);
        return status;
    }
}
