/*
 * Forwards remoting client calls to the keypad device held by HiddenForm.Instance and passes
 * device events back out through .NET events. Every method reads HiddenForm.Instance with no null
 * check, so it must be set before any client calls in. The internal Raise methods are the only
 * shown code that fires the events. They run handlers on the raising thread, and a handler that
 * throws stops the rest of the invocation list and passes the exception to the raiser.
 */
using System;
using System.Windows.Forms;
using BuzzerHAL;

namespace ReplySvr
{
    /// <summary>
    /// The remote object clients reach at ipc://localhost:9090/ReplyServer. Its methods go to the
    /// keypad device of the HiddenForm; the device's events come back to the clients through its events.
    /// </summary>
    public class ReplyServerImpl : MarshalByRefObject
    {
        public event BuzzEventHandler OnBuzz;
        public event LowBatteryEventHandler OnLowBattery;
        public event ErrorEventHandler OnError;
        public event ConnectionLostEventHandler OnConnectionLost;
        public event ConnectionFoundEventHandler OnConnectionFound;

        /// <summary>The served object lives as long as the program.</summary>
        public override object InitializeLifetimeService()
        {
            // Returning null gives the object no lease, so remoting never disconnects it for being
            // idle.
            return null;
        }

        public bool Connect(string keypadString, int channel)
        {
            return HiddenForm.Instance.Connect(keypadString, channel);
        }

        public bool Connected()
        {
            return HiddenForm.Instance.Connected();
        }

        public void Disconnect()
        {
            HiddenForm.Instance.Disconnect();
        }

        public int HandsetCount()
        {
            return HiddenForm.Instance.HandsetCount();
        }

        public void BeginQuestion(int nQuestion, bool bCheckBattery)
        {
            HiddenForm.Instance.BeginQuestion(nQuestion, bCheckBattery);
        }

        public void EndQuestion()
        {
            HiddenForm.Instance.EndQuestion();
        }

        public void LockKey(string key)
        {
            HiddenForm.Instance.LockKey(key);
        }

        public void LockKeys()
        {
            HiddenForm.Instance.LockKeys();
        }

        public void UnlockKey(string key)
        {
            HiddenForm.Instance.UnlockKey(key);
        }

        public void UnlockAllKeys()
        {
            HiddenForm.Instance.UnlockAllKeys();
        }

        public void Restorekeys()
        {
            HiddenForm.Instance.Restorekeys();
        }

        public void RemoveKeypad(int nKeyPad)
        {
            HiddenForm.Instance.RemoveKeypad(nKeyPad);
        }

        public void RestoreKeypads()
        {
            HiddenForm.Instance.RestoreKeypads();
        }

        public void SetWifiAvoidance(WifiAvoidanceEnum e)
        {
            HiddenForm.Instance.SetWifiAvoidance(e);
        }

        /// <summary>Writes a line in the status window (on the form's thread).</summary>
        public void Diag(string s)
        {
            // Invoke blocks the caller until the form's thread has run the delegate. Form controls
            // may only be touched from the thread that created them, and client calls arrive on
            // remoting threads.
            HiddenForm.Instance.Invoke(new MethodInvoker(
                delegate
                {
                    HiddenForm.Instance.Diag(s);
                }));
        }

        internal void RaiseOnBuzz(int nKeyPad, ButtonStates state)
        {
            // Copying the event to a local first means a handler removed on another thread between
            // the null check and the call cannot leave a null delegate to invoke. Every Raise
            // method uses the same pattern.
            BuzzEventHandler handler = OnBuzz;
            if (handler != null)
            {
                // Handlers run on the thread that called RaiseOnBuzz, not on the form's thread.
                handler(nKeyPad, state);
            }
        }

        internal void RaiseOnLowBattery(int nKeyPad)
        {
            LowBatteryEventHandler handler = OnLowBattery;
            if (handler != null)
            {
                handler(nKeyPad);
            }
        }

        internal void RaiseOnError(int code, string message)
        {
            ErrorEventHandler handler = OnError;
            if (handler != null)
            {
                handler(code, message);
            }
        }

        internal void RaiseOnConnectionLost()
        {
            ConnectionLostEventHandler handler = OnConnectionLost;
            if (handler != null)
            {
                handler();
            }
        }

        internal void RaiseOnConnectionFound()
        {
            ConnectionFoundEventHandler handler = OnConnectionFound;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
