/// <summary>
/// Request with ID 374 that sends no extra fields; the reply is parsed as RID374Result.
/// </summary>
public class RID374Request : Engine.Net.Generic.BaseRequest<RID374Result>
{
    [JsonIgnore]
    public override int Rid
    {
        get { return 374; }
    }
}
