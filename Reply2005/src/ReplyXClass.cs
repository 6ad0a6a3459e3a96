/*
 * Exposes a COM component to managed code. ComImport with a GUID makes each new instance create
 * the registered COM object. No extern member has a managed body, so every call is forwarded to
 * that object. Work is requested through the methods, and results flow back through the events
 * that the object raises on its source interface.
 */
namespace Reply2005
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System;

	/// <summary>
	/// ComSourceInterfaces takes a null-separated list closed by a double null, here naming one
	/// interface; the runtime uses it to hook the events below to the COM object's connection
	/// point. ClassInterfaceType.None stops a class interface from being generated.
	/// </summary>
	[ComImport, TypeLibType((short) 34), Guid("69FC1183-7937-4BB1-A1C8-725B778511C9"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Reply2005.IReplyXEvents\0\0")]
	public class ReplyXClass : IReplyX, ReplyX, IReplyXEvents_Event
	{
		// Events
		public virtual extern event IReplyXEvents_OnKeypadDataReceivedEventHandler OnKeypadDataReceived;
		/// <summary>
		/// The events are extern, so adding or removing a handler goes to the COM event sink rather
		/// than to a managed delegate field; this class keeps no handler list of its own.
		/// </summary>
		public virtual extern event IReplyXEvents_OnKeypadNotificationEventHandler OnKeypadNotification;
		public virtual extern event IReplyXEvents_OnKeypadTimestampEventHandler OnKeypadTimestamp;
		public virtual extern event IReplyXEvents_OnLowBatteryWarningEventHandler OnLowBatteryWarning;
		public virtual extern event IReplyXEvents_OnDebugEventHandler OnDebug;
		public virtual extern event IReplyXEvents_OnErrorEventHandler OnError;
		public virtual extern event IReplyXEvents_OnSoftkeyDataReceivedEventHandler OnSoftkeyDataReceived;
		public virtual extern event IReplyXEvents_OnKeypadSerialNumberEventHandler OnKeypadSerialNumber;

		// Methods
		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
		public virtual extern void AddKeypad([In] int iKeypadNumber, [In] int iCount);
		/// <summary>
		/// Each DispId is the dispatch number that late-bound callers use for the member and has to
		/// match the COM object's type library; the file mixes hex and decimal, so 0x24 below is 36
		/// and 0x10 is 16.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
		public virtual extern void AddKeypadByString([In, MarshalAs(UnmanagedType.BStr)] string sKeypads);
		/// <summary>
		/// A caller that omits the argument compiles the default into its own call, so the COM
		/// object receives question number 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x24)]
		public virtual extern void BeginQuestion([In] int iQuestionNumber = 0);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x36)]
		public virtual extern bool CheckForAnyReplyDevice([In] int Port);
		/// <summary>
		/// The model enum crosses as its integer value, so passing mAutoDetect sends 5 and a
		/// returned 0 maps to mNone.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x37)]
		public virtual extern TxrstReplyModel CheckForReplyDevice([In] int Port, [In] TxrstReplyModel Model);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x25)]
		public virtual extern void CollectKeypadSerialNumbers();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
		public virtual extern void ClearDataBuffer();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x23)]
		public virtual extern void ClearLastError();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
		public virtual extern void ClearKeypadList();
		/// <summary>
		/// No PreserveSig is set, so a failing HRESULT from this or any other method is thrown as
		/// an exception; the bool is only the method's normal return value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
		public virtual extern bool Connect();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)]
		public virtual extern void Disconnect();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x1f)]
		public virtual extern bool IsKeypadInList([In] int KeypadID);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x26)]
		public virtual extern void RequestKeypadSerialNumbers();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x27)]
		public virtual extern void RequestKeypadTimestamps();
		/// <summary>
		/// Key names here and in LockKey and UnlockKey are marshalled as BSTRs, as are the keypad
		/// strings in the ByString methods.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
		public virtual extern bool IsKeyLocked([In, MarshalAs(UnmanagedType.BStr)] string sKey);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
		public virtual extern void LockAllKeys();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
		public virtual extern void LockKey([In, MarshalAs(UnmanagedType.BStr)] string sKey);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		public virtual extern void Paint();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
		public virtual extern void ResetBase();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
		public virtual extern void RemoveKeypad([In] int iKeypadNumber, [In] int iCount);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
		public virtual extern void RemoveKeypadByString([In, MarshalAs(UnmanagedType.BStr)] string sKeypads);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x2d)]
		public virtual extern void SetSubComponent([In] bool IsSubComponent);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
		public virtual extern void StartPolling();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
		public virtual extern void StopPolling();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
		public virtual extern void UnlockKey([In, MarshalAs(UnmanagedType.BStr)] string sKey);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
		public virtual extern void UnlockAllKeys();
	}
}
