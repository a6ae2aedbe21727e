/// <summary>
/// Hit reply holding result integers, rewards and an optional next event board.
/// </summary>
public class RID373Result
{
    [JsonName("result")]
    public int[] Result;
    [JsonName("rewards")]
    public int[] Rewards;
    [JsonName("next_events")]
    public Atari.EventStruct NextEvents;
}
