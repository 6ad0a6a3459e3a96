// Stand-in for DirectShowLib (the DirectShow interop): the list of capture devices of a
// category. There is no camera on these machines, so every category lists no device.
using System;

namespace DirectShowLib
{
    public static class FilterCategory
    {
        /// <summary>CLSID_VideoInputDeviceCategory: cameras and other video capture devices.</summary>
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86");
    }

    public class DsDevice
    {
        private DsDevice(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public static DsDevice[] GetDevicesOfCat(Guid filterCategory)
        {
            return new DsDevice[0];
        }
    }
}
