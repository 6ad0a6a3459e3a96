/*
 * Keeps the connection state and the buzz filters that every buzzer system shares, and leaves the
 * hardware to the Open and Close a subclass supplies. Connect parses the keypad string into
 * handset numbers and then calls Open. A subclass reports presses through RaiseBuzz and
 * RaiseQuizMasterRemotePressed, which pass them on to the events only while connected. The keypad
 * list, the removed keypads and the locked keys are read on each buzz, so locking or removing
 * takes effect on the next press without touching the device.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BuzzerHAL
{
    /// <summary>
    /// What every buzzer system shares: the handsets of the keypad string, removed keypads and
    /// locked keys. A buzz from a handset outside the string, a removed keypad or a locked key is
    /// not passed on. Lights, question and battery handling do nothing unless a device has them.
    /// </summary>
    public abstract class BuzzerDevice : IBuzzerHAL
    {
        /// <summary>
        /// Handset numbers parsed from the keypad string, kept in string order with any overlap
        /// kept as well.
        /// </summary>
        private readonly List<int> _keypads = new List<int>();
        private readonly List<int> _removedKeypads = new List<int>();
        private readonly List<int> _lockedKeys = new List<int>();
        /// <summary>
        /// Blocks every buzz until UnlockAllKeys or Restorekeys clears it; UnlockKey leaves it set.
        /// </summary>
        private bool _allKeysLocked;
        /// <summary>
        /// Owner, string and channel are kept from the last Connect so that ReConnect can repeat it
        /// and Close gets the same owner that Open got.
        /// </summary>
        private Form _owner;
        private string _keypadString;
        private int _channel;

        public event BuzzEventHandler OnBuzz;
        public event QuizMasterRemotePressedHandler OnQuizMasterRemotePressed;
        public event LowBatteryEventHandler OnLowBattery;
        public event ErrorEventHandler OnError;
        public event ConnectionLostEventHandler OnConnectionLost;
        public event ConnectionFoundEventHandler OnConnectionFound;

        public abstract Capabilities Capabilities { get; }

        /// <summary>Opens the device for the owner form; false when it is not there.</summary>
        protected abstract bool Open(Form owner, int channel);

        protected abstract void Close(Form owner);

        public bool Connected { get; private set; }

        public int HandsetCount
        {
            // Counts list entries, so an overlapping string such as "1-3,2" gives 4, not 3.
            get { return _keypads.Count; }
        }

        public bool Connect(Form owner, string keypadString, int channel)
        {
            // Disconnect runs before _owner is replaced, so Close gets the owner the device was
            // opened with.
            Disconnect();
            _owner = owner;
            _keypadString = keypadString;
            _channel = channel;
            _keypads.Clear();
            _keypads.AddRange(ParseKeypadString(keypadString));
            // Connected stays false until Open returns, so RaiseBuzz drops any buzz raised during
            // Open.
            Connected = Open(owner, channel);
            return Connected;
        }

        public void Disconnect()
        {
            if (Connected)
            {
                Close(_owner);
            }
            Connected = false;
        }

        public bool ReConnect()
        {
            // Before the first Connect, _owner is null and this returns false without calling
            // Open.
            return _owner != null && Connect(_owner, _keypadString, _channel);
        }

        public void Dispose()
        {
            Disconnect();
        }

        /// <summary>Numbered keypads; a device whose handsets teams claim at sign-on says false.</summary>
        public virtual bool HasFixedKeypads()
        {
            return true;
        }

        public bool IsRedButton(ButtonStates state)
        {
            return state.Red;
        }

        /// <summary>A handset of the keypad string that has not been removed.</summary>
        protected bool IsKeypad(int nKeyPad)
        {
            return _keypads.Contains(nKeyPad) && !_removedKeypads.Contains(nKeyPad);
        }

        /// <summary>Passes a buzz on, unless the handset or key may not buzz now.</summary>
        protected void RaiseBuzz(int nKeyPad, ButtonStates state)
        {
            // AsInt gives 1..7 for A..G and 0 for red or no button, so LockKey("2") drops presses
            // of B; with several answer buttons pressed, only the first is checked against the
            // locks.
            if (!Connected || !IsKeypad(nKeyPad) || _allKeysLocked || _lockedKeys.Contains(state.AsInt()))
            {
                return;
            }
            if (OnBuzz != null)
            {
                OnBuzz(nKeyPad, state);
            }
        }

        protected void RaiseQuizMasterRemotePressed(QuizMasterRemoteCommands command)
        {
            // Remote commands are filtered only by the connection, not by handset or lock.
            if (Connected && OnQuizMasterRemotePressed != null)
            {
                OnQuizMasterRemotePressed(command);
            }
        }

        /// <summary>"1,5-8,10" gives 1,5,6,7,8,10; parts that are not numbers or ranges are skipped.</summary>
        private static List<int> ParseKeypadString(string keypadString)
        {
            List<int> result = new List<int>();
            foreach (string part in (keypadString ?? string.Empty).Split(','))
            {
                string[] range = part.Split('-');
                int first, last;
                // "5-8" splits into two numbers and yields 5..8; "3" has one element, so first and
                // last are both 3; "1-2-3" has three elements and is skipped; "8-5" yields nothing
                // because the loop never runs; a null string becomes one empty part that fails to
                // parse.
                if (range.Length <= 2 && int.TryParse(range[0], out first) && int.TryParse(range[range.Length - 1], out last))
                {
                    // Numbers below 1 are raised to 1, so "0-2" gives 1 and 2.
                    for (int n = Math.Max(first, 1); n <= last; n++)
                    {
                        result.Add(n);
                    }
                }
            }
            return result;
        }

        public void BeginQuestion(int nQuestion, bool checkBattery = false, bool isMultipleChoice = false, bool everyoneAnswers = false) { }
        public void EndQuestion() { }
        public void PauseQuestion() { }
        public void ContinueQuestion() { }

        public void LockKey(string key)
        {
            int n;
            // Keys are numbers as AsInt gives them, so a letter such as "A" fails to parse and
            // locks nothing; a key locked twice is stored only once.
            if (int.TryParse(key, out n) && !_lockedKeys.Contains(n))
            {
                _lockedKeys.Add(n);
            }
        }

        public void LockKeys()
        {
            _allKeysLocked = true;
        }

        public void UnlockKey(string key)
        {
            int n;
            if (int.TryParse(key, out n))
            {
                _lockedKeys.Remove(n);
            }
        }

        public void UnlockAllKeys()
        {
            _lockedKeys.Clear();
            _allKeysLocked = false;
        }

        public void Restorekeys()
        {
            UnlockAllKeys();
        }

        public void RemoveKeypad(int nKeyPad)
        {
            // Duplicates may be added; IsKeypad only asks whether the number is present, and
            // RestoreKeypads clears them all at once.
            _removedKeypads.Add(nKeyPad);
        }

        public void RestoreKeypads()
        {
            _removedKeypads.Clear();
        }

        public void LigthOn(int nKeyPad) { }
        public void LigthOff(int nKeyPad) { }
        public void LigthsOn() { }
        public void LigthsOff() { }
        public void BlinkOn(int nKeyPad, int place = 0) { }
        public void StopBlink() { }
        public void SetWinner(int nKeyPad) { }

        /// <summary>
        /// Returns a zero handle, and UnregisterForUsbEvents below does nothing with the handle it
        /// is given.
        /// </summary>
        public IntPtr RegisterForUsbEvents(IntPtr hwnd)
        {
            return IntPtr.Zero;
        }

        public void UnregisterForUsbEvents(IntPtr handle) { }
        public void SetWifiAvoidance(WifiAvoidanceEnum avoidance) { }
    }
}
