/// <summary>
/// What the corps input panel edits; the number is the message type sent with it (1 public, 2
/// private, 3 member). Default_Message (0) means no panel is open.
/// </summary>
public enum Crops_Input_Type
{
    Default_Message = 0,
    Crops_Message_Public = 1,
    Crops_Message_Private = 2,
    Member_Message = 3,
}
