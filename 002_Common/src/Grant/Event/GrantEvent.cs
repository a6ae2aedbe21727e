/*
 * An event channel keyed by GrantEventType; all its behaviour comes from BaseEvent.
 */
using Common.Event;

namespace Grant.Event
{
    public class GrantEvent : BaseEvent<GrantEventType> {}
}
