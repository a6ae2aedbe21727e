/*
 * Declares an event type that specializes BaseEvent for TipDataType payloads.
 */
using Common.Event;

namespace Assets.Tip.Scripts.Events
{
    public class TipEvents : BaseEvent<TipDataType>
    {
    }
}
