/*
 * Implements the event interface as a sink: when the COM object calls a method here, that method
 * passes its arguments, in the same order, to the matching delegate field. If that field is null,
 * the call is dropped. The delegate fields are public, so handlers are attached by assigning to
 * them directly. The internal constructor starts every field at null and the cookie at 0.
 */
namespace Reply2005 {

    /// <summary>
    /// ClassInterface None means COM sees no generated class interface, only IReplyXEvents, so all
    /// calls arrive through that interface's DispIds. FHidden marks the type as hidden in a type
    /// library.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IReplyXEvents_SinkHelper : Reply2005.IReplyXEvents {

        public Reply2005.IReplyXEvents_OnKeypadDataReceivedEventHandler m_OnKeypadDataReceivedDelegate;

        public Reply2005.IReplyXEvents_OnLowBatteryWarningEventHandler m_OnLowBatteryWarningDelegate;

        public Reply2005.IReplyXEvents_OnKeypadNotificationEventHandler m_OnKeypadNotificationDelegate;

        public Reply2005.IReplyXEvents_OnDebugEventHandler m_OnDebugDelegate;

        public Reply2005.IReplyXEvents_OnErrorEventHandler m_OnErrorDelegate;

        public Reply2005.IReplyXEvents_OnSoftkeyDataReceivedEventHandler m_OnSoftkeyDataReceivedDelegate;

        public Reply2005.IReplyXEvents_OnKeypadTimestampEventHandler m_OnKeypadTimestampDelegate;

        public Reply2005.IReplyXEvents_OnKeypadSerialNumberEventHandler m_OnKeypadSerialNumberDelegate;

        /// <summary>
        /// The constructor sets this to 0, and nothing in this class reads it.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// a and b receive KeypadID and Value in that order and are passed on unchanged. With no
        /// handler assigned, the call returns without error.
        /// </summary>
        public void OnKeypadDataReceived(int a, int b) {
            if ((this.m_OnKeypadDataReceivedDelegate != null)) {
                this.m_OnKeypadDataReceivedDelegate(a, b);
            }
        }

        public void OnLowBatteryWarning(int a) {
            if ((this.m_OnLowBatteryWarningDelegate != null)) {
                this.m_OnLowBatteryWarningDelegate(a);
            }
        }

        public void OnKeypadNotification(int a) {
            if ((this.m_OnKeypadNotificationDelegate != null)) {
                this.m_OnKeypadNotificationDelegate(a);
            }
        }

        public void OnDebug(string a) {
            if ((this.m_OnDebugDelegate != null)) {
                this.m_OnDebugDelegate(a);
            }
        }

        public void OnError(int a, string b) {
            if ((this.m_OnErrorDelegate != null)) {
                this.m_OnErrorDelegate(a, b);
            }
        }

        public void OnSoftkeyDataReceived(int a, string b) {
            if ((this.m_OnSoftkeyDataReceivedDelegate != null)) {
                this.m_OnSoftkeyDataReceivedDelegate(a, b);
            }
        }

        /// <summary>
        /// All six arguments pass through in interface order: a KeypadID, b QuestionNumber, c
        /// Timestamp, d Version, e BatteryLevel, f EndOfTimestamps.
        /// </summary>
        public void OnKeypadTimestamp(int a, int b, int c, string d, int e, bool f) {
            if ((this.m_OnKeypadTimestampDelegate != null)) {
                this.m_OnKeypadTimestampDelegate(a, b, c, d, e, f);
            }
        }

        public void OnKeypadSerialNumber(int a, string b, string c, int d, bool e) {
            if ((this.m_OnKeypadSerialNumberDelegate != null)) {
                this.m_OnKeypadSerialNumberDelegate(a, b, c, d, e);
            }
        }

        /// <summary>
        /// Because the constructor is internal, only code in this assembly can create a sink. A new
        /// sink forwards nothing until its delegate fields are assigned.
        /// </summary>
        internal IReplyXEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnKeypadDataReceivedDelegate = null;
            this.m_OnLowBatteryWarningDelegate = null;
            this.m_OnKeypadNotificationDelegate = null;
            this.m_OnDebugDelegate = null;
            this.m_OnErrorDelegate = null;
            this.m_OnSoftkeyDataReceivedDelegate = null;
            this.m_OnKeypadTimestampDelegate = null;
            this.m_OnKeypadSerialNumberDelegate = null;
        }
    }
}
