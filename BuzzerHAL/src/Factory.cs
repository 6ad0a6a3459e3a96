using System;

namespace BuzzerHAL
{
    public static class Factory
    {
        /// <summary>
        /// The keyboard device is built in; every other system is served by the hardware driver
        /// assembly BuzzerHAL.Hardware beside this one.
        /// </summary>
        public static IBuzzerHAL Create(Device device)
        {
            if (device == Device.KEYBOARD)
            {
                return new KeyboardDevice();
            }
            Type hardware = Type.GetType("BuzzerHAL.Hardware.HardwareDevice, BuzzerHAL.Hardware", true);
            return (IBuzzerHAL)Activator.CreateInstance(hardware, device);
        }
    }

    /// <summary>Windows messages for USB devices coming and going.</summary>
    public static class BuzzerHelper
    {
        public const int WM_DEVICECHANGE = 0x0219;
        public const int DBT_DEVICEARRIVAL = 0x8000;
    }
}
