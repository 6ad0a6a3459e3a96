namespace Reply2005
{
	/// <summary>
	/// The event accessors of IReplyXEvents_Event, each going to the add_/remove_ method of the same
	/// event, and the release of every connection when the provider is disposed or collected.
	/// </summary>
	internal sealed partial class IReplyXEvents_EventProvider
	{
		event IReplyXEvents_OnKeypadDataReceivedEventHandler IReplyXEvents_Event.OnKeypadDataReceived { add { add_OnKeypadDataReceived(value); } remove { remove_OnKeypadDataReceived(value); } }
		event IReplyXEvents_OnLowBatteryWarningEventHandler IReplyXEvents_Event.OnLowBatteryWarning { add { add_OnLowBatteryWarning(value); } remove { remove_OnLowBatteryWarning(value); } }
		event IReplyXEvents_OnKeypadNotificationEventHandler IReplyXEvents_Event.OnKeypadNotification { add { add_OnKeypadNotification(value); } remove { remove_OnKeypadNotification(value); } }
		event IReplyXEvents_OnDebugEventHandler IReplyXEvents_Event.OnDebug { add { add_OnDebug(value); } remove { remove_OnDebug(value); } }
		event IReplyXEvents_OnErrorEventHandler IReplyXEvents_Event.OnError { add { add_OnError(value); } remove { remove_OnError(value); } }
		event IReplyXEvents_OnSoftkeyDataReceivedEventHandler IReplyXEvents_Event.OnSoftkeyDataReceived { add { add_OnSoftkeyDataReceived(value); } remove { remove_OnSoftkeyDataReceived(value); } }
		event IReplyXEvents_OnKeypadTimestampEventHandler IReplyXEvents_Event.OnKeypadTimestamp { add { add_OnKeypadTimestamp(value); } remove { remove_OnKeypadTimestamp(value); } }
		event IReplyXEvents_OnKeypadSerialNumberEventHandler IReplyXEvents_Event.OnKeypadSerialNumber { add { add_OnKeypadSerialNumber(value); } remove { remove_OnKeypadSerialNumber(value); } }

		~IReplyXEvents_EventProvider()
		{
			ReleaseConnections();
		}

		/// <summary>
		/// Unadvises every sink helper still connected and releases the connection point.
		/// </summary>
		private void ReleaseConnections()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				try
				{
					foreach (IReplyXEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
				}
				catch (System.Exception)
				{
				}
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}
}
