/*
 * Declares COM interop types for an ActiveX player control and the managed plumbing that turns its
 * connection-point callbacks into .NET events. Adding a handler to an event of
 * _DUnityWebPlayerAXEvents_EventProvider finds the connection point for the event interface if
 * needed. It then creates a sink helper holding that one delegate, registers the sink with Advise
 * and keeps the returned cookie. Calls arriving on a sink's ReadyStateChange or OnExternalCall
 * forward the argument to its delegate. Removing a handler unregisters the first sink with an
 * equal delegate, and removing the last sink releases the connection point.
 */
namespace UnityWebPlayerAXLib {
    /// <summary>
    /// Each instance serves one added handler: the provider sets only one of its two delegate
    /// fields, so the method for the other event does nothing on that sink.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _DUnityWebPlayerAXEvents_SinkHelper : _DUnityWebPlayerAXEvents {
        /// <summary>
        /// Set only by the ReadyStateChange add accessor after Advise succeeds, and compared with
        /// Equals when that handler is removed.
        /// </summary>
        public _DUnityWebPlayerAXEvents_ReadyStateChangeEventHandler m_ReadyStateChangeDelegate;

        public _DUnityWebPlayerAXEvents_OnExternalCallEventHandler m_OnExternalCallDelegate;

        /// <summary>
        /// Cookie returned by Advise and later passed to Unadvise; it stays 0 until the add
        /// accessor stores it.
        /// </summary>
        public int m_dwCookie;

        public void ReadyStateChange(int readyState) {
            // Sinks made for OnExternalCall leave this field null, so a ReadyStateChange call
            // reaching such a sink is dropped here.
            if (m_ReadyStateChangeDelegate != null) {
                m_ReadyStateChangeDelegate(readyState);
            }
        }

