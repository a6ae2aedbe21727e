using Engine.Net;

public class RID371Request : BaseRequest
{
    /// <summary>
    /// Request 371 sends no parameters and has no debug data.
    /// </summary>
    public RID371Request()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 371; }
    }
}
