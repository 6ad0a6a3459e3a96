/*
 * Holds the configuration of a horse race display and moves it to and from the host's property
 * bag. The configuration covers up to six numbered slots, each with a colour, a title and a points
 * value, plus a header, a track value, four billboard images, a background image, the horse count,
 * a finish distribution and a mini-map flag. FromBag builds an instance either from stored
 * properties or from built-in defaults. ToBag writes it back under the same keys. The Title, Color
 * and Points methods let callers reach a slot by a zero-based index instead of by its numbered
 * property.
 */
using System.Drawing;
using System.Linq;
using TORVORIO.QX.Plugin;

namespace Horserace
{
	public class Settings
	{
        /// <summary>
        /// Slot colours, read by Color(index) with index 0 for Color1 through 5 for Color6.
        /// </summary>
        public Color Color1 { get; set; }
        public Color Color2 { get; set; }
        public Color Color3 { get; set; }
        public Color Color4 { get; set; }
        public Color Color5 { get; set; }
        public Color Color6 { get; set; }
        public string Title1 { get; set; }
        public string Title2 { get; set; }
        public string Title3 { get; set; }
        public string Title4 { get; set; }
        public string Title5 { get; set; }
        public string Title6 { get; set; }
        /// <summary>
        /// Points per slot, read by Points(index) with the same zero-based mapping as the colours
        /// and titles.
        /// </summary>
        public int Points1 { get; set; }
        public int Points2 { get; set; }
        public int Points3 { get; set; }
        public int Points4 { get; set; }
        public int Points5 { get; set; }
        public int Points6 { get; set; }
        /// <summary>
        /// Kept as a string in both the bag and the defaults, where it is "50".
        /// </summary>
        public string Track { get; set; }
        /// <summary>
        /// Each billboard is null when the bag holds no image for its key, and always null when
        /// defaults are used.
        /// </summary>
        public Image BillBoard1 { get; set; }
        public Image BillBoard2 { get; set; }
        public Image BillBoard3 { get; set; }
        public Image BillBoard4 { get; set; }
        public Image BackgroundImage { get; set; }
        public string Header { get; set; }
        public int NumberOfHorses { get; set; }
        public int FinishDistribution { get; set; }
        /// <summary>
        /// A public int field rather than a property, saved and loaded under the "ShowMiniMap" key
        /// like the other ints.
        /// </summary>
        public int ShowMiniMap;

