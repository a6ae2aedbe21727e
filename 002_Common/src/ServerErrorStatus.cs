/// <summary>
/// The status of one command in a server reply (BaseRequest.Status), as the season reward page
/// reads it: 0 is success, as in the rest of the client.
/// </summary>
public static class ServerErrorStatus
{
    public const int Pass = 0;
}
