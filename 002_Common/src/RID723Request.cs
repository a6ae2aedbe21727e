/*
 * Request 723 sends the constructor's invite string, tagged "invite". GetDebugData returns a Json
 * with only a random status from RandomEx.GetInt(0, 10).
 */
using Engine.Net;
using Engine.Utility;


/// <summary>
/// 填寫推薦碼
/// </summary>
public class RID723Request : BaseRequest
{
    public RID723Request(string invite)
    {
        Invite = invite;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 723;
        }
    }

    [JsonName("invite")]
    public string Invite { get; set; }

    public override Json GetDebugData()
    {
        Json status = new Json();
        status["status"] = RandomEx.GetInt(0, 10);

        return status;
    }
}
