/*
 * Checks whether a graphics adapter lists a display mode matching one of the engine's fixed
 * resolution choices. The adapter index is looked up in the Direct3D manager's adapter list. Each
 * supported display mode of that adapter is then compared against the width and height tied to the
 * requested enum value. Only width and height are compared, so refresh rate and pixel format play
 * no part in the answer.
 */
using Brume;

using Microsoft.DirectX.Direct3D;

namespace torsaNix.Helpers
{
    class ScreenResolutions
    {
        /// <summary>
        /// Returns true as soon as one supported mode matches the requested size. An adapter index
        /// at or beyond the adapter count, an enum value without a case, or an adapter listing no
        /// matching mode all end in false.
        /// </summary>
        public static bool Supported(BrumeInitParams displayMode, int adapter)
        {
            int counter = Manager.Adapters.Count;
            // The index is checked against the adapter count before indexing, so asking for a
            // second adapter on a single-adapter machine returns false instead of indexing past
            // the list.
            if (counter > adapter)
            {
                AdapterInformation info = Manager.Adapters[adapter];
                foreach (DisplayMode disp in info.SupportedDisplayModes)
                {
                    // The switch sits inside the loop, so the requested mode is examined again for
                    // each listed display mode; a break only leaves the switch and moves on to the
                    // next mode.
                    switch (displayMode)
                    {
                        case BrumeInitParams.Mode800x600:
                            {
                                if (disp.Width == 800 && disp.Height == 600)
                                    return true;
                                break;
                            }
                        case BrumeInitParams.Mode1024x768:
                            {
                                if (disp.Width == 1024 && disp.Height == 768)
                                    return true;
                                break;
                            }
                        case BrumeInitParams.Mode1280x1024:
                            {
                                if (disp.Width == 1280 && disp.Height == 1024)
                                    return true;
                                break;
                            }
                        case BrumeInitParams.Mode1600x1200:
                            {
                                if (disp.Width == 1600 && disp.Height == 1200)
                                    return true;
                                break;
                            }
                        case BrumeInitParams.Mode1280x720:
                            {
                                if (disp.Width == 1280 && disp.Height == 720)
                                    return true;
                                break;
                            }
                        case BrumeInitParams.Mode1368x768:
                            {
                                if (disp.Width == 1366 && disp.Height == 768)
                                    return true;
                                break;
                            }
                        case BrumeInitParams.Mode1600x900:
                            {
                                if (disp.Width == 1600 && disp.Height == 900)
                                    return true;
                                break;
                            }
                        case BrumeInitParams.Mode1920x1080:
                            {
                                if (disp.Width == 1920 && disp.Height == 1080)
                                    return true;
                                break;
                            }
                        case BrumeInitParams.Mode1280x800:
                            {
                                if (disp.Width == 1280 && disp.Height == 800)
                                    return true;
                                break;
                            }
                        case BrumeInitParams.Mode1440x900:
                            {
                                if (disp.Width == 1440 && disp.Height == 900)
                                    return true;
                                break;
                            }
                        case BrumeInitParams.Mode1680x1050:
                            {
                                if (disp.Width == 1680 && disp.Height == 1050)
                                    return true;
                                break;
                            }
                        case BrumeInitParams.Mode1920x1200:
                            {
                                if (disp.Width == 1920 && disp.Height == 1200)
                                    return true;
                                break;
                            }
                        // An enum value with no case matches nothing, so the loop runs through all
                        // modes and the method returns false.
                        default:
                            break;
                    }
                }
            }
            // Reached when no listed mode had the requested width and height, or when the adapter
            // index was out of range.
            return false;
        }
    }
}
