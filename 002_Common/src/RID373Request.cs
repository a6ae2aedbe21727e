/*
 * Request with ID 373 that sends the chosen AtariFightType as its integer value under key "t".
 */
using UnityEngine;

public class RID373Request : Engine.Net.Generic.BaseRequest<RID373Result>
{
    [JsonName("t")]
    public int Type { get; private set; }

    public RID373Request(AtariFightType type)
    {
        Type = (int)type;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 373; }
    }
}
