/*
 * Request 691 puts its argument in SingleValue: null for the empty constructor, one
 * UpdateBuildStatusType cast to int, or an array converted to ints.
 */
using Engine.Net;


using System.Collections.Generic;
using Engine.Utility;


/// <summary>
/// 更新建築狀態請求
/// </summary>
public class RID691Request : BaseRequest
{
    public RID691Request()
    {
        SingleValue = null;
    }

    public RID691Request(UpdateBuildStatusType id)
    {
        SingleValue = (int)id;
    }

    public RID691Request(UpdateBuildStatusType[] list)
    {
        // Each enum value is cast to its integer in order, so the int array has the same length
        // and positions as the input. A null array throws on Length.
        int cnt = list.Length;
        int[] args = new int[cnt];
        for (int i = 0; i < cnt; ++i)
        {
            args[i] = (int)list[i];
        }
        SingleValue = args;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 691;
        }
    }

    /// <summary>
    /// Debug reply: a random status, plus data holding only rid 691.
    /// </summary>
    public override Json GetDebugData()
    {
        var json = new Json();
        json["status"] = RandomEx.GetInt(0, 10);
        json["data"] = (Json)new Dictionary<string, object>
        {
            {"rid", this.Rid}
        };

        return json;
    }
}
