/// <summary>
/// The event on a point of the atari board; 0 is a point without an event (sprite slot 0).
/// </summary>
public enum AtariEvent
{
    Out = 1,
    Upgrade,
    Extra,
}
