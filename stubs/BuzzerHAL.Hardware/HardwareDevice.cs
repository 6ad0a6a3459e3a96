// Stand-in for the buzzer hardware drivers (Sony Buzz! USB and wireless, Reply CRS940 and RTPG12,
// RF217/RF215/RF317 keypads, X83/XG8/X61, iGroup/iVote, the virtual keypads). None of them can
// be reached here, so one plain device serves every hardware Device value: it connects to the
// keypads of the keypad string (Device.None has no hardware and does not connect) and raises
// events only when a test calls Press or PressRemote. Every system needs its keypads signed on;
// the Sony buzzers and the game port have no numbered keypads (their handsets claim teams).
using System.Windows.Forms;

namespace BuzzerHAL.Hardware
{
    public class HardwareDevice : BuzzerDevice
    {
        private readonly Device _device;
        private readonly Capabilities _capabilities = new Capabilities { NeedsSignOn = true, HasMultiButton = true, HasRedButton = true };

        public HardwareDevice(Device device)
        {
            _device = device;
        }

        public override Capabilities Capabilities
        {
            get { return _capabilities; }
        }

        public override bool HasFixedKeypads()
        {
            return _device != Device.UDP_USB && _device != Device.UDP_RF && _device != Device.RETROUSB;
        }

        protected override bool Open(Form owner, int channel)
        {
            return _device != Device.None;
        }

        protected override void Close(Form owner)
        {
        }

        public void Press(int handset, ButtonStates state)
        {
            RaiseBuzz(handset, state);
        }

        public void PressRemote(QuizMasterRemoteCommands command)
        {
            RaiseQuizMasterRemotePressed(command);
        }
    }
}
