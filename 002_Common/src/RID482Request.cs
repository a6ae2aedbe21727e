/*
 * Request 482 sends one card index, tagged "card". The constructor stores the index unchecked, so
 * callers keep it in the 1 to 16 range. GetDebugData returns a random status and rid 482.
 */
using Engine.Net;
using Engine.Utility;


/// <summary>
/// 翻牌事件
/// </summary>
public class RID482Request : BaseRequest
{
    public RID482Request(int cardIndex)
    {
        Index = cardIndex;
    }

    /// <summary> 牌件index(1~16) </summary>
    [JsonName("card")]
    public int Index { get; set; }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 482;
        }
    }

    public override Json GetDebugData()
    {
        Json data = new Json();
        data["status"] = RandomEx.GetInt(0, 10);
        data["data"] = (Json)new System.Collections.Generic.Dictionary<string, object>
        {
            {"rid", this.Rid}
        };

        return data;
    }
}
