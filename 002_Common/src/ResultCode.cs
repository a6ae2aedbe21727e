namespace Engine.Net
{
    /// <summary>
    /// The status of one command in a server reply (BaseRequest.Status), as the season record and
    /// ranking pages read it: 0 is success, as in the rest of the client.
    /// </summary>
    public static class ResultCode
    {
        public const int Success = 0;
    }
}
