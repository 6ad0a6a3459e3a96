/*
 * Holds a cups-and-balls game's configuration and moves it to and from a PropertyBag. FromBag has
 * two branches. If the bag already has properties, it reads each stored key. Otherwise it builds
 * defaults, including background music read from disk. ToBag writes back the same keys that
 * FromBag reads, so key names and text formats must stay matched between the two methods. The
 * sequence lists sit side by side, and the defaults give seven of them exactly one entry each.
 */
using TORVORIO.QX.Plugin;
using TORVORIO.QX.Plugin.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace CupsAndBalls
{
    public class Settings
    {
        public string Header { get; set; }
        public Image BackgroundImage { get; set; }
        public Image TableTexture { get; set; }
        public Image Logo { get; set; }
        public string MusicBase64 { get; set; }

        /// <summary>
        /// In the default branch, ActiveSequence, CupSequence, SpeedSequence, DurationSequence,
        /// WinModeSequence, PointSequence and PointLostSequence each get one entry, while the prize
        /// lists start empty.
        /// </summary>
        public List<Boolean> ActiveSequence { get; set; }
        public List<int> CupSequence { get; set; }
        public List<int> SpeedSequence { get; set; }
        public List<int> DurationSequence { get; set; }
        public List<enumWinMode> WinModeSequence { get; set; }
        public List<int> PointSequence { get; set; }
        public List<int> PointLostSequence { get; set; }

        public List<Image> PrizeImageSequence { get; set; }
        public List<string> PrizeNamesSequence { get; set; }

        public enum enumPlayerSelectionMode
        {
            All = 0,
            Selected = 1,
            TopX = 2
        }

        public enum enumGameMode
        {
            Single = 0,
            Sequence = 1
        }

        public enum enumWinMode
        {
            Points = 0,
            Prize = 1
        }

        public enumPlayerSelectionMode PlayerSelectionMode { get; set; }
        public int TopX { get; set; }

        /// <summary>
        /// With stored properties, a sequence whose key is absent stays null instead of becoming an
        /// empty list. Stored text that does not parse makes int.Parse or Boolean.Parse throw.
        /// </summary>
        public static Settings FromBag(PropertyBag _propertyBag, IPluginSink sink)
        {

            Settings s = new Settings();
            if (_propertyBag.HasProperties)
            {
                s.BackgroundImage = _propertyBag.LoadImages("backgroundimage").FirstOrDefault();
                s.Logo = _propertyBag.LoadImages("logo").FirstOrDefault();
                s.TableTexture = _propertyBag.LoadImages("tabletexture").FirstOrDefault();

                s.MusicBase64 = _propertyBag["backgroundmusic"].AsString;

                s.Header = _propertyBag["header"].AsString;
                // ToBag writes a bool with ToString, so true is saved as "True", which
                // Boolean.Parse reads back as true.
                if (_propertyBag.HasProperty("activesequence")) s.ActiveSequence = _propertyBag.LoadList<bool>(x => { return Boolean.Parse(x); },"activesequence");
                if (_propertyBag.HasProperty("cupsequence")) s.CupSequence = _propertyBag.LoadList<int>(x => { return int.Parse(x); }, "cupsequence");
                if (_propertyBag.HasProperty("speedsequence")) s.SpeedSequence = _propertyBag.LoadList<int>(x => { return int.Parse(x); }, "speedsequence");
                if (_propertyBag.HasProperty("durationsequence")) s.DurationSequence = _propertyBag.LoadList<int>(x => { return int.Parse(x); }, "durationsequence");
                if (_propertyBag.HasProperty("winmodesequence")) s.WinModeSequence = _propertyBag.LoadEnumList<enumWinMode>("winmodesequence");
                if (_propertyBag.HasProperty("pointsequence")) s.PointSequence = _propertyBag.LoadList<int>(x => { return int.Parse(x); }, "pointsequence");
                if (_propertyBag.HasProperty("pointlostsequence")) s.PointLostSequence = _propertyBag.LoadList<int>(x => { return int.Parse(x); }, "pointlostsequence");


                // Prize images are loaded without a HasProperty check, unlike prize names below.
                s.PrizeImageSequence = _propertyBag.LoadImages("prizeimagessequence");

                if (_propertyBag.HasProperty("prizenamessequence"))
                {
                    s.PrizeNamesSequence = _propertyBag.LoadList<string>(x => { return x; }, "prizenamessequence");
                }

                // The cast from int does not validate. A stored 7, for example, gives an
                // enumPlayerSelectionMode with no named member, and no exception is thrown.
                s.PlayerSelectionMode = (enumPlayerSelectionMode)(_propertyBag["playerselectionmode"].AsInt);
                s.TopX = _propertyBag["topx"].AsInt;

            }
            else
            {
                // Only a bag with no properties reaches here, so every list is created empty and
                // then seeded.
                s.Header = Resources.DefaultHeader;
                s.ActiveSequence = new List<Boolean>();
                s.CupSequence = new List<int>();
                s.DurationSequence = new List<int>();
                s.SpeedSequence = new List<int>();
                s.PointSequence = new List<int>();
                s.PointLostSequence = new List<int>();
                s.WinModeSequence = new List<enumWinMode>();
                s.PrizeNamesSequence = new List<string>();
                s.PrizeImageSequence = new List<Image>();
                s.PlayerSelectionMode = enumPlayerSelectionMode.All;
                s.TopX = 1;

                // These defaults give one active entry with speed 3, 3 cups, duration 8, 1 point
                // gained and 1 point lost, in Points mode.
                s.ActiveSequence.Add(true);
                s.SpeedSequence.Add(3);
                s.CupSequence.Add(3);
                s.DurationSequence.Add(8);
                s.PointSequence.Add(1);
                s.PointLostSequence.Add(1);
                s.WinModeSequence.Add(enumWinMode.Points);

                // The music is looked up under the install directory first. The fallback path
                // climbs three levels up from the startup directory, which the inline comment ties
                // to the designer.
                string musicPath = System.IO.Path.Combine(IQLib.QXEnvironment.InstallDir, "Plugins", "Sounds");
                string musicFile = System.IO.Path.Combine(musicPath, "Cup Loop.mp3");

                if (!System.IO.File.Exists(musicFile)) //for designer
                {
                    musicPath = System.IO.Path.Combine(Application.StartupPath, @"..\..\..\Plugins\Sounds");
                    musicFile = System.IO.Path.Combine(musicPath, "Cup Loop.mp3");
                }

                // If neither path exists, ReadAllBytes throws, so building defaults fails without
                // the sound file.
                byte[] musicBytes = System.IO.File.ReadAllBytes(musicFile);
                // Base64 turns the file into a string so it can be stored under "backgroundmusic",
                // which FromBag reads back with AsString.
                s.MusicBase64 = Convert.ToBase64String(musicBytes);
            }
            return s;
        }

        /// <summary>
        /// Key spellings here, including "prizeimagessequence", must match FromBag exactly, or the
        /// values will not be found on the next load.
        /// </summary>
        public void ToBag(PropertyBag _propertyBag)
        {
            _propertyBag.SaveImage(BackgroundImage, "backgroundimage", true);
            _propertyBag.SaveImage(Logo, "logo", true);
            _propertyBag.SaveImage(TableTexture, "tabletexture", true);
            _propertyBag["header"].Set(Header);
            _propertyBag.SaveList(ActiveSequence, x => { return x.ToString(); }, "activesequence");
            _propertyBag.SaveList(CupSequence, x => { return x.ToString(); }, "cupsequence");
            _propertyBag.SaveList(SpeedSequence, x => { return x.ToString(); }, "speedsequence");
            _propertyBag.SaveList(DurationSequence, x => { return x.ToString(); }, "durationsequence");
            // WinModeSequence is written with the overload that takes no converter and is read
            // back with LoadEnumList.
            _propertyBag.SaveList(WinModeSequence, "winmodesequence");
            _propertyBag.SaveList(PointSequence, x => { return x.ToString(); }, "pointsequence");
            _propertyBag.SaveList(PointLostSequence, x => { return x.ToString(); }, "pointlostsequence");
            // Prize names are saved without a converter, and FromBag reads them back with an
            // identity converter.
            _propertyBag.SaveList(PrizeNamesSequence, "prizenamessequence");

            _propertyBag.SaveImages(PrizeImageSequence, "prizeimagessequence", true);
            // The enum is stored as its int value, which matches the AsInt cast in FromBag.
            _propertyBag["playerselectionmode"].Set((int)PlayerSelectionMode);
            _propertyBag["topx"].Set(TopX);
            _propertyBag["backgroundmusic"].Set(MusicBase64);
        }
    }
}
