namespace Engine.Net
{
    /// <summary>
    /// The "status" a request's reply carries (BaseRequest.Status). SUCCESS is 0, as the other
    /// screens check (req.Status == 0); the first commit names the error codes but not their
    /// numbers, so they are numbered here. The three VIP codes stay consecutive: HotSpringInfo
    /// takes status - VIP_RESULT_HOTSPRING_REWARD as an index.
    /// </summary>
    public static class NetStatus
    {
        public const int SUCCESS = 0;

        // Hot spring (RID 216)
        public const int HOT_INTERVAL_TIME = 1;
        public const int VIP_RESULT_HOTSPRING_REWARD = 2;
        public const int VIP_RESULT_HOTSPRING_TIME = 3;
        public const int VIP_RESULT_OTHER = 4;

        // Main activity rewards (RID 215)
        public const int ACTIVITY_NO_ENOUGH_REWARD_POINT = 5;
        public const int ACTIVITY_REWARD_IS_INVALID = 6;
        public const int ACTIVITY_IS_GOT_REWARD = 7;
        public const int ACTIVITY_REWARD_IS_FULL = 8;
    }
}
