/*
 * Bundles chosen players, slot count and the fill-up flag for one wheel.
 */
using TORVORIO.QX.Plugin;
using System.Collections.Generic;

namespace WheelOfFortune
{
    internal class WheelConfig
    {
        internal List<IPlayer> SelectedPlayers { get; set; }
        internal bool FillUpWheel { get; set; }
        internal int NumberOfSlots { get; set; }
    }
}
