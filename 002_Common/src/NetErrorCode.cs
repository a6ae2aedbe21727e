/// <summary>
/// A reply command's status (BaseRequest.Status) as the purchase menu reads it: 0 is success.
/// </summary>
public static class NetErrorCode
{
    public const int E_SUCCEED = 0;
}
