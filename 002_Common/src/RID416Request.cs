/*
 * Request 416 sends the constructor's type, tagged "t". It does not override GetDebugData.
 */
using Engine.Net;




/// <summary>
/// 每日登入
/// 用途:切換分頁後取得 本次剩餘 的清單
/// </summary>
public class RID416Request : BaseRequest
{
    public RID416Request(int type)
    {
        Type = type;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 416;
        }
    }

    [JsonName("t")]
    public int Type { get; set; }
}
