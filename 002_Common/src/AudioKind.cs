/// <summary>
/// What AudioManager plays a clip as: a sound effect, or the looping music.
/// </summary>
public enum AudioKind
{
	SOUND,
	MUSIC,
}
