/*
 * Low-battery callback signature taking just a keypad ID; hidden from COM.
 */
namespace Reply2005
{
	using System.Runtime.InteropServices;

	[ComVisible(false)]
	public delegate void IReplyXEvents_OnLowBatteryWarningEventHandler([In] int KeypadID);
}
