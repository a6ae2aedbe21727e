/*
 * Event kinds for war map updates, and the event hub type keyed by them.
 */
using Common.Event;

public enum UpdateWarDataType {
    LEVEL_INFO,
    SUB_LEVEL_INFO,
    REMAIN_TIME,
    CLOSE_BUILDING,
    RESTORE_BUILDING,
    SOUL,
    TIME_OUT,
    CAPTIVE_UPDATE,
    RESTORE_SP_PART_BUILDING
}
public class UpdateWarDataEvent : BaseEvent<UpdateWarDataType> {
}
