/*
 * Network request with id 64 that sends a chapter under "dg" and a section under "sub".
 */
using Engine.Net;
using Engine.Utility;

public class RID64Request : BaseRequest
{

    [JsonIgnore]
    public override int Rid
    {
        get { return 64; }
    }

    [JsonName("dg")]
    public int Chapter;

    [JsonName("sub")]
    public int Section;

    public RID64Request(int chapter, int section, int step)
    {
        Chapter = chapter;
        Section = section;
    }
}
