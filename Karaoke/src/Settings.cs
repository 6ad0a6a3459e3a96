/*
 * Holds the display and scoring setup for six voting options, A to F, each with a color, a title
 * and a point value, plus header text, two fonts, a background image and three music strings in
 * base64. FromBag builds an instance either from a stored property bag or, when the bag has no
 * properties, from built-in defaults and the plugin sink's color scheme. ToBag writes every value
 * back under the same keys FromBag reads, so the two must keep their key names in step. Title,
 * Color and Points let callers reach options A to F by an index from 0 to 5.
 */
using System.Drawing;
using System.Linq;
using TORVORIO.QX.Plugin;
using TORVORIO.QX.Plugin.Settings;

namespace Karaoke
{
    public class Settings
    {
        public System.Drawing.Color ColorA { get; set; }
        public System.Drawing.Color ColorB { get; set; }
        public System.Drawing.Color ColorC { get; set; }
        public System.Drawing.Color ColorD { get; set; }
        public System.Drawing.Color ColorE { get; set; }
        public System.Drawing.Color ColorF { get; set; }

        public string TitleA { get; set; }
        public string TitleB { get; set; }
        public string TitleC { get; set; }
        public string TitleD { get; set; }
        public string TitleE { get; set; }
        public string TitleF { get; set; }

        /// <summary>
        /// Default values run from 5 for A down to -3 for F; the values are not checked, so any int
        /// is accepted.
        /// </summary>
        public int PointsA { get; set; }
        public int PointsB { get; set; }
        public int PointsC { get; set; }
        public int PointsD { get; set; }
        public int PointsE { get; set; }
        public int PointsF { get; set; }
        public Font HeaderFont { get; set; }
        public Font VotingFont { get; set; }
        public string Header { get; set; }
        public Image BackgroundImage { get; set; }
        /// <summary>
        /// Music that plays base64, before Voting
        /// </summary>
        public string MusicBeforeVotingBase64 { get; set; }
        /// <summary>
        /// Music that plays base64, during Voting
        /// </summary>
        public string MusicDuringVotingBase64 { get; set; }
        /// <summary>
        /// Music that plays base64, after Voting is complete
        /// </summary>
        public string MusicAfterVotingBase64 { get; set; }

