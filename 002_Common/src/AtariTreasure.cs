/// <summary>
/// The treasure on a base, counted from 1 (its sprite slot is the value less one); Gold is the
/// highest of AtariData's four, and an upgrade stops there.
/// </summary>
public enum AtariTreasure
{
    Gold = 4,
}
