/*
 * Reply holding a treasure tier, the rewards as raw JSON, and the next event board.
 */
using Engine.Utility;
public class RID374Result
{
    [JsonName("type")]
    public AtariTreasure Type;
    [JsonName("rewards")]
    public Json Rewards;
    [JsonName("next_events")]
    public Atari.EventStruct NextEvents;
}
