/*
 * Request whose Rid is 151. It carries a nickname string.
 */
using Engine.Net;
using Engine.Utility;
using System.Collections.Generic;

public class RID151Request : BaseRequest
{
    public RID151Request(string nickName)
    {
        NickName = nickName;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 151; }
    }
    
    [JsonName("nickname")]
    public string NickName
    {
        get;
        set;
    }
    
    /// <summary>
    /// The debug reply has a random status from RandomEx.GetInt(0, 10) and a data object that
    /// echoes this Rid under "rid".
    /// </summary>
    public override Json GetDebugData()
    {
        Json ret = new Json();
        ret["status"] = RandomEx.GetInt(0, 10);
        ret["data"] = new Dictionary<string, object>
        {
            {"rid", Rid},
        };
        return ret;
    }
}
