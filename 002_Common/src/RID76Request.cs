/*
 * Builds request 76. A true today flag becomes type 1 and false becomes type 2; type, page and all
 * are sent as t, p and a.
 */
using Engine.Net;

public class RID76Request : BaseRequest
{
    public RID76Request(bool today, int page, bool all)
    {
        this.Type = today ? 1 : 2;
        this.Page = page;
        this.All = all;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 76; }
    }

    [JsonName("t")]
    public int Type { get; private set; }
    [JsonName("p")]
    public int Page { get; private set; }
    [JsonName("a")]
    public bool All { get; private set; }
}
