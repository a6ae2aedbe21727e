/*
 * Request 725 sends the constructor's serial string, tagged "serial". GetDebugData returns a Json
 * whose only entry is a random status value.
 */
using Engine.Net;
using Engine.Utility;



/// <summary>
/// 檢查指定序號狀態
/// </summary>
public class RID725Request : BaseRequest
{
    public RID725Request(string serial)
    {
        Serial = serial;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 725;
        }
    }
    [JsonName("serial")]
    public string Serial { get; set; }

    public override Json GetDebugData()
    {
        Json status = new Json();
        status["status"] = RandomEx.GetInt(0, 10);
        return status;
    }
}
