/*
 * Builds request 80 with a reward index as its single integer value.
 */
using Engine.Net;
using Engine.Utility;

public class RID80Request : BaseRequest
{
    public RID80Request(int rewardIndex)
    {
        this.SingleValue = (Json)rewardIndex;
    }
    [JsonIgnore]
    public override int Rid
    {
        get { return 80; }
    }
}