        /// <summary>
        /// Returns a new instance and never null. If the bag has any properties, every key is read
        /// from it. Otherwise defaults come from Resources and from the sink's colour scheme.
        /// </summary>
        public static Settings FromBag(TORVORIO.QX.Plugin.Settings.PropertyBag _propertyBag, IPluginSink sink)
        {
            var _settings = new Settings();
            if (_propertyBag.HasProperties)
            {
                // FirstOrDefault keeps only the first stored image for each key and gives null
                // when none is stored.
                _settings.BackgroundImage = _propertyBag.LoadImages("backgroundimage").FirstOrDefault();
                _settings.BillBoard1 = _propertyBag.LoadImages("billboard1").FirstOrDefault();
                _settings.BillBoard2 = _propertyBag.LoadImages("billboard2").FirstOrDefault();
                _settings.BillBoard3 = _propertyBag.LoadImages("billboard3").FirstOrDefault();
                _settings.BillBoard4 = _propertyBag.LoadImages("billboard4").FirstOrDefault();
                _settings.Header = _propertyBag["header"].AsString;
                _settings.Color1 = _propertyBag["color1"].AsColor;
                _settings.Color2 = _propertyBag["color2"].AsColor;
                _settings.Color3 = _propertyBag["color3"].AsColor;
                _settings.Color4 = _propertyBag["color4"].AsColor;
                _settings.Color5 = _propertyBag["color5"].AsColor;
                _settings.Color6 = _propertyBag["color6"].AsColor;
                _settings.Points1 = _propertyBag["points1"].AsInt;
                _settings.Points2 = _propertyBag["points2"].AsInt;
                _settings.Points3 = _propertyBag["points3"].AsInt;
                _settings.Points4 = _propertyBag["points4"].AsInt;
                _settings.Points5 = _propertyBag["points5"].AsInt;
                _settings.Points6 = _propertyBag["points6"].AsInt;
                // Titles are stored under "label" keys, not "title" keys, and ToBag uses the same
                // names.
                _settings.Title1 = _propertyBag["label1"].AsString;
                _settings.Title2 = _propertyBag["label2"].AsString;
                _settings.Title3 = _propertyBag["label3"].AsString;
                _settings.Title4 = _propertyBag["label4"].AsString;
                _settings.Title5 = _propertyBag["label5"].AsString;
                _settings.Title6 = _propertyBag["label6"].AsString;
                _settings.Track = _propertyBag["track"].AsString;
                _settings.NumberOfHorses = _propertyBag["NumHorses"].AsInt;
                _settings.FinishDistribution = _propertyBag["FinishDistribution"].AsInt;
                _settings.ShowMiniMap = _propertyBag["ShowMiniMap"].AsInt;
            }
            else
            {
                _settings.Header = Resources.DefaultHeader;
                _settings.BackgroundImage = null;
                // Indexes 0 to 5 are read, so the scheme must have at least six colours.
                var scheme = sink.Utils.ColorScheme;
                _settings.Color1 = scheme[0];
                _settings.Color2 = scheme[1];
                _settings.Color3 = scheme[2];
                _settings.Color4 = scheme[3];
                _settings.Color5 = scheme[4];
                _settings.Color6 = scheme[5];
                _settings.Title1 = Resources.DefaultTitleA;
                _settings.Title2 = Resources.DefaultTitleB;
                _settings.Title3 = Resources.DefaultTitleC;
                _settings.Title4 = Resources.DefaultTitleD;
                _settings.Title5 = Resources.DefaultTitleE;
                _settings.Title6 = Resources.DefaultTitleF;
                // By default the first three slots are worth 20, 10 and 5 points and the rest 0,
                // so Points(0) returns 20 and Points(3) returns 0.
                _settings.Points1 = 20;
                _settings.Points2 = 10;
                _settings.Points3 = 5;
                _settings.Points4 = 0;
                _settings.Points5 = 0;
                _settings.Points6 = 0;
                _settings.Track = "50";
                _settings.FinishDistribution = 5;
                _settings.NumberOfHorses = 6;
                _settings.ShowMiniMap = 0;
            }
            return _settings;
        }
        /// <summary>
        /// Writes every setting, including null images, under the keys FromBag reads. A bag written
        /// here has properties, so the next FromBag takes the stored branch instead of the
        /// defaults.
        /// </summary>
        public void ToBag(TORVORIO.QX.Plugin.Settings.PropertyBag _propertyBag)
        {
            _propertyBag.SaveImage(BackgroundImage, "backgroundimage", true);
            _propertyBag.SaveImage(BillBoard1, "billboard1", true);
            _propertyBag.SaveImage(BillBoard2, "billboard2", true);
            _propertyBag.SaveImage(BillBoard3, "billboard3", true);
            _propertyBag.SaveImage(BillBoard4, "billboard4", true);
            // Key names here must stay identical to those in FromBag, or the saved value is not
            // found when settings are loaded again.
            _propertyBag["header"].Set(Header);
            _propertyBag["NumHorses"].Set(NumberOfHorses);
            _propertyBag["FinishDistribution"].Set(FinishDistribution);
            _propertyBag["ShowMiniMap"].Set(ShowMiniMap);
            _propertyBag["color1"].Set(Color1);
            _propertyBag["color2"].Set(Color2);
            _propertyBag["color3"].Set(Color3);
            _propertyBag["color4"].Set(Color4);
            _propertyBag["color5"].Set(Color5);
            _propertyBag["color6"].Set(Color6);
            _propertyBag["points1"].Set(Points1);
            _propertyBag["points2"].Set(Points2);
            _propertyBag["points3"].Set(Points3);
            _propertyBag["points4"].Set(Points4);
            _propertyBag["points5"].Set(Points5);
            _propertyBag["points6"].Set(Points6);
            _propertyBag["label1"].Set(Title1);
            _propertyBag["label2"].Set(Title2);
            _propertyBag["label3"].Set(Title3);
            _propertyBag["label4"].Set(Title4);
            _propertyBag["label5"].Set(Title5);
            _propertyBag["label6"].Set(Title6);
            _propertyBag["track"].Set(Track);
        }

        /// <summary>
        /// Maps index 0 to 5 onto Title1 to Title6. Any other index, such as -1 or 6, gives an
        /// empty string rather than an exception.
        /// </summary>
        public string Title(int index)
        {
            switch (index)
            {
                case 0: return Title1;
                case 1: return Title2;
                case 2: return Title3;
                case 3: return Title4;
                case 4: return Title5;
                case 5: return Title6;
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Maps index 0 to 5 onto Color1 to Color6 and returns black for any other index.
        /// </summary>
        public Color Color(int index)
        {
            switch (index)
            {
                case 0: return Color1;
                case 1: return Color2;
                case 2: return Color3;
                case 3: return Color4;
                case 4: return Color5;
                case 5: return Color6;
                // The full name is needed because inside this class the bare name Color refers to
                // this method, not to the System.Drawing type.
                default: return System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// Maps index 0 to 5 onto Points1 to Points6. Out-of-range indexes count as 0, so they add
        /// nothing to a sum over the slots.
        /// </summary>
        public int Points(int index)
        {
            switch (index)
            {
                case 0: return Points1;
                case 1: return Points2;
                case 2: return Points3;
                case 3: return Points4;
                case 4: return Points5;
                case 5: return Points6;
                default: return 0;
            }
        }
    }
}
