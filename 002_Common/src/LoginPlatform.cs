/// <summary>
/// How the account signs in: as a guest, or through Facebook.
/// </summary>
public enum LoginPlatform
{
	Guest,
	Facebook,
}
