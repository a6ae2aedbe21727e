/*
 * Request 732 sends an integer Type, tagged "t", and a Json Receipt, tagged "c", both taken from
 * the constructor. GetDebugData returns a Json with only a random status.
 */
using Engine.Net;
using Engine.Utility;



/// <summary>
/// 購物車-確定購買
/// </summary>
public class RID732Request : BaseRequest
{
    public RID732Request(int type,Json receipt)
    {
        Type = type;
        Receipt = receipt;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 732;
        }
    }

    /// <summary>贷款类型 </summary>
    [JsonName("t")]
    public int Type { get; set; }

    /// <summary>贷款 </summary>
    [JsonName("c")]
    public Json Receipt { get; set; }

    public override Json GetDebugData()
    {
        Json status = new Json();
        status["status"] = RandomEx.GetInt(0, 10);
        return status;
    }
}
