/*
 * Callback signature taking a keypad ID and an integer value; hidden from COM.
 */
namespace Reply2005
{
	using System.Runtime.InteropServices;

	[ComVisible(false)]
	public delegate void IReplyXEvents_OnKeypadDataReceivedEventHandler([In] int KeypadID, [In] int Value);
}
