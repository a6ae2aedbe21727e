/*
 * Request 55 sends the constructor's pack and num values, tagged "pack" and "num". GetDebugData
 * returns a Json holding only a random status from RandomEx.GetInt(0, 10).
 */
using Engine.Net;
using Engine.Utility;




/// <summary>
/// 開牌
/// </summary>
public class RID55Request : BaseRequest
{
    public RID55Request(int pack, int num)
    {
        Pack = pack;
        Num = num;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 55;
        }
    }

    /// <summary> 卡片包 </summary>
    [JsonName("pack")]
    public int Pack { get; set; }

    /// <summary> 第几个卡片包 </summary>
    [JsonName("num")]
    public int Num { get; set; }

    public override Json GetDebugData()
    {
        var json = new Json();
        json["status"] = RandomEx.GetInt(0, 10);

        return json;
    }
}
