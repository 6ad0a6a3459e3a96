using System.Xml.Serialization;

namespace iQSettings
{
    /// <summary>
    /// Values are implicit, so each member's number is its position; reordering or inserting
    /// changes what saved integers mean, while XML serialization writes the member name instead.
    /// </summary>
    public enum ScreenResolution
    {
        sm800x600,   // name 800 x 600
        sm1024x768,  // name 1024 x 768
        sm1280x960,  // name 1280 x 960
        sm1280x1024, // name 1280 x 1024
        sm1600x1200, // name 1600 x 1200
        sm1280x720,  // name 1280 x 720
        sm1360x768,  // name 1360 x 768
        sm1365x768,  // name 1365 x 768
        sm1600x900,  // name 1600 x 900
        sm1920x1080, // name 1920 x 1080
        sm1280x800,  // name 1280 x 800
        sm1440x900,  // name 1440 x 900
        sm1600x1024, // name 1600 x 1024
        sm1680x1050, // name 1680 x 1050
        sm1920x1200, // name 1920 x 1200

        // The names setup uses, equal to the values above.
        Resolution_800x600 = sm800x600,
        Resolution_1024x768 = sm1024x768,
        Resolution_1280x960 = sm1280x960,
        Resolution_1280x1024 = sm1280x1024,
        Resolution_1600x1200 = sm1600x1200,
        Resolution_1280x720 = sm1280x720,
        Resolution_1360x768 = sm1360x768,
        Resolution_1365x768 = sm1365x768,
        Resolution_1600x900 = sm1600x900,
        Resolution_1920x1080 = sm1920x1080,
        Resolution_1280x800 = sm1280x800,
        Resolution_1440x900 = sm1440x900,
        Resolution_1600x1024 = sm1600x1024,
        Resolution_1680x1050 = sm1680x1050,
        Resolution_1920x1200 = sm1920x1200
    }

    /// <summary>
    /// Members after None count up from 1 in this order, not by level.
    /// </summary>
    public enum WifiAvoidanceEnum
    {
        None = 0,
        MidHigh,
        High,
        Mid,
        LowHigh,
        Low,
        LowMid
    }

    /// <summary>
    /// FullscreenExclusive is 0, the default for an unset field.
    /// </summary>
    public enum WindowMode
    {
        FullscreenExclusive,    // Fullscreen Exclusive
        FullscreenWindowed,     // Fullscreen Windowed
        Windowed,               // Windowed

        // The names setup uses, equal to the values above.
        FullScreen = FullscreenExclusive,
        Fullscreen_Exclusive = FullscreenExclusive,
        Fullscreen_Windowed = FullscreenWindowed
    }
}
