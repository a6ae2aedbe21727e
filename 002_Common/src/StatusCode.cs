/// <summary>
/// The status of one command in a server reply (BaseRequest.Status), as the elite and atari
/// screens read it. 0 is success, as in the rest of the client; the numbers of the failures are
/// not in the client, so the one here only keeps it apart from success.
/// </summary>
public static class StatusCode
{
    public const int SUCCESS = 0;
    /// <summary>The reply was read: success.</summary>
    public const int 解析完成 = SUCCESS;
    /// <summary>The asked elite group, team or game does not exist.</summary>
    public const int NOT_FIND_EXIST_ELITE = 1;
}
