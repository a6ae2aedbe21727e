/// <summary>
/// The platform sent as game_type at login: 1 is Android.
/// </summary>
public enum GamePlatform
{
	Google = 1,
}
