using System.Drawing;
using System.Linq;
using TORVORIO.QX.Plugin;
using TORVORIO.QX.Plugin.Settings;

namespace Clock
{
    /// <summary>
    /// Settings of the clock screen: the countdown time, the mode ("C" shows the time of day,
    /// anything else counts down), the announcement, the background and the two sounds.
    /// </summary>
    public class Settings
    {
        public int Hours { get; set; }
        public int Minutes { get; set; }
        public int Seconds { get; set; }
        public Image BackgroundImage { get; set; }
        public string Announcement { get; set; }
        public string Mode { get; set; }
        /// <summary>
        /// Ticking sound, base64; null means none.
        /// </summary>
        public string MusicBase64 { get; set; }
        /// <summary>
        /// Sound played when the countdown reaches zero, base64; null means none.
        /// </summary>
        public string TimerExpiresMusicBase64 { get; set; }

        public static Settings FromBag(PropertyBag _propertyBag, IPluginSink sink)
        {
            var settings = new Settings();
            // An empty bag means nothing was saved yet, so defaults are used. Otherwise every key
            // ToBag writes is read back.
            if (_propertyBag.HasProperties)
            {
                settings.BackgroundImage = _propertyBag.LoadImages("backgroundimage").FirstOrDefault();
                settings.Hours = _propertyBag["hours"].AsInt;
                settings.Minutes = _propertyBag["minutes"].AsInt;
                settings.Seconds = _propertyBag["seconds"].AsInt;
                settings.Announcement = _propertyBag["announcement"].AsString;
                settings.Mode = _propertyBag["mode"].AsString;
                settings.MusicBase64 = _propertyBag["music"].AsString;
                settings.TimerExpiresMusicBase64 = _propertyBag["timerexpiresmusic"].AsString;
            }
            else
            {
                settings.BackgroundImage = null;
                settings.Hours = 0;
                settings.Minutes = 5;
                settings.Seconds = 0;
                settings.Announcement = string.Empty;
                settings.Mode = "C";
                settings.MusicBase64 = null;
                settings.TimerExpiresMusicBase64 = null;
            }
            return settings;
        }

        /// <summary>
        /// Writes the same keys FromBag reads.
        /// </summary>
        public void ToBag(PropertyBag _propertyBag)
        {
            _propertyBag.SaveImage(BackgroundImage, "backgroundimage", true);
            _propertyBag["hours"].Set(Hours);
            _propertyBag["minutes"].Set(Minutes);
            _propertyBag["seconds"].Set(Seconds);
            _propertyBag["announcement"].Set(Announcement);
            _propertyBag["mode"].Set(Mode);
            _propertyBag["music"].Set(MusicBase64);
            _propertyBag["timerexpiresmusic"].Set(TimerExpiresMusicBase64);
        }
    }
}
