/*
 * Request 415 sends the constructor's type value as DataInType, tagged "t". It does not override
 * GetDebugData.
 */
using Engine.Net;




/// <summary>
/// 每日登入
/// 用途:切換分頁後取得 標題、描述、按鈕字、剩餘顯示
/// </summary>
public class RID415Request : BaseRequest
{
    public RID415Request(int type)
    {
        DataInType = type;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 415;
        }
    }

    [JsonName("t")]
    public int DataInType { get; set; }
}
