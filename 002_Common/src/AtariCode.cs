/// <summary>
/// The atari requests' failure statuses (BaseRequest.Status). The server's numbers are not in the
/// client; these only keep them apart from success (0) and from each other.
/// </summary>
public enum AtariCode
{
    KEY_NOT_ENOUGH = 1,
    DATA_NOT_EXIST,
    CMD_FAILED,
    REWARD_NOT_EXIST,
}
