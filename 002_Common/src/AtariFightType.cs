/// <summary>
/// An atari fight of one hit or of three; request 373 sends the number.
/// </summary>
public enum AtariFightType
{
    Normal,
    Triple,
}
