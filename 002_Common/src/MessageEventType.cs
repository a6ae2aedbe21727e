/// <summary>
/// The buttons of a message window that MessageData can call back on.
/// </summary>
public enum MessageEventType
{
	ENTER,
	CANCEL,
	SELECT_1,
	SELECT_2,
	SELECT_3,
}
