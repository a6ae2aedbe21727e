/*
 * Request 481 sends an action code Act, tagged "act". The _n constants hold the codes 1, 2 and 3
 * that the Act comment describes.
 */
using Engine.Net;


using System.Collections.Generic;
using Engine.Utility;


/// <summary>
/// 翻牌 動作請求
/// </summary>
public class RID481Request : BaseRequest
{
    /// <summary>
    /// The parameterless constructor leaves Act at 0, and none of the _n constants uses that value.
    /// </summary>
    public RID481Request(){ }
    public RID481Request(int act)
    {
        Act = act;
    }

    [JsonIgnore]
    public static int _nAskingStart = 1;
    [JsonIgnore]
    public static int _nEndGameShowAllCard = 2;
    [JsonIgnore]
    public static int _nEndGameAndReStart = 3;

    /// <summary>
    /// 動作
    ///                  1 = 開始遊戲
    ///                  2 = 同步結算
    ///                  3 = 再次遊戲
    ///
    /// Normal:進入翻牌場景時發送給server _nAskingStart
    /// Fault :請求認輸結算時發送給server _nEndGameShowAllCard
    /// </summary>
    [JsonName("act")]
    public int Act { get; set; }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 481;
        }
    }

    /// <summary>
    /// Debug reply: a random status, plus data holding only rid 481.
    /// </summary>
    public override Json GetDebugData()
    {
        Json data = new Json();
        data["status"] = RandomEx.GetInt(0, 10);
        data["data"] = (Json)new Dictionary<string, object>
        {
            {"rid", this.Rid}
        };

        return data;
    }
}
