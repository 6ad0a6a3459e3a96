// Interop types of the Unity Web Player type library that the imported file refers to but lacks:
// the coclass interface and the event interface that the event provider implements.
using System.Runtime.InteropServices;

namespace UnityWebPlayerAXLib
{
    [ComImport, Guid("6130BEAD-7375-4DB7-8B6D-7E41303CE675"), CoClass(typeof(UnityWebPlayerClass))]
    public interface UnityWebPlayer : _DUnityWebPlayerAX, _DUnityWebPlayerAXEvents_Event
    {
    }

    [ComVisible(false), ComEventInterface(typeof(_DUnityWebPlayerAXEvents), typeof(_DUnityWebPlayerAXEvents_EventProvider))]
    public interface _DUnityWebPlayerAXEvents_Event
    {
        event _DUnityWebPlayerAXEvents_ReadyStateChangeEventHandler ReadyStateChange;
        event _DUnityWebPlayerAXEvents_OnExternalCallEventHandler OnExternalCall;
    }
}
