using Common.Enums;
using Common.Event;
using Engine.Datas;
using Engine.UI;

namespace UpdateChipData.Event
{
    /// <summary>
    /// Dispatcher for chip data updates keyed by UpdateChipDataType.
    /// </summary>
    public class UpdateChipDataEvent : BaseEvent<UpdateChipDataType>
    {
        public UpdateChipDataEvent() : base() { }
    }
}
