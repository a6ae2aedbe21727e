namespace Common.Players.Enums
{
    /// <summary>
    /// 國家: the CampId of a card, counted from 1; HAN is camp 9 (the book's camp keys are 1, 2, 3,
    /// 4 and 9). The lower-case name is the camp's image folder.
    /// </summary>
    public enum PlayerCamp
    {
        WEI = 1,
        SHU = 2,
        WU = 3,
        OTHER = 4,
        HAN = 9,
    }
}
