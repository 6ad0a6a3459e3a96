/*
 * Turns key presses on the owner form into buzz events: a plain digit key buzzes red for its
 * handset and remembers it, then a NumPad 1..7 key answers for that handset. Open hooks the form's
 * KeyDown and Close unhooks it.
 */
using System.Windows.Forms;

namespace BuzzerHAL
{
    /// <summary>
    /// The keyboard as buzzers: digit keys 1..9 and 0 alone buzz (red) for handsets 1..10, and NumPad1..7
    /// answer A..G for the handset that buzzed last. Digits of handsets outside the keypad string
    /// or removed are ignored. Keys are read from the owner form.
    /// </summary>
    internal class KeyboardDevice : BuzzerDevice
    {
        /// <summary>
        /// One instance shared by every keyboard device; it reports red and multi-button support
        /// and no auto lockout.
        /// </summary>
        private static readonly Capabilities KeyboardCapabilities = new Capabilities
        {
            NeedsSignOn = false,
            HasAutoLockout = false,
            HasMultiButton = true,
            HasRedButton = true,
            isSlowDevice = false
        };

        private int _lastHandset;

        public override Capabilities Capabilities
        {
            get { return KeyboardCapabilities; }
        }

        protected override bool Open(Form owner, int channel)
        {
            if (owner == null)
            {
                return false;
            }
            // Reset so NumPad keys are ignored until a digit has buzzed after this Open.
            _lastHandset = 0;
            // KeyPreview lets the form see keys before its focused control does.
            owner.KeyPreview = true;
            owner.KeyDown += Owner_KeyDown;
            return true;
        }

        protected override void Close(Form owner)
        {
            owner.KeyDown -= Owner_KeyDown;
        }

        private void Owner_KeyDown(object sender, KeyEventArgs e)
        {
            // Digit keys are consecutive from D0, so D7 gives 7 and D0 gives 10. For other keys
            // the value means nothing, but the range test below runs before IsKeypad.
            int handset = e.KeyCode == Keys.D0 ? 10 : e.KeyCode - Keys.D0;
            // Modifiers must be none, so Shift+3 and the like don't buzz.
            if (e.Modifiers == Keys.None && e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9 && IsKeypad(handset))
            {
                _lastHandset = handset;
                RaiseBuzz(handset, new ButtonStates { Red = true });
            }
            else if (e.KeyCode >= Keys.NumPad1 && e.KeyCode <= Keys.NumPad7 && _lastHandset > 0)
            {
                ButtonStates state = new ButtonStates();
                switch (e.KeyCode)
                {
                    case Keys.NumPad1: state.A = true; break;
                    case Keys.NumPad2: state.B = true; break;
                    case Keys.NumPad3: state.C = true; break;
                    case Keys.NumPad4: state.D = true; break;
                    case Keys.NumPad5: state.E = true; break;
                    case Keys.NumPad6: state.F = true; break;
                    case Keys.NumPad7: state.G = true; break;
                }
                RaiseBuzz(_lastHandset, state);
            }
        }
    }
}
