/*
 * Request 58 sends a string ID, tagged "id", and an integer Type, tagged "type". The constructor
 * takes the ID first. GetDebugData is not overridden.
 */
using Engine.Net;



/// <summary>
/// 新增玩家-推薦號碼
/// </summary>
public class RID58Request : BaseRequest
{
    public RID58Request(string id, int type)
    {
        Type = type;
        ID = id;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 58;
        }
    }

    /// <summary>新建類型（當前使用公用代碼）</summary>
    [JsonName("type")]
    public int Type { get; set; }

    /// <summary> 玩家ID</summary>
    [JsonName("id")]
    public string ID { get; set; }
}
