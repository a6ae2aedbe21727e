/*
 * Request with id 94 and no fields; the id stays out of the JSON, and the debug data is empty.
 */
using Engine.Net;
using UnityEngine;
using Engine.Utility;

public class RID94Request : BaseRequest
{
    [JsonIgnore]
    public override int Rid
    {
        get { return 94; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        return json;
    }
}
