/// <summary>
/// 關卡狀態: the value is the state sprite's slot (0 還未收復, 1 全制霸, 2 上鎖), and the server
/// sends it as a level's third number.
/// </summary>
public enum WarMapState
{
    MISSION = 0,
    CLEAR = 1,
    LOCK = 2,
    HAVE_NEW_REWARD = 3,
}
