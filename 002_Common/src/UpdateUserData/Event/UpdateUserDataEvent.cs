/*
 * Callback map keyed by UpdateUserDataType, adding nothing to BaseEvent's behaviour.
 */
using Common.Event;

namespace UpdateUserData.Event
{
    public class UpdateUserDataEvent : BaseEvent<UpdateUserDataType>
    {
        public UpdateUserDataEvent() : base( ) { }
    }
}
