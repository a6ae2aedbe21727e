/*
 * Event type for PVP, built on BaseEvent with PVPEventType values.
 */
using Common.Event;

namespace PVP.Event
{
    public class PVPEvent : BaseEvent<PVPEventType> {}
}