        public void OnExternalCall(string value) {
            if (m_OnExternalCallDelegate != null) {
                m_OnExternalCallDelegate(value);
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly, such as the provider's add accessors, creates
        /// sinks.
        /// </summary>
        internal _DUnityWebPlayerAXEvents_SinkHelper() {
            m_dwCookie = 0;
            m_ReadyStateChangeDelegate = null;
            m_OnExternalCallDelegate = null;
        }
    }
    
    /// <summary>
    /// Both events share one connection point and one sink list, and every accessor locks on this
    /// instance before touching them.
    /// </summary>
    internal sealed class _DUnityWebPlayerAXEvents_EventProvider : _DUnityWebPlayerAXEvents_Event, System.IDisposable {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        private System.Collections.ArrayList m_aEventSinkHelpers;

        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// The cast throws InvalidCastException if the object is not a connection point container;
        /// no connection point is looked up until the first handler is added.
        /// </summary>
        public _DUnityWebPlayerAXEvents_EventProvider(object connectionPointContainer) {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)connectionPointContainer;
        }

        /// <summary>
        /// The Guid is the one declared on _DUnityWebPlayerAXEvents. Init also replaces the sink
        /// list with an empty one, so it runs only when no connection point is held.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            System.Guid eventsInterfaceId = new System.Guid("D10F4BFD-C3ED-44B7-BD0D-83F05E4D52D5");
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsInterfaceId, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public event _DUnityWebPlayerAXEvents_ReadyStateChangeEventHandler ReadyStateChange {
            add {
                // The lock keeps a concurrent add or remove on either event from seeing a
                // half-built connection point or list.
                lock (this) {
                    if (m_ConnectionPoint == null) {
                        Init();
                    }
                    _DUnityWebPlayerAXEvents_SinkHelper sinkHelper = new _DUnityWebPlayerAXEvents_SinkHelper();
                    int cookie = 0;
                    // Advise runs before the delegate is stored and before the sink is listed, so
                    // if it throws, no sink is added to the list.
                    m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_ReadyStateChangeDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove {
                lock (this) {
                    // A null list means no handler has been added yet or the last one was removed,
                    // so removing then does nothing.
                    if (m_aEventSinkHelpers == null) {
                        return;
                    }
                    // Count is read before removal; the loop breaks right after RemoveAt, so the
                    // stale bound is never used. Only the first matching sink goes, so a handler
                    // added twice must be removed twice.
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++) {
                        _DUnityWebPlayerAXEvents_SinkHelper sinkHelper = (_DUnityWebPlayerAXEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // Delegate Equals compares target and method, so a new delegate over the
                        // same method and object still matches.
                        if (sinkHelper.m_ReadyStateChangeDelegate != null && sinkHelper.m_ReadyStateChangeDelegate.Equals(value)) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // Count is the size before removal, and it includes sinks of both
                            // events. With one sink left, count is 1: the connection point is
                            // released and both fields are nulled, so the next add calls Init
                            // again.
                            if (count <= 1) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        public event _DUnityWebPlayerAXEvents_OnExternalCallEventHandler OnExternalCall {
            add {
                lock (this) {
                    if (m_ConnectionPoint == null) {
                        Init();
                    }
                    _DUnityWebPlayerAXEvents_SinkHelper sinkHelper = new _DUnityWebPlayerAXEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_OnExternalCallDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            // Works the same as the ReadyStateChange remover, but matches on the OnExternalCall
            // delegate.
            remove {
                lock (this) {
                    if (m_aEventSinkHelpers == null) {
                        return;
                    }
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++) {
                        _DUnityWebPlayerAXEvents_SinkHelper sinkHelper = (_DUnityWebPlayerAXEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_OnExternalCallDelegate != null && sinkHelper.m_OnExternalCallDelegate.Equals(value)) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (count <= 1) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only suppresses finalization. Registered sinks stay advised and the connection point is
        /// kept.
        /// </summary>
        public void Dispose() {
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// ComImport class: members are extern InternalCall, so each call goes to the COM object
    /// through the DispId shown on it.
    /// </summary>
    [
        System.Runtime.InteropServices.ClassInterface(((System.Int16)(0)))
        , System.Runtime.InteropServices.ComSourceInterfaces("UnityWebPlayerAXLib._DUnityWebPlayerAXEvents\0\0")
        , System.Runtime.InteropServices.Guid("444785F1-DE89-4295-863A-D46C3A781394")
        , System.Runtime.InteropServices.TypeLibType(((System.Int16)(34)))
        , System.Runtime.InteropServices.ComImport()
    ]
    public class UnityWebPlayerClass : UnityWebPlayerAXLib._DUnityWebPlayerAX, UnityWebPlayerAXLib.UnityWebPlayer, UnityWebPlayerAXLib._DUnityWebPlayerAXEvents_Event {

        /// <summary>
        /// These events have no managed body here. ComSourceInterfaces names
        /// _DUnityWebPlayerAXEvents as the class's source interface.
        /// </summary>
        public virtual extern event _DUnityWebPlayerAXEvents_ReadyStateChangeEventHandler ReadyStateChange;
        public virtual extern event _DUnityWebPlayerAXEvents_OnExternalCallEventHandler OnExternalCall;

        /// <summary>
        /// obj and method are marshaled as BSTRs and val as a VARIANT, so val may hold any value a
        /// VARIANT can carry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        public virtual extern void SendMessage([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string obj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string method, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object val);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetPluginVersion();

        /// <summary>
        /// The release argument is sent as a BSTR, and the result comes back as a BSTR converted to
        /// a managed string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(4)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetUnityVersion([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string release);
    }

    /// <summary>
    /// Methods here carry the same DispIds as the class members that implement them, 2 to 4.
    /// </summary>
    [
        System.Runtime.InteropServices.Guid("6130BEAD-7375-4DB7-8B6D-7E41303CE675")
        , System.Runtime.InteropServices.TypeLibType(((short)(4288)))
        , System.Runtime.InteropServices.ComImport()
    ]
    public interface _DUnityWebPlayerAX {

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        void SendMessage([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string obj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string method, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object val);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetPluginVersion();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(4)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetUnityVersion([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string release);
    }

    /// <summary>
    /// Its Guid is the one Init passes to FindConnectionPoint, and the sink helper implements this
    /// interface to receive the calls.
    /// </summary>
    [
        System.Runtime.InteropServices.Guid("D10F4BFD-C3ED-44B7-BD0D-83F05E4D52D5")
        , System.Runtime.InteropServices.InterfaceType(((System.Int16)(2)))
        , System.Runtime.InteropServices.TypeLibType(((short)(4096)))
        , System.Runtime.InteropServices.ComImport()
    ]
    public interface _DUnityWebPlayerAXEvents {

        /// <summary>
        /// Only this method is marked PreserveSig. OnExternalCall has DispId 1 and takes its value
        /// as a BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(-609)]
        void ReadyStateChange(int readyState);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        void OnExternalCall([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string value);
    }

    /// <summary>
    /// Parameter types match the event interface methods, so sinks pass arguments straight to these
    /// delegates.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _DUnityWebPlayerAXEvents_OnExternalCallEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string value);
    
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _DUnityWebPlayerAXEvents_ReadyStateChangeEventHandler(int readyState);
}
