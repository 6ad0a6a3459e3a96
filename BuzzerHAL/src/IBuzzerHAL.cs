/*
 * Contract for a buzzer system: the caller connects with an owner form, a keypad string and a
 * channel, marks questions with BeginQuestion and EndQuestion, locks keys and drives handset
 * lights, and hears presses and status through the six events. Handsets travel as numbers
 * (nKeyPad) and presses as ButtonStates, while the lock methods name a key by text.
 */
using System;
using System.Windows.Forms;

namespace BuzzerHAL
{
    /// <summary>
    /// nKeyPad is the handset number; state may hold several flags, and AsInt reports only the
    /// first of A..G that is set.
    /// </summary>
    public delegate void BuzzEventHandler(int nKeyPad, ButtonStates state);
    public delegate void QuizMasterRemotePressedHandler(QuizMasterRemoteCommands command);
    public delegate void LowBatteryEventHandler(int nKeyPad);
    public delegate void ErrorEventHandler(int code, string message);
    public delegate void ConnectionLostEventHandler();
    public delegate void ConnectionFoundEventHandler();

    /// <summary>
    /// One buzzer or keypad system. Handsets are numbered as in the keypad string ("1-50",
    /// "1,2,3"); keys are named by ButtonStates.AsInt as text ("1".."7" for A..G, "0" for red).
    /// </summary>
    public interface IBuzzerHAL : IDisposable
    {
        event BuzzEventHandler OnBuzz;
        event QuizMasterRemotePressedHandler OnQuizMasterRemotePressed;
        event LowBatteryEventHandler OnLowBattery;
        event ErrorEventHandler OnError;
        event ConnectionLostEventHandler OnConnectionLost;
        event ConnectionFoundEventHandler OnConnectionFound;

        bool Connect(Form owner, string keypadString, int channel);
        void Disconnect();
        bool ReConnect();
        bool Connected { get; }
        int HandsetCount { get; }
        Capabilities Capabilities { get; }
        bool HasFixedKeypads();
        bool IsRedButton(ButtonStates state);

        /// <summary>
        /// The three flags default to false, so BeginQuestion(n) alone sets none of them.
        /// </summary>
        void BeginQuestion(int nQuestion, bool checkBattery = false, bool isMultipleChoice = false, bool everyoneAnswers = false);
        void EndQuestion();
        void PauseQuestion();
        void ContinueQuestion();

        void LockKey(string key);
        void LockKeys();
        void UnlockKey(string key);
        void UnlockAllKeys();
        void Restorekeys();
        void RemoveKeypad(int nKeyPad);
        void RestoreKeypads();

        void LigthOn(int nKeyPad);
        void LigthOff(int nKeyPad);
        void LigthsOn();
        void LigthsOff();
        void BlinkOn(int nKeyPad, int place = 0);
        void StopBlink();
        void SetWinner(int nKeyPad);

        /// <summary>
        /// BuzzerHelper holds the WM_DEVICECHANGE and DBT_DEVICEARRIVAL values for messages to the
        /// window behind hwnd.
        /// </summary>
        IntPtr RegisterForUsbEvents(IntPtr hwnd);
        void UnregisterForUsbEvents(IntPtr handle);
        void SetWifiAvoidance(WifiAvoidanceEnum avoidance);
    }
}