        /// <summary>
        /// All or nothing: if the bag holds any properties, every value is read from it and no key
        /// falls back to a default on its own. Otherwise the defaults below are used.
        /// </summary>
        public static Settings FromBag(PropertyBag _propertyBag, IPluginSink sink)
        {
            Settings settings = new Settings();

            if(_propertyBag.HasProperties)
            {
                // Only the first stored image is used; FirstOrDefault gives null when no image was
                // saved.
                settings.BackgroundImage = _propertyBag.LoadImages("backgroundimage").FirstOrDefault();
                settings.Header = _propertyBag["header"].AsString;
                settings.ColorA = _propertyBag["colorA"].AsColor;
                settings.ColorB = _propertyBag["colorB"].AsColor;
                settings.ColorC = _propertyBag["colorC"].AsColor;
                settings.ColorD = _propertyBag["colorD"].AsColor;
                settings.ColorE = _propertyBag["colorE"].AsColor;
                settings.ColorF = _propertyBag["colorF"].AsColor;
                settings.PointsA = _propertyBag["pointsA"].AsInt;
                settings.PointsB = _propertyBag["pointsB"].AsInt;
                settings.PointsC = _propertyBag["pointsC"].AsInt;
                settings.PointsD = _propertyBag["pointsD"].AsInt;
                settings.PointsE = _propertyBag["pointsE"].AsInt;
                settings.PointsF = _propertyBag["pointsF"].AsInt;
                // The stored keys are "labelA" to "labelF", even though the properties are named
                // TitleA to TitleF.
                settings.TitleA = _propertyBag["labelA"].AsString;
                settings.TitleB = _propertyBag["labelB"].AsString;
                settings.TitleC = _propertyBag["labelC"].AsString;
                settings.TitleD = _propertyBag["labelD"].AsString;
                settings.TitleE = _propertyBag["labelE"].AsString;
                settings.TitleF = _propertyBag["labelF"].AsString;
                settings.HeaderFont = (Font)_propertyBag["headerFont"].AsFont;
                settings.VotingFont = (Font)_propertyBag["votingFont"].AsFont;
                settings.MusicBeforeVotingBase64 = _propertyBag["musicbeforevoting"].AsString;
                settings.MusicAfterVotingBase64 = _propertyBag["musicaftervoting"].AsString;
                settings.MusicDuringVotingBase64 = _propertyBag["musicduringvoting"].AsString;
            }
            else
            {
                settings.BackgroundImage = null;
                settings.Header = KaraokeResources.DefaultHeader;
                // Entries 0 to 5 of the scheme are read, so the scheme needs at least six colors.
                var scheme = sink.Utils.ColorScheme;
                settings.ColorA = scheme[0];
                settings.ColorB = scheme[1];
                settings.ColorC = scheme[2];
                settings.ColorD = scheme[3];
                settings.ColorE = scheme[4];
                settings.ColorF = scheme[5];
                settings.TitleA = KaraokeResources.DefaultTitleA;
                settings.TitleB = KaraokeResources.DefaultTitleB;
                settings.TitleC = KaraokeResources.DefaultTitleC;
                settings.TitleD = KaraokeResources.DefaultTitleD;
                settings.TitleE = KaraokeResources.DefaultTitleE;
                settings.TitleF = KaraokeResources.DefaultTitleF;
                settings.PointsA = 5;
                settings.PointsB = 3;
                settings.PointsC = 1;
                settings.PointsD = 0;
                settings.PointsE = -1;
                settings.PointsF = -3;
                // The size is given in pixels: 40 points times 1.314 is about 52.6 pixels.
                settings.HeaderFont = new Font(FontFamily.GenericSansSerif, PointToPixels(40), GraphicsUnit.Pixel);
                // 35 points times 1.314 is about 46 pixels, in bold.
                settings.VotingFont = new Font(FontFamily.GenericSansSerif, PointToPixels(35), FontStyle.Bold, GraphicsUnit.Pixel);
                // With no music set, all three strings are null, and ToBag writes them out as
                // null.
                settings.MusicAfterVotingBase64 = null;
                settings.MusicBeforeVotingBase64 = null;
                settings.MusicDuringVotingBase64 = null;
            }

            return settings;
        }
        /// <summary>
        /// Writes every property, including null image, fonts and music, under the keys FromBag
        /// reads; a key renamed here without the same change in FromBag would be lost on the next
        /// load.
        /// </summary>
        public void ToBag(PropertyBag _propertyBag)
        {
            _propertyBag.SaveImage(BackgroundImage, "backgroundimage", true);
            _propertyBag["header"].Set(Header);
            _propertyBag["colorA"].Set(ColorA);
            _propertyBag["colorB"].Set(ColorB);
            _propertyBag["colorC"].Set(ColorC);
            _propertyBag["colorD"].Set(ColorD);
            _propertyBag["colorE"].Set(ColorE);
            _propertyBag["colorF"].Set(ColorF);
            _propertyBag["pointsA"].Set(PointsA);
            _propertyBag["pointsB"].Set(PointsB);
            _propertyBag["pointsC"].Set(PointsC);
            _propertyBag["pointsD"].Set(PointsD);
            _propertyBag["pointsE"].Set(PointsE);
            _propertyBag["pointsF"].Set(PointsF);
            _propertyBag["labelA"].Set(TitleA);
            _propertyBag["labelB"].Set(TitleB);
            _propertyBag["labelC"].Set(TitleC);
            _propertyBag["labelD"].Set(TitleD);
            _propertyBag["labelE"].Set(TitleE);
            _propertyBag["labelF"].Set(TitleF);
            _propertyBag["headerFont"].Set(HeaderFont);
            _propertyBag["votingFont"].Set(VotingFont);
            _propertyBag["musicbeforevoting"].Set(MusicBeforeVotingBase64);
            _propertyBag["musicaftervoting"].Set(MusicAfterVotingBase64);
            _propertyBag["musicduringvoting"].Set(MusicDuringVotingBase64);
        }

        /// <summary>
        /// Uses a fixed factor rather than the display's DPI: for example, 10 points becomes 13.14
        /// pixels.
        /// </summary>
        private static float PointToPixels(float pointSize)
        {
            return pointSize * 1.314f;
        }

        /// <summary>
        /// Index 0 maps to TitleA up to 5 for TitleF; any other index, negative ones included,
        /// returns an empty string.
        /// </summary>
        public string Title(int index)
        {
            switch (index)
            {
                case 0: return TitleA;
                case 1: return TitleB;
                case 2: return TitleC;
                case 3: return TitleD;
                case 4: return TitleE;
                case 5: return TitleF;
            }
            return string.Empty;
        }
        /// <summary>
        /// Same mapping as Title, 0 to 5 for A to F; out of range it returns Black.
        /// </summary>
        public Color Color(int index)
        {
            switch (index)
            {
                case 0: return ColorA;
                case 1: return ColorB;
                case 2: return ColorC;
                case 3: return ColorD;
                case 4: return ColorE;
                case 5: return ColorF;
            }
            return System.Drawing.Color.Black;
        }
        /// <summary>
        /// Same mapping, 0 to 5 for A to F; out of range it returns 0.
        /// </summary>
        public int Points(int index)
        {
            switch (index)
            {
                case 0: return PointsA;
                case 1: return PointsB;
                case 2: return PointsC;
                case 3: return PointsD;
                case 4: return PointsE;
                case 5: return PointsF;
            }
            return 0;
        }
    }
}
