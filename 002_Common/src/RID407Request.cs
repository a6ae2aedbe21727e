/*
 * Request 407 carries an action Type, an optional player ID and an optional position. The _n
 * constants give the Type codes 1 to 7. Each constructor sets only the fields it takes, so the
 * others stay 0 or null.
 */
using Engine.Net;


using System.Collections.Generic;
using Engine.Utility;


/// <summary>
/// 任命團體職位處理
/// </summary>
public class RID407Request : BaseRequest
{
    /// <summary>新增團員 </summary>
    [JsonIgnore]
    public static int _nAddMember = 1;

    /// <summary>推辭職位 </summary>
    [JsonIgnore]
    public static int _nRefuseMember = 2;

    /// <summary>解雇負責人 </summary>
    [JsonIgnore]
    public static int _nFireMember = 3;

    /// <summary>交接指揮官 </summary>
    [JsonIgnore]
    public static int _nSwitchLeader = 4;

    /// <summary>取得指揮官任命 </summary>
    [JsonIgnore]
    public static int _nGetLeaderOffer = 5;

    /// <summary>任命 </summary>
    [JsonIgnore]
    public static int _nOfferPosition = 6;

    /// <summary>解除任命 </summary>
    [JsonIgnore]
    public static int _nTakeOffPosition = 7;

    public RID407Request(int type)
    {
        Type = type;
    }

    public RID407Request(int type, string id)
    {
        Type = type;
        ID = id;
    }

    public RID407Request(int type, int position, string id)
    {
        PositionID = position;
        Type = type;
        ID = id;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 407;
        }
    }

    /// <summary>
    /// Set only by the three-argument constructor; otherwise it stays at 0.
    /// </summary>
    [JsonName("j")]
    public int PositionID { get; set; }

    /// <summary>
    /// 執行類型
    /// </summary>
    [JsonName("s")]
    public int Type { get; set; }

    /// <summary>
    /// 玩家ID
    /// </summary>
    [JsonName("id")]
    public string ID { get; set; }

    /// <summary>
    /// Debug reply: a random status from RandomEx.GetInt(0, 10), plus a data object holding only
    /// this request's rid.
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
