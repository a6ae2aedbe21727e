/// <summary>
/// Shared static game values: maximum level, team count and per-role player counts.
/// </summary>
public class GameDefine
{
	public static int MAX_G_LEVEL = 9;

	//隊伍數
	public static int TEAM_NUMBER = 6;

	//人數數量
	public static int FIELDERS_NUMBER = 9;
	//打者數量
	public static int HITTER_NUMBER = 9;
	//投手數量
	public static int PITCHER_NUMBER = 9;
	//守備數量
	public static int OFFICE_NUMBER  = 9;
}
