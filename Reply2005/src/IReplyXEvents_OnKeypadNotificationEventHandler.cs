/*
 * Callback signature taking only a keypad ID; hidden from COM.
 */
namespace Reply2005
{
	using System.Runtime.InteropServices;

	[ComVisible(false)]
	public delegate void IReplyXEvents_OnKeypadNotificationEventHandler([In] int KeypadID);
}
