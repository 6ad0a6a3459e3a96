/*
 * Handler for OnKeypadSerialNumber: a keypad's serial number, version and battery level, with both
 * strings marshalled from BSTRs.
 */
namespace Reply2005
{
	using System.Runtime.InteropServices;

	[ComVisible(false)]
	public delegate void IReplyXEvents_OnKeypadSerialNumberEventHandler([In] int KeypadID, [In, MarshalAs(UnmanagedType.BStr)] string SerialNum, [In, MarshalAs(UnmanagedType.BStr)] string Version, [In] int BatteryLevel, [In] bool EndOfSerialNumbers);
}
