/*
 * Request 417 takes an RID417Type and stores its integer value, 0 for STATUS or 1 for REWARD, in
 * Type, tagged "t".
 */
using Engine.Net;




/// <summary>
/// 每日登入
/// 用途:按鈕
/// </summary>
public class RID417Request : BaseRequest
{
    public RID417Request(RID417Type type)
    {
        Type = (int)type;
    }

    public enum RID417Type
    {
        STATUS = 0,     //（單純刷新）取得每日登入畫面/週登入：取得登入狀態
        REWARD = 1,     //新進入或是跨日登入：切換分頁後要求領取當天獎勵
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 417;
        }
    }

    [JsonName("t")]
    public int Type { get; set; }
}
