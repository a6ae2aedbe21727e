/*
 * Request whose Rid is 21. It sends the FBToken string as SingleValue.
 */
using Engine.Net;

public class RID21Request : BaseRequest
{
    public RID21Request(string FBToken)
    {
        SingleValue = FBToken;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 21; }
    }
}
