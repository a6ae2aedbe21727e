/*
 * Callback map keyed by UpdateChipDataType, adding nothing to BaseEvent's behaviour.
 */
using Common.Event;
using Engine.Datas;

namespace UpdateChipData.Event
{
    public class UpdateChipDataEvent : BaseEvent<UpdateChipDataType>
    {
        public UpdateChipDataEvent() : base() { }
    }
}
