/*
 * Builds request 74 from a season id and a player id, sent as l_id and a_id; only the constructor
 * sets them.
 */
using Engine.Net;

public class RID74Request : BaseRequest
{
    public RID74Request(string seasonId, string playerId)
    {
        this.SeasonId = seasonId;
        this.PlayerId = playerId;
    }
    [JsonIgnore]
    public override int Rid
    {
        get { return 74; }
    }

    [JsonName("l_id")]
    public string SeasonId { get; private set; }
    [JsonName("a_id")]
    public string PlayerId { get; private set; }
}
