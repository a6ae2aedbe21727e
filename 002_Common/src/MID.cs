/// <summary>
/// Message window ids. MessageManager loads the window's prefab by the id's name, from
/// Resources/Message/Prefab.
/// </summary>
public enum MID
{
	MessageYes,
	MessageYesNo,
	MessageConfirm,
	MessageConfirmYesNo,
	MessageConfirmGlove,
	MessageNotEnoughPacketSpace,
}
