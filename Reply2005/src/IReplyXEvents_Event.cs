/*
 * Adding or removing a handler here runs IReplyXEvents_EventProvider's accessors, and all
 * connections are unadvised together in its ReleaseConnections, which its finalizer calls.
 */
namespace Reply2005
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// The events of IReplyXEvents as .NET events; IReplyXEvents_EventProvider connects them to the control.
	/// </summary>
	[ComVisible(false), ComEventInterface(typeof(IReplyXEvents), typeof(IReplyXEvents_EventProvider))]
	public interface IReplyXEvents_Event
	{
		event IReplyXEvents_OnKeypadDataReceivedEventHandler OnKeypadDataReceived;
		event IReplyXEvents_OnLowBatteryWarningEventHandler OnLowBatteryWarning;
		event IReplyXEvents_OnKeypadNotificationEventHandler OnKeypadNotification;
		event IReplyXEvents_OnDebugEventHandler OnDebug;
		event IReplyXEvents_OnErrorEventHandler OnError;
		event IReplyXEvents_OnSoftkeyDataReceivedEventHandler OnSoftkeyDataReceived;
		event IReplyXEvents_OnKeypadTimestampEventHandler OnKeypadTimestamp;
		/// <summary>
		/// The handler for this event receives five values, including the battery level and the
		/// EndOfSerialNumbers flag.
		/// </summary>
		event IReplyXEvents_OnKeypadSerialNumberEventHandler OnKeypadSerialNumber;
	}
}
