/*
 * Network request with id 62 that sends no fields. GetDebugData returns a canned response with
 * status 0 and fixed "p" and "c" arrays, used in place of a server reply.
 */
using System.Collections.Generic;
using Engine;
using Engine.Net;
using Engine.Utility;

public class RID62Request : BaseRequest
{
    [JsonIgnore]
    public override int Rid
    {
        get { return 62; }
    }

    public override Json GetDebugData()
    {
        Json data = new Json();
        data["status"] = 0;
        data["data"] = new Dictionary<string, object>
        {
            { "p", new[] { 5, 4 }},
            { "c", new[] { 1, 0, 1, 1, 0, 0, 0, 1, 0, 1, 1, 0, 1, 1, 0, 0, 0, 1, 0, 1, 1, 0, 1, 1, 0, 0, 0, 1, 0, 1, 1, 0, 1, 1, 0, 0, 0, 1, 0, 1, 1, 0, 1, 1, 0, 0, 0, 1, 0, 1}}
        };
        return data;
    }
}
