/// <summary>
/// 收集冊過濾方式: the book lists its cards by camp id or by quality id.
/// </summary>
public enum BookFilterType
{
    CAMP,
    QUAILITY,
}
