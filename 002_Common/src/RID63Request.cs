/*
 * Network request with id 63 that sends the chapter number under the JSON key "dg". GetDebugData
 * builds a random response with status 0 and five entries keyed "1" to "5". Each entry holds a
 * value drawn with RandomEx.GetInt(0, 15), then a value drawn with GetInt(0, 1), then an array of
 * four GetInt(0, 1) values.
 */
using System.Collections.Generic;
using Engine;
using Engine.Net;
using Engine.Utility;

public class RID63Request : BaseRequest
{
    [JsonIgnore]
    public override int Rid
    {
        get { return 63; }
    }

    [JsonName("dg")]
    public int Chapter;

    public RID63Request(int chapter)
    {
        Chapter = chapter;
    }

    public override Json GetDebugData()
    {
        Json data = new Json();
        data["status"] = 0;
        // Each entry is rebuilt with fresh random values, so repeated debug calls give different
        // data.
        data["data"] = new Dictionary<string, object>
        {
            { "1", new object[] { RandomEx.GetInt(0, 15), RandomEx.GetInt(0, 1), new[]{ RandomEx.GetInt(0, 1), RandomEx.GetInt(0, 1),RandomEx.GetInt(0, 1),RandomEx.GetInt(0, 1)} }},
            { "2", new object[] { RandomEx.GetInt(0, 15), RandomEx.GetInt(0, 1), new[]{ RandomEx.GetInt(0, 1), RandomEx.GetInt(0, 1),RandomEx.GetInt(0, 1),RandomEx.GetInt(0, 1)} }},
            { "3", new object[] { RandomEx.GetInt(0, 15), RandomEx.GetInt(0, 1), new[]{ RandomEx.GetInt(0, 1), RandomEx.GetInt(0, 1),RandomEx.GetInt(0, 1),RandomEx.GetInt(0, 1)} }},
            { "4", new object[] { RandomEx.GetInt(0, 15), RandomEx.GetInt(0, 1), new[]{ RandomEx.GetInt(0, 1), RandomEx.GetInt(0, 1),RandomEx.GetInt(0, 1),RandomEx.GetInt(0, 1)} }},
            { "5", new object[] { RandomEx.GetInt(0, 15), RandomEx.GetInt(0, 1), new[]{ RandomEx.GetInt(0, 1), RandomEx.GetInt(0, 1),RandomEx.GetInt(0, 1),RandomEx.GetInt(0, 1)} }},
        };
        return data;
    }
}
