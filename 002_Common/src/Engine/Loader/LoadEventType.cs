/*
 * Names the four event types the loader dispatches: start, progress, fail and complete.
 */
namespace Engine.Loader
{
    public class LoadEventType
    {
        public static string EVENT_TYPE_LOAD_START = "event_type_load_start";
        public static string EVENT_TYPE_LOAD_PROGRESS = "event_type_load_progress";
        public static string EVENT_TYPE_LOAD_FAIL = "event_type_load_fail";
        public static string EVENT_TYPE_LOAD_COMPLETE = "event_type_load_complete";
    }
}
