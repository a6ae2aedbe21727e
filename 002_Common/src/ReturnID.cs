/// <summary>
/// The status of one command in a server reply (BaseRequest.Status), as the elite game, record and
/// last-season ranking pages read it. 0 is success, as in the rest of the client; the number of
/// the failure is not in the client, so the one here only keeps it apart from success.
/// </summary>
public static class ReturnID
{
    public const int SUCCESS = 0;
    /// <summary>The server could not give the asked data.</summary>
    public const int BPM_FAIL = 1;
}
