/*
 * Callback map keyed by UpdatePlayerDataType, adding nothing to BaseEvent's behaviour.
 */
using Common.Event;

namespace UpdatePlayerData.Event
{
    public class UpdatePlayerDataEvent : BaseEvent<UpdatePlayerDataType>
    {
        public UpdatePlayerDataEvent() : base( ) { }
    }
}
