/*
 * Timestamp callback signature; Version is marshalled as a BSTR, and the other arguments pass as
 * plain values.
 */
namespace Reply2005
{
	using System.Runtime.InteropServices;
	using System;

	[ComVisible(false)]
	public delegate void IReplyXEvents_OnKeypadTimestampEventHandler([In] int KeypadID, [In] int QuestionNumber, [In] int Timestamp, [In, MarshalAs(UnmanagedType.BStr)] string Version, [In] int BatteryLevel, [In] bool EndOfTimestamps);
}
