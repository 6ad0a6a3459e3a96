/*
 * Declares how managed code calls a native COM object. Every method here has no body and is marked
 * InternalCall, so the runtime sends each call to the native implementation through COM interop.
 * The calls take keypad numbers with counts, strings of keypads or keys, question numbers and port
 * numbers, and most return nothing. Only IsKeyLocked, Connect, IsKeypadInList and
 * CheckForAnyReplyDevice return bool, and CheckForReplyDevice returns a TxrstReplyModel. The
 * interface holds no fields, so whatever state the calls change is kept on the native side.
 */
namespace Reply2005 {

    /// <summary>
    /// ComImport with this Guid ties the interface to the native interface of the same identifier.
    /// If the Guid differs from the one the native object answers to, the runtime's QueryInterface
    /// fails and casting the COM object to IReplyX throws InvalidCastException.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("A06675D8-8126-4EE5-AC11-0B17B6DB1D5E")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
    public interface IReplyX {

        /// <summary>
        /// There is no InterfaceType attribute, so the interface is treated as dual and managed
        /// calls go through vtable slots in declaration order, not by DispId. DispIds out of
        /// numeric order, such as 45 before 31, therefore cause no problem, but moving or inserting
        /// a member shifts every later slot. No member has PreserveSig, so a failing HRESULT from
        /// the native side is raised as a .NET exception.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void Paint();

        /// <summary>
        /// Both ints are passed by value as they are. No managed code checks their sign or range,
        /// so any limit comes from the native object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        void AddKeypad([global::System.Runtime.InteropServices.InAttribute()] int iKeypadNumber, [global::System.Runtime.InteropServices.InAttribute()] int iCount);

        /// <summary>
        /// The string is marshaled as a BSTR copy that the runtime frees after the call. Managed
        /// code does not parse it; the native object reads its contents.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        void AddKeypadByString([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string sKeypads);

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        void ClearDataBuffer();

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        void ClearKeypadList();

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        void RemoveKeypad([global::System.Runtime.InteropServices.InAttribute()] int iKeypadNumber, [global::System.Runtime.InteropServices.InAttribute()] int iCount);

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(8)]
        void RemoveKeypadByString([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string sKeypads);

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(9)]
        void ResetBase();

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(10)]
        void StartPolling();

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(11)]
        void StopPolling();

        /// <summary>
        /// The return value has no MarshalAs, so it follows the COM default of VARIANT_BOOL: the
        /// native side returns -1 for true and 0 for false, and the key name goes in as a BSTR.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(12)]
        bool IsKeyLocked([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string sKey);

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(13)]
        void LockKey([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string sKey);

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(14)]
        void LockAllKeys();

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(15)]
        void UnlockKey([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string sKey);

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(16)]
        void UnlockAllKeys();

        /// <summary>
        /// A false result is only what the native side reports as its return value. A failing
        /// HRESULT from the same call is still thrown as an exception, so callers may need to
        /// handle both.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(17)]
        bool Connect();

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(18)]
        void Disconnect();

        /// <summary>
        /// The bool is marshaled as a VARIANT_BOOL, like the bool returns, so true reaches the
        /// native side as -1.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(45)]
        void SetSubComponent([global::System.Runtime.InteropServices.InAttribute()] bool IsSubComponent);

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(31)]
        bool IsKeypadInList([global::System.Runtime.InteropServices.InAttribute()] int KeypadID);

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(35)]
        void ClearLastError();

        /// <summary>
        /// The default 0 is compiled into each caller that leaves the argument out. Changing it
        /// here only affects code that is compiled again against this interface.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(36)]
        void BeginQuestion([global::System.Runtime.InteropServices.InAttribute()] int iQuestionNumber = 0);

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(37)]
        void CollectKeypadSerialNumbers();

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(38)]
        void RequestKeypadSerialNumbers();

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(39)]
        void RequestKeypadTimestamps();

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(54)]
        bool CheckForAnyReplyDevice([global::System.Runtime.InteropServices.InAttribute()] int Port);

        /// <summary>
        /// Model goes out as the enum's underlying integer, and the result is cast back from an
        /// integer. A returned number that matches no named member of TxrstReplyModel is still
        /// accepted without error.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(55)]
        Reply2005.TxrstReplyModel CheckForReplyDevice([global::System.Runtime.InteropServices.InAttribute()] int Port, [global::System.Runtime.InteropServices.InAttribute()] Reply2005.TxrstReplyModel Model);
    }
}
