/*
 * Event board parsed from JSON: a treasure tier for each base and a map from board point index to
 * event.
 */
using System.Collections.Generic;

namespace Atari
{
    public class EventStruct
    {
        [JsonName("bag")]
        public AtariTreasure[] Bag = new AtariTreasure[] { AtariTreasure.Gold, AtariTreasure.Gold, AtariTreasure.Gold, AtariTreasure.Gold };
        [JsonName("frames")]
        public Dictionary<int, AtariEvent> Frames = new Dictionary<int, AtariEvent>();
    }
}
