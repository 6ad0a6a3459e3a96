/*
 * Declares the callbacks a COM object can make into managed code: keypad values, battery and
 * keypad notices, debug and error text, softkey strings, and timestamp and serial-number records.
 * The interface is dispatch-only, so calls arrive through IDispatch::Invoke and are matched by
 * DispId. DispIds 1 to 8 must equal the ones the native side uses, while the order of declaration
 * does not matter here. IReplyXEvents_SinkHelper implements these methods and passes each call on
 * to a delegate.
 */
namespace Reply2005 {

    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("D801385B-EDC8-4497-8602-2E943CD889DA")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4096)))]
    public interface IReplyXEvents {

        /// <summary>
        /// Arguments are matched by position within the DispId, so KeypadID must stay first and
        /// Value second. Swapping them would mix up the two ints without any error.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute((global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall |
            global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))]
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnKeypadDataReceived([global::System.Runtime.InteropServices.InAttribute()] int KeypadID, [global::System.Runtime.InteropServices.InAttribute()] int Value);

        [global::System.Runtime.CompilerServices.MethodImplAttribute((global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall |
            global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))]
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        void OnLowBatteryWarning([global::System.Runtime.InteropServices.InAttribute()] int KeypadID);

        [global::System.Runtime.CompilerServices.MethodImplAttribute((global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall |
            global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))]
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        void OnKeypadNotification([global::System.Runtime.InteropServices.InAttribute()] int KeypadID);

        /// <summary>
        /// Data arrives as a BSTR that the runtime turns into a managed string. A null BSTR from
        /// the native side becomes a null string, so handlers should allow for null.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute((global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall |
            global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))]
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        void OnDebug([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Data);

        /// <summary>
        /// ErrorCode and the Error text arrive together in one call, so a handler gets the number
        /// and its message at the same time.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute((global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall |
            global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig))]
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        void OnError([global::System.Runtime.InteropServices.InAttribute()] int ErrorCode, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Error);

        /// <summary>
        /// The key value comes as a BSTR string, unlike the int Value of OnKeypadDataReceived, so
        /// handlers for the two events cannot share a signature.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        void OnSoftkeyDataReceived([global::System.Runtime.InteropServices.InAttribute()] int KeypadID, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string KeyValue);

        /// <summary>
        /// Six arguments arrive in this fixed order: three ints, the BSTR Version, the int
        /// BatteryLevel and the bool EndOfTimestamps, which is passed as a VARIANT_BOOL.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        void OnKeypadTimestamp([global::System.Runtime.InteropServices.InAttribute()] int KeypadID, [global::System.Runtime.InteropServices.InAttribute()] int QuestionNumber, [global::System.Runtime.InteropServices.InAttribute()] int Timestamp, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Version, [global::System.Runtime.InteropServices.InAttribute()] int BatteryLevel, [global::System.Runtime.InteropServices.InAttribute()] bool EndOfTimestamps);

        /// <summary>
        /// Five arguments arrive in fixed order. SerialNum and Version are both BSTRs, so swapping
        /// them in a handler would not be caught by the compiler.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(8)]
        void OnKeypadSerialNumber([global::System.Runtime.InteropServices.InAttribute()] int KeypadID, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string SerialNum, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Version, [global::System.Runtime.InteropServices.InAttribute()] int BatteryLevel, [global::System.Runtime.InteropServices.InAttribute()] bool EndOfSerialNumbers);
    }
}
