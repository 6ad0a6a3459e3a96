/*
 * Holds every setting of the wheel plugin and moves them to and from a PropertyBag. The
 * constructor fills in factory defaults; FromBag builds on those, overwriting them with stored
 * values when the bag has any, and ToBag clears the bag and writes the current values back under
 * the same keys. The Wpf image getters bypass the Image properties and read straight from the bag
 * captured at construction, so they show what the bag holds rather than unsaved edits.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using TORVORIO.QX.Plugin.Settings;
using System.Windows.Media.Imaging;
using TORVORIO.QX.Plugin;
using WheelOfFortune.Properties;

namespace WheelOfFortune
{
    internal class Settings
    {
        /// <summary>
        /// Saved by member name, not number, and FromBag compares against those names, so renaming
        /// a member stops older saved values from matching.
        /// </summary>
        public enum DrawMode
        {
            ModeDrawPrize = 0,
            ModeDrawTeam = 1,
            ModeDrawPoints = 2
        }

        /// <summary>
        /// Also saved and read back by member name.
        /// </summary>
        public enum TeamShowMode
        {
            ShowTeamName = 0,
            ShowTeamKeypad = 1
        }

        //festlegung der spielerauswahl 
        public enum enumPlayerSelectionMode
        {
            /// <summary>
            /// Saved as its integer value and cast back on load, so these numbers must not change.
            /// </summary>
            Selected = 0,
            TopX = 1,
            StopTheWheel = 2
        }

        //festlegung ob preis oder punkte siegerboni gewonnen/vergeben
        public enum enumWinMode
        {
            Prize = 0,
            Points = 1
        }

        /// <summary>
        /// Kept from construction; every Wpf image getter queries it again on each call.
        /// </summary>
        private PropertyBag _bag;

        public DrawMode Mode { get; set; }
        public TeamShowMode TeamMode { get; set; }

        public Image BackgroundImage { get; set; }
        /// <summary>
        /// First image stored under the key, or null when none is stored.
        /// </summary>
        public BitmapImage WpfBackgroundImage { get { return _bag.LoadAsWpfImages("backgroundimage").FirstOrDefault(); } }

        public Image WheelImage { get; set; }
        public BitmapImage WpfWheelImage { get { return _bag.LoadAsWpfImages("wheelimage").FirstOrDefault(); } }

        public string PrizeNames { get; set; }
        public List<Image> PrizeImages { get; set; }
        /// <summary>
        /// All prize images stored under the key, converted for WPF.
        /// </summary>
        public List<BitmapImage> WpfPrizeImages { get { return _bag.LoadAsWpfImages("prizeimage"); } }

        /// <summary>
        /// Empty by default; FromBag replaces them only when the bag has the key.
        /// </summary>
        public List<enumWinMode> WinModeSequence { get; set; }
        public List<int> PointSequence { get; set; }

        public string TeamPrizeNames { get; set; }
        public List<Image> TeamImages { get; set; }
        public List<BitmapImage> WpfTeamImages { get { return _bag.LoadAsWpfImages("teamimage"); } }

        public bool DrawTeamShowPrizes { get; set; }
        public int PointsPerSegment { get; set; }
        public int SpinTimeInSeconds { get; set; }
        public int SpinSpeed { get; set; }
        public string Title { get; set; }
        public string WheelFont { get; set; }
        public string TitleFont { get; set; }

        //die ausgewählte Spielerauswahlmethode
        public enumPlayerSelectionMode PlayerSelectionMode { get; set; }

        //Punkteeinstellungen
        public int PositivePoints { get; set; }
        public int PositivePointSegments { get; set; }
        public int NegativePoints { get; set; }
        public int NegativePointSegments { get; set; }
        public int KapowPoints { get; set; }
        public int KapowPointSegments { get; set; }

        // Werte für die jeweiligen Spielermethoden
        public int TopX { get; set; }
        public int NumberOfSlots { get; set; }
        public int PlayerRankingThatStops { get; set; }

        //festlegung wie oft es jeden gewinn in der saison geben soll
        public List<int> PrizeRepeat { get; set; }

        /// <summary>
        /// Sets factory defaults only; FromBag relies on them for every key it reads conditionally.
        /// NumberOfSlots is not set and stays 0.
        /// </summary>
        public Settings(PropertyBag bag)
        {
            _bag = bag;

            Mode = DrawMode.ModeDrawPrize;
            TeamMode = TeamShowMode.ShowTeamName;
            BackgroundImage = null;
            WheelImage = null;
            PrizeNames = String.Empty;
            TeamPrizeNames = String.Empty;
            PointsPerSegment = 1;
            SpinTimeInSeconds = 10;
            SpinSpeed = 6;
            Title = Properties.Resources.DefaultTitle;
            PrizeImages = new List<Image>();
            TeamImages = new List<Image>();
            WheelFont = "Arial Black";
            TitleFont = "Ravie";
            PrizeRepeat = new List<int>();

            // One repeat count per prize slot: with MaxPrizes at 8 the list starts as eight 1s.
            for (int i = 0; i < Globals.MaxPrizes; i++)
            {
                PrizeRepeat.Add(1);
            }

            WinModeSequence = new List<enumWinMode>();
            PointSequence = new List<int>();

            DrawTeamShowPrizes = true;

            //punkteeinstellungen
            PositivePoints = 1;
            NegativePoints = -1;
            KapowPoints = -10;

            // By default the wheel gets 10 positive point segments and no negative or kapow ones.
            PositivePointSegments = 10;
            NegativePointSegments = 0;
            KapowPointSegments = 0;

            //feste werkseinstellung für die Spielerauswahl
            PlayerSelectionMode = enumPlayerSelectionMode.Selected;
            TopX = 5;
            PlayerRankingThatStops = 1;
        }

        /// <summary>
        /// Starts from defaults and overwrites them only when the bag holds properties, so an empty
        /// bag yields the constructor's values unchanged.
        /// </summary>
        public static Settings FromBag(PropertyBag propertyBag, IPluginSink sink)
        {
            Settings settings = new Settings(propertyBag);

            if (propertyBag.HasProperties)
            {
                // A stored value matching no member name leaves the default ModeDrawPrize in
                // place.
                if (propertyBag["mode"].AsString == DrawMode.ModeDrawPrize.ToString()) settings.Mode = DrawMode.ModeDrawPrize;
                if (propertyBag["mode"].AsString == DrawMode.ModeDrawTeam.ToString()) settings.Mode = DrawMode.ModeDrawTeam;
                if (propertyBag["mode"].AsString == DrawMode.ModeDrawPoints.ToString()) settings.Mode = DrawMode.ModeDrawPoints;
                                
                // Same name matching for team mode; an unknown value keeps ShowTeamName.
                if (propertyBag["teammode"].AsString == TeamShowMode.ShowTeamKeypad.ToString()) settings.TeamMode = TeamShowMode.ShowTeamKeypad;
                if (propertyBag["teammode"].AsString == TeamShowMode.ShowTeamName.ToString()) settings.TeamMode = TeamShowMode.ShowTeamName;

                // FirstOrDefault makes these null when no image is stored.
                settings.BackgroundImage = propertyBag.LoadImages("backgroundimage").FirstOrDefault();
                settings.WheelImage = propertyBag.LoadImages("wheelimage").FirstOrDefault();

                // These keys are read without a presence check whenever the bag has any
                // properties, unlike the guarded keys further down.
                settings.PrizeNames = propertyBag["prizenames"].AsString;
                settings.TeamPrizeNames = propertyBag["teamprizenames"].AsString;
                settings.PointsPerSegment = propertyBag["points"].AsInt;

                settings.Title = propertyBag["title"].AsString;
                settings.SpinTimeInSeconds = propertyBag["spintime"].AsInt;

                settings.PrizeImages = propertyBag.LoadImages("prizeimage");
                settings.TeamImages = propertyBag.LoadImages("teamimage");

                settings.WheelFont = propertyBag["wheelfont"].AsString;
                settings.TitleFont = propertyBag["titlefont"].AsString;

                // Stored speed is floored at 4: a saved 2 loads as 4, a saved 7 stays 7.
                settings.SpinSpeed = Math.Max(4, propertyBag["spinspeed"].AsInt);

                // Without the key the eight default 1s stay; a stored list replaces them whole and
                // its length need not match MaxPrizes.
                if (propertyBag.HasProperty("prizerepeat"))
                {
                    // Int32.Parse throws FormatException on any entry that is not an integer.
                    settings.PrizeRepeat = propertyBag.LoadList(x => Int32.Parse(x), "prizerepeat");
                }
                //neue Porperties für die Spielerauswahl
                settings.PlayerSelectionMode = (enumPlayerSelectionMode)propertyBag["playerselectionmode"].AsInt;
                // Guarded so bags lacking these keys keep the defaults 5 and 1; numberofslots is
                // read without a guard.
                if (propertyBag.HasProperty("topx")) settings.TopX = propertyBag["topx"].AsInt;
                if (propertyBag.HasProperty("playerrankingthatstops")) settings.PlayerRankingThatStops = propertyBag["playerrankingthatstops"].AsInt;
                settings.NumberOfSlots = propertyBag["numberofslots"].AsInt;

                if(propertyBag.HasProperty("winmodesequence"))
                {
                    // Each entry becomes an enumWinMode; without the key the list stays empty.
                    settings.WinModeSequence = propertyBag.LoadEnumList<enumWinMode>("winmodesequence");
                }

                if (propertyBag.HasProperty("pointsequence"))
                {
                    settings.PointSequence = propertyBag.LoadList(x => Int32.Parse(x), "pointsequence");
                }

                //Neue Punkte Porperties
                if (propertyBag.HasProperty("positivepoints")) settings.PositivePoints = propertyBag["positivepoints"].AsInt;
                if (propertyBag.HasProperty("negativepoints")) settings.NegativePoints = propertyBag["negativepoints"].AsInt;
                if (propertyBag.HasProperty("kapowpoints")) settings.KapowPoints = propertyBag["kapowpoints"].AsInt;

                // Segment counts default to 10, 0 and 0 when their keys are missing.
                if (propertyBag.HasProperty("positivepointsegments")) settings.PositivePointSegments = propertyBag["positivepointsegments"].AsInt;
                if (propertyBag.HasProperty("negativepointsegments")) settings.NegativePointSegments = propertyBag["negativepointsegments"].AsInt;
                if (propertyBag.HasProperty("kapowpointsegments")) settings.KapowPointSegments = propertyBag["kapowpointsegments"].AsInt;

                //Show Prizes Nach Teamauswahl
                if (propertyBag.HasProperty("drawteamshowprizes")) settings.DrawTeamShowPrizes = propertyBag["drawteamshowprizes"].AsInt == 1 ? true : false;
            }

            return settings;
        }

        /// <summary>
        /// Clears the bag first, then writes every value under the keys FromBag reads.
        /// </summary>
        public void ToBag(PropertyBag propertyBag)
        {
            propertyBag.Clear();

            // Enums are written by name to match FromBag's string comparison.
            propertyBag["mode"].Set(this.Mode.ToString());
            propertyBag["teammode"].Set(this.TeamMode.ToString());
            propertyBag["prizenames"].Set(this.PrizeNames);
            propertyBag["teamprizenames"].Set(this.TeamPrizeNames);
            propertyBag["points"].Set(this.PointsPerSegment);
            propertyBag["title"].Set(this.Title);
            propertyBag["spintime"].Set(this.SpinTimeInSeconds);
            propertyBag["wheelfont"].Set(this.WheelFont);
            propertyBag["titlefont"].Set(this.TitleFont);
            propertyBag["spinspeed"].Set(this.SpinSpeed);

            propertyBag.SaveImages(this.PrizeImages, "prizeimage", true);
            propertyBag.SaveImages(this.TeamImages, "teamimage", false);

            propertyBag.SaveImage(this.BackgroundImage, "backgroundimage", false);
            propertyBag.SaveImage(this.WheelImage, "wheelimage", false);
            // Saved as strings and parsed back with Int32.Parse in FromBag.
            propertyBag.SaveList(PrizeRepeat, x => x.ToString(), "prizerepeat");

            // Player selection mode is written as its number, matching the cast on load.
            propertyBag["playerselectionmode"].Set((int)this.PlayerSelectionMode);
            propertyBag["topx"].Set(this.TopX);
            propertyBag["playerrankingthatstops"].Set(this.PlayerRankingThatStops);
            propertyBag["numberofslots"].Set(this.NumberOfSlots);

            propertyBag["positivepoints"].Set(this.PositivePoints);
            propertyBag["negativepoints"].Set(this.NegativePoints);
            propertyBag["kapowpoints"].Set(KapowPoints);

            propertyBag["positivepointsegments"].Set(PositivePointSegments);
            propertyBag["negativepointsegments"].Set(NegativePointSegments);
            propertyBag["kapowpointsegments"].Set(KapowPointSegments);

            // Stored as 1 or 0; FromBag treats only 1 as true.
            propertyBag["drawteamshowprizes"].Set(this.DrawTeamShowPrizes == true ? 1 : 0);

            // Win modes use the enum overload, matching LoadEnumList on load.
            propertyBag.SaveList(WinModeSequence, "winmodesequence");
            propertyBag.SaveList(PointSequence, x => x.ToString(), "pointsequence");
        }
    }
}
