using Engine.Net;

public class RID391Request : BaseRequest
{
    /// <summary>
    /// Request 391 sends no parameters and has no debug data.
    /// </summary>
    public RID391Request()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 391; }
    }
}
