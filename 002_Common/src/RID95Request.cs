/*
 * Request with id 95 that carries one id serialized as "id"; the request id itself stays out of
 * the JSON, and the debug data is an empty Json object.
 */
using Engine.Net;
using UnityEngine;
using Engine.Utility;

public class RID95Request : BaseRequest
{
    [JsonName("id")]
    public int Id;

    public RID95Request(int id)
    {
        Id = id;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 95; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        return json;
    }
}
