/// <summary>
/// Request with ID 372 that sends no extra fields; the reply is parsed as RID372Result.
/// </summary>
public class RID372Request : Engine.Net.Generic.BaseRequest<RID372Result>
{
    [JsonIgnore]
    public override int Rid
    {
        get { return 372; }
    }
}
