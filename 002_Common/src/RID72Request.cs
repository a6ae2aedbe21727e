/*
 * Builds request 72. The constructor copies its three arguments into public fields, which
 * serialize as season, type and all.
 */
using Engine.Net;

public class RID72Request : BaseRequest
{
    [JsonName("season")]
    public int Type;
    [JsonName("type")]
    public int Page;
    [JsonName("all")]
    public bool NeedAll;

    public RID72Request(int type, int page, bool all)
    {
        Type = type;
        Page = page;
        NeedAll = all;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 72; }
    }
}
