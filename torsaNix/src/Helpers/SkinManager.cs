/*
 * Reads the selected skin from an XML skin.config file into a set of per-screen settings objects
 * held by one shared SkinManager, and separately copies snapshot files to a removable drive on a
 * background thread. SkinManager.Load chooses the config file and finds the skin element whose
 * name matches the root's selected attribute. It records that skin's dir attribute and hands each
 * child element to the settings object whose NodeName equals the element name. Those Load methods
 * pull attributes through SkinManager's static Read helpers, which mostly fall back to a supplied
 * default when an attribute is missing or reads 'default'. Every settings object is built with
 * defaults before any load, so callers can read it even if Load never ran. SnaphotShipper runs a
 * worker loop that copies the last signalled file to a QuizXpress folder on a removable drive.
 */
using System;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using Brume;
using System.Globalization;

using IQLib;

namespace torsaNix.Helpers
{
    /// <summary>
    /// Configuration class for the 'scorescreen' element of the skin.config file.
    /// </summary>
    class ScoreScreenSkin
    {
        public string BackgroundImage
        {
            get;
            set;
        }

        public bool ShowMedals
        {
            get;
            set;
        }

        public bool ShowSnow
        {
            get;
            set;
        }

        public byte PanelShineOpacity
        {
            get;
            set;
        }

        public int TopXInitial
        {
            get;
            set;
        }

        public int PanelMarginTop
        {
            get;
            set;
        }

        public Color Panel1Color
        {
            get;
            set;
        }

        public Color Panel2Color
        {
            get;
            set;
        }

        public Color Panel3Color
        {
            get;
            set;
        }

        public Color PanelXColor
        {
            get;
            set;
        }

        public Color FontColor
        {
            get;
            set;
        }

        public Color ScoreFontColor
        {
            get;
            set;
        }

        public byte PanelTransparancy
        {
            get;
            set;
        }

        public bool HideExcluded
        {
            get;
            set;
        }

        public string Snow1 { get; set; }
        public string Snow2 { get; set; }
        public int ScreenType { get; set; }
        public string PostScoreBanner { get; set; }

        /// <summary>
        /// One and only constructor. Initialize parameter members to defaults.
        /// </summary>
        public ScoreScreenSkin()
        {
            // Holds the "default" marker that SkinManager.IsDefault recognises, rather than a real
            // path.
            BackgroundImage = SkinManager.Default;
            ShowMedals = true;
            ShowSnow = true;
            PanelShineOpacity = 0x99;
            TopXInitial = 3;
            PanelMarginTop = 10;
            PanelTransparancy = 0xf0;
            Panel1Color = Color.Gold;
            Panel2Color = Color.Silver;
            Panel3Color = Color.Brown;
            // Color.Empty is what SkinManager.IsDefault(Color) reports as default, so an unset X
            // panel color can be told apart from a real color.
            PanelXColor = Color.Empty;
            FontColor = Color.White;
            ScoreFontColor = Color.Gold;
            HideExcluded = false;
        }

        /// <summary>
        /// Name of the associated xml node.
        /// </summary>
        public static string NodeName { get { return "scorescreen"; } }

        /// <summary>
        /// Load the configuration from an xml node.
        /// </summary>
        /// <param name="node">Xml node containing configuration data.</param>
        public void Load(XmlNode node)
        {
            // Some attributes fall back to a literal and some to the property's current value. On
            // the first load both equal the constructor defaults. If Load runs again with the
            // attribute absent, the literal ones reset while the current-value ones keep what the
            // earlier load set.
            BackgroundImage = SkinManager.ReadOptionalString(node, "background-image", SkinManager.Default);
            ShowMedals = SkinManager.ReadOptionalBool(node, "show-medals", true);
            ShowSnow = SkinManager.ReadOptionalBool(node, "show-snow", true);
            PanelShineOpacity = SkinManager.ReadOptionalByte(node, "panel-shine-opacity", 0x99);
            TopXInitial = SkinManager.ReadOptionalInt(node, "top-x-initial", 3);
            PanelMarginTop = SkinManager.ReadOptionalInt(node, "panel-margin-top", 10);

            Panel1Color = SkinManager.ReadOptionalColor(node, "panel-1-color", Panel1Color);
            Panel2Color = SkinManager.ReadOptionalColor(node, "panel-2-color", Panel2Color);
            Panel3Color = SkinManager.ReadOptionalColor(node, "panel-3-color", Panel3Color);
            PanelXColor = SkinManager.ReadOptionalColor(node, "panel-x-color", PanelXColor);
            FontColor = SkinManager.ReadOptionalColor(node, "panel-font-color", FontColor);
            ScoreFontColor = SkinManager.ReadOptionalColor(node, "score-font-color", ScoreFontColor);
            PanelTransparancy = SkinManager.ReadOptionalByte(node, "panel-transparancy", PanelTransparancy);
            HideExcluded = SkinManager.ReadOptionalBool(node, "hide-excluded", HideExcluded);
            Snow1 = SkinManager.ReadOptionalString(node, "snow1", SkinManager.Default);
            Snow2 = SkinManager.ReadOptionalString(node, "snow2", SkinManager.Default);
            ScreenType = SkinManager.ReadOptionalInt(node, "type", 0);
            PostScoreBanner = SkinManager.ReadOptionalString(node, "post-scorebanner", SkinManager.Default);
        }
    }



    /// <summary>
    /// Configuration class for the 'quizscreen' element of the skin.config file.
    /// </summary>
    class QuizScreenSkin
    {
        public string BackgroundImage
        {
            get;
            set;
        }

        public int BuzzerbarTransparancy
        {
            get;
            set;
        }
        public string Transition { get; set; }

        public bool SaveScoresOnEndOfRound { get; set; }

        /// <summary>
        /// One and only constructor. Initialize parameter members to defaults.
        /// </summary>
        public QuizScreenSkin()
        {
            BackgroundImage = SkinManager.Default;
            BuzzerbarTransparancy = 0xf0;
            Transition = "Random";
            SaveScoresOnEndOfRound = false;
        }

        /// <summary>
        /// Name of the associated xml node.
        /// </summary>
        public static string NodeName { get { return "quizscreen"; } }

        /// <summary>
        /// Load the configuration from an xml node.
        /// </summary>
        /// <param name="node">Xml node containing configuration data.</param>
        public void Load(XmlNode node)
        {
            BackgroundImage = SkinManager.ReadOptionalString(node, "background-image", SkinManager.Default);
            BuzzerbarTransparancy = SkinManager.ReadOptionalInt(node, "buzzerbar-transparancy", 0xf0);
            // An absent or 'default' transitions attribute keeps the current Transition, which is
            // "Random" until a skin sets another value.
            Transition = SkinManager.ReadOptionalString(node, "transitions", Transition);
            SaveScoresOnEndOfRound = SkinManager.ReadOptionalBool(node, "save-scores-on-end-of-round", false);
        }
    }


    /// <summary>
    /// Settings for the 'signonscreenbuzz' element; unlike the other screen settings, its Load
    /// requires one attribute, avatarrect, and fails without it.
    /// </summary>
    class SignonScreenSkinBuzz
    {
        public Rectangle AvatarRect
        {
            get;
            set;
        }

        public string BackgroundImage
        {
            get;
            set;
        }

        public string Layout
        {
            get;
            set;
        }

        public bool ShowBuzzers
        {
            get;
            set;
        }

        public byte PanelShineOpacity
        {
            get;
            set;
        }

        public Color PanelBackgroundColor
        {
            get;
            set;
        }

        public Color PanelGlowColor
        {
            get;
            set;
        }

        public Color PanelFontColor
        {
            get;
            set;
        }

        public float PanelWidth
        {
            get;
            set;
        }

        public bool DropShadow { get; set; }

        public SignonScreenSkinBuzz()
        {
            // Starts empty, but Load always replaces it, since ReadRect either returns a rectangle
            // or throws.
            AvatarRect = Rectangle.Empty;
            BackgroundImage = string.Empty;
            Layout = "circular";
            ShowBuzzers = true;
            PanelShineOpacity = 0x99;
            PanelBackgroundColor = Color.Transparent;
            PanelGlowColor = Color.FromArgb(0xff, 0x8d, 0xbd, 0xff);
            PanelWidth = 3.5f;
            PanelFontColor = Color.White;
            DropShadow = true;
        }

        public static string NodeName { get { return "signonscreenbuzz"; } }

        public void Load(XmlNode node)
        {
            // ReadRect throws when avatarrect is missing or does not hold exactly four
            // comma-separated integers, which aborts the whole skin load.
            AvatarRect = SkinManager.ReadRect(node, "avatarrect");
            BackgroundImage = SkinManager.ReadOptionalString(node, "background-image", SkinManager.Default);
            Layout = SkinManager.ReadOptionalString(node, "layout", SkinManager.Default);
            ShowBuzzers = SkinManager.ReadOptionalBool(node, "show-buzzers", true);
            DropShadow = SkinManager.ReadOptionalBool(node, "panel-font-dropshadow", DropShadow);
            PanelShineOpacity = SkinManager.ReadOptionalByte(node, "panel-shine-opacity", 0x99);
            PanelBackgroundColor = SkinManager.ReadOptionalColor(node, "panel-background-color", Color.Transparent);
            PanelGlowColor = SkinManager.ReadOptionalColor(node, "panel-glow-color", PanelGlowColor);
            PanelFontColor = SkinManager.ReadOptionalColor(node, "panel-font-color", PanelFontColor);
            // Parsed with the invariant culture and only a decimal point allowed, so '3.5' reads
            // as 3.5 whatever the system locale.
            PanelWidth = SkinManager.ReadOptionalFloat(node, "panel-width", PanelWidth);
        }
    }



    /// <summary>
    /// Settings for the 'infopanel' element. Clock colors, number color and clock style live in
    /// backing fields so Load can update them in place through the ref overloads, leaving them
    /// unchanged when an attribute is absent or 'default'.
    /// </summary>
    class InfoPanelSkin
    {
        /// <summary>
        /// 0xb4 equals 180, so both clock colors start with the same alpha.
        /// </summary>
        private Color _clkColor1 = Color.FromArgb(0xb4, Color.Red);
        private Color _clkColor2 = Color.FromArgb(180, Color.Green);
        private Color _numberColor = Color.Gold;
        /// <summary>
        /// Starts as ClockEnum.Default and changes only when a clock attribute is present.
        /// </summary>
        private ClockEnum _clock;

        public static string NodeName { get { return "infopanel"; } }

        public Color ClockColor1 { get { return _clkColor1; } }

        public Color ClockColor2 { get { return _clkColor2; } }

        public Color NumberColor { get { return _numberColor; } }

        public ClockEnum Clock { get { return _clock; } }

        public string ClockFile { get; set; }

        public string BackgroundImage
        {
            get;
            set;
        }

        public string PointsImage
        {
            get;
            set;
        }

        public string NoClockImage
        {
            get;
            set;
        }

        public string UsersImage
        {
            get;
            set;
        }

        public string StatisticsImage
        {
            get;
            set;
        }

        public byte Transparancy
        {
            get;
            set;
        }

        public Color StatsPanelColor1 { get; set; }

        public Color StatsPanelColor2 { get; set; }
        public bool ShowVotingTeamNames { get; set; }
        public bool ShowStatistics { get; set; }

        public InfoPanelSkin()
        {
            StatsPanelColor1 = Color.FromArgb(13, 32, 63);
            StatsPanelColor2 = Color.Black;
            ShowVotingTeamNames = true;
            ShowStatistics = true;
        }

        public void Load(XmlNode node)
        {
            SkinManager.ReadOptionalColor(node, "clockcolor1", ref _clkColor1);
            SkinManager.ReadOptionalColor(node, "clockcolor2", ref _clkColor2);
            SkinManager.ReadOptionalColor(node, "numbercolor", ref _numberColor);
            string clkStyle = string.Empty;
            // The ref overload returns true whenever the attribute exists, even if it reads
            // 'default'; in that case clkStyle stays empty and the empty check below selects
            // QuizXpress. Example: clock="MrBright" lowers to "mrbright" and selects MrBright,
            // while clock="clock1.png" matches neither name and selects File with ClockFile set to
            // that text, case unchanged.
            if (SkinManager.ReadOptionalString(node, "clock", ref clkStyle))
            {
                if (clkStyle.ToLower() == "mrbright") _clock = ClockEnum.MrBright;
                else if (clkStyle.ToLower() == "quizxpress" || clkStyle.ToLower() == "default" || string.IsNullOrEmpty(clkStyle)) _clock = ClockEnum.QuizXpress;
                else
                {
                    _clock = ClockEnum.File;
                    ClockFile = clkStyle;
                }
            }
            BackgroundImage = SkinManager.ReadOptionalString(node, "background-image", SkinManager.Default);
            PointsImage = SkinManager.ReadOptionalString(node, "points-image", SkinManager.Default);
            UsersImage = SkinManager.ReadOptionalString(node, "users-image", SkinManager.Default);
            StatisticsImage = SkinManager.ReadOptionalString(node, "statistics-image", SkinManager.Default);
            NoClockImage = SkinManager.ReadOptionalString(node, "noclock-image", SkinManager.Default);
            Transparancy = (byte)SkinManager.ReadOptionalInt(node, "transparancy", 0xff);

            StatsPanelColor1 = SkinManager.ReadOptionalColor(node, "stats-panel-color1", StatsPanelColor1);
            StatsPanelColor2 = SkinManager.ReadOptionalColor(node, "stats-panel-color2", StatsPanelColor2);
            ShowVotingTeamNames = SkinManager.ReadOptionalBool(node, "show-voting-teamnames", ShowVotingTeamNames);
            ShowStatistics = SkinManager.ReadOptionalBool(node, "show-statistics", ShowStatistics);
        }

        /// <summary>
        /// Default is the value before any clock attribute is read; Load itself assigns only the
        /// other three.
        /// </summary>
        public enum ClockEnum
        {
            Default,
            MrBright,
            QuizXpress,
            File
        }
    }

    /// <summary>
    /// Settings for the 'signonscreen100' element. Field initializers give the defaults, and Load
    /// overwrites a field only when its attribute is present and not 'default', so the snow paths
    /// stay empty strings unless set.
    /// </summary>
    class SignonScreenSkin100
    {
        Color _cubeColor = Color.FromArgb(60, Color.DarkBlue);
        Color _txColor1 = Color.FromArgb(0, 77, 254);
        Color _txColor2 = Color.FromArgb(57, 124, 255);
        Color _textColor = Color.White;
        string _snow1 = string.Empty;
        string _snow2 = string.Empty;

        public static string NodeName { get { return "signonscreen100"; } }

        public Color CubeColor { get { return _cubeColor; } }
        public Color TxColor1 { get { return _txColor1; } }
        public Color TxColor2 { get { return _txColor2; } }
        public Color TextColor { get { return _textColor; } }
        public string Snow1 { get { return _snow1; } }
        public string Snow2 { get { return _snow2; } }

        public void Load(XmlNode node)
        {
            SkinManager.ReadOptionalColor(node, "cubecolor", ref _cubeColor);
            SkinManager.ReadOptionalColor(node, "txcolor1", ref _txColor1);
            SkinManager.ReadOptionalColor(node, "txcolor2", ref _txColor2);
            SkinManager.ReadOptionalColor(node, "textcolor", ref _textColor);
            SkinManager.ReadOptionalString(node, "snow1", ref _snow1);
            SkinManager.ReadOptionalString(node, "snow2", ref _snow2);
        }
    }

    /// <summary>
    /// Settings for the 'signonscreencounter' element. Before any load the image paths are empty
    /// strings, but after Load an absent attribute yields the "default" marker instead.
    /// </summary>
    class SignonScreenSkinCounter
    {

        public string BackgroundImage
        {
            get;
            set;
        }

        public string BottomStripImage
        {
            get;
            set;
        }

        public string SnowImage
        {
            get;
            set;
        }

        public Color CounterColor
        {
            get;
            set;
        }

        public SignonScreenSkinCounter()
        {
            BackgroundImage = string.Empty;
            BottomStripImage = string.Empty;
            SnowImage = string.Empty;
            CounterColor = Color.Gold;
        }

        public static string NodeName { get { return "signonscreencounter"; } }

        internal void Load(XmlNode node)
        {
            BackgroundImage = SkinManager.ReadOptionalString(node, "background-image", SkinManager.Default);
            BottomStripImage = SkinManager.ReadOptionalString(node, "bottom-strip-image", SkinManager.Default);
            SnowImage = SkinManager.ReadOptionalString(node, "snow", SkinManager.Default);
            CounterColor = SkinManager.ReadOptionalColor(node, "counter-color", CounterColor);
        }
    }

    /// <summary>
    /// Settings for the 'welcomescreen' element. Load reads every attribute as mandatory: a missing
    /// one makes Attributes[...] return null so the .Value access throws, and a non-integer size
    /// throws from int.Parse; either aborts SkinManager.Load. The field initializers therefore
    /// matter only when the skin has no welcomescreen element.
    /// </summary>
    class WelcomeScreenSkin
    {
        string _fontFamily = "Arial";
        int _fontSize = 50;
        int _linewidth = 1;
        Color _linecolor = Color.Black;
        int _stripHeight = 100;
        Color _fillcolor = Color.White;

        public static string NodeName { get { return "welcomescreen"; } }
        public string FontFamily { get { return _fontFamily; } }
        public int FontSize { get { return _fontSize; } }
        public int LineWidth { get { return _linewidth; } }
        public Color LineColor { get { return _linecolor; } }
        public int StripHeight { get { return _stripHeight; } }
        public Color FillColor { get { return _fillcolor; } }

        public void Load(XmlNode node)
        {
            _fontFamily = node.Attributes["fontfamily"].Value;
            _fontSize = int.Parse(node.Attributes["fontsize"].Value);
            _linewidth = int.Parse(node.Attributes["linewidth"].Value);
            _stripHeight = int.Parse(node.Attributes["logicalstripheight"].Value);
            _linecolor = ColorParser.StringToColor(node.Attributes["linecolor"].Value);
            _fillcolor = ColorParser.StringToColor(node.Attributes["fillcolor"].Value);
        }
    }

    /// <summary>
    /// Settings for the 'countdownscreen' element, holding only a video path that stays the
    /// "default" marker unless the skin names one.
    /// </summary>
    internal class CountDownScreenSkin
    {

        public string Video
        {
            get;
            set;
        }

        public static string NodeName { get { return "countdownscreen"; } }

        public CountDownScreenSkin()
        {
            Video = SkinManager.Default;
        }

        public void Load(XmlNode node)
        {
            Video = SkinManager.ReadOptionalString(node, "video", SkinManager.Default);
        }

    }

    /// <summary>
    /// Singleton class parsing skin from file skin.config and provide configuration
    /// to all quiz components.
    /// </summary>
    /// <remarks>Call method Load to trigger parsing of the file skin.config.
    /// The file is expected to reside in the settings or application directory.</remarks>
    class SkinManager
    {
        /// <summary>
        /// Set from the selected skin's dir attribute and used by FindResource to resolve relative
        /// resource paths; empty until a skin is matched.
        /// </summary>
        string _directory = string.Empty;
        /// <summary>
        /// Each per-screen settings object is created here, so the accessor properties never return
        /// null and give defaults before or without a successful Load.
        /// </summary>
        ScoreControlScreenSkin _scoreControlScreenSkin = new ScoreControlScreenSkin();
        WelcomeScreenSkin _welcomeScreenSkin = new WelcomeScreenSkin();
        CountDownScreenSkin _countdownScreenSkin = new CountDownScreenSkin();
        SignonScreenSkin100 _signonScreenSkin = new SignonScreenSkin100();
        SignonScreenSkinBuzz _signonScreenSkinBuzz = new SignonScreenSkinBuzz();
        SignonScreenSkinCounter _signonScreenSkinCounter = new SignonScreenSkinCounter();
        InfoPanelSkin _infoPanelSkin = new InfoPanelSkin();
        QuizScreenSkin _quizscreenSkin = new QuizScreenSkin();
        ScoreScreenSkin _scoreScreenSkin = new ScoreScreenSkin();
        BuzzerPanelSkin _buzzerPanelSkin = new BuzzerPanelSkin();
        /// <summary>
        /// Created by the static initializer through the private constructor, so all callers share
        /// this one instance.
        /// </summary>
        static SkinManager _instance = new SkinManager();

        SkinManager()
        {
        }

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static SkinManager Instance { get { return _instance; } }

        public ScoreControlScreenSkin ScoreControlScreenSkin { get { return _scoreControlScreenSkin; } }

        public WelcomeScreenSkin WelcomeScreenSkin { get { return _welcomeScreenSkin; } }

        public CountDownScreenSkin CountDownScreenSkin { get { return _countdownScreenSkin; } }

        public SignonScreenSkin100 SignonScreenSkin100 { get { return _signonScreenSkin; } }

        public SignonScreenSkinBuzz SignonScreenSkinBuzz { get { return _signonScreenSkinBuzz; } }

        public SignonScreenSkinCounter SignonScreenSkinCounter { get { return _signonScreenSkinCounter; } }

        public InfoPanelSkin InfoPanelSkin { get { return _infoPanelSkin; } }

        public QuizScreenSkin QuizScreenSkin { get { return _quizscreenSkin; } }

        public ScoreScreenSkin ScoreScreenSkin { get { return _scoreScreenSkin; } }

        public BuzzerPanelSkin BuzzerPanelSkin { get { return _buzzerPanelSkin; } }

        public string SkinDir { get { return _directory; } }

        /// <summary>
        /// Full path of the config file actually loaded; null until LoadInternal gets past the file
        /// lookup, and SkinFileDir is then null as well.
        /// </summary>
        public string SkinFile { get; private set; }

        public string SkinFileDir { get { return Path.GetDirectoryName(SkinFile); } }

        /// <summary>
        /// Load and parse the skin.config file from the settings or application directory.
        /// </summary>
        public void Load(bool isPro)
        {
            // Every failure, including a missing file or an unknown selected skin, is rethrown
            // with the 'Invalid skin format' prefix, carrying only the inner exception's message.
            try
            {
                LoadInternal(isPro);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Invalid skin format in file 'skin.config': {0}.", ex.Message));
            }
        }

        /// <summary>
        /// Treats null, empty and any casing of "default" as 'use default'. The Read helpers call
        /// this on attribute values, so writing "Default" in the XML mostly acts like omitting the
        /// attribute.
        /// </summary>
        public static bool IsDefault(string s)
        {
            return (String.IsNullOrEmpty(s) || s.ToLower() == SkinManager.Default);
        }

        public static bool IsDefault(Color c)
        {
            return c.IsEmpty;
        }

        public static string Default { get { return "default"; } }

        void LoadInternal(bool isPro)
        {
            // The settings-directory copy is used only when isPro is true and the file exists
            // there. Otherwise the copy beside the executable is tried, and if that is also absent
            // both candidate paths go into the error.
            string skinCfg = Path.Combine(QXEnvironment.SettingsDir, "skin.config");
            if (!File.Exists(skinCfg) || !isPro)
            {
                skinCfg = Path.Combine(Application.StartupPath, "skin.config");
            }
            if (!File.Exists(skinCfg))
            {
                throw new Exception(string.Format("skin.config not found on path '{0};{1}'.",
                    Path.Combine(QXEnvironment.SettingsDir, "skin.config"),
                    Path.Combine(Application.StartupPath, "skin.config")
                    )
                    );
            }

            BrumeLog.info(this, string.Format("Loading skin from file '{0}'", skinCfg));
            SkinFile = skinCfg;

            XmlDocument doc = new XmlDocument();
            // With no resolver, loading fetches no external resources such as DTDs or external
            // entities.
            doc.XmlResolver = null;
            doc.Load(skinCfg);

            // Get the selected skin tag
            XmlNode selectedSkinNode = doc.SelectSingleNode("/skins");
            // A missing skins root or selected attribute gives a NullReferenceException here,
            // which Load rewraps.
            string selectedSkin = selectedSkinNode.Attributes["selected"].Value;

            foreach (XmlNode n in doc.SelectNodes("/skins/skin"))
            {
                string skinName = n.Attributes["name"].Value;

                // Names compare case-sensitively and the first matching skin wins; later skins
                // with the same name are never read.
                if (skinName == selectedSkin)
                {
                    _directory = n.Attributes["dir"].Value;

                    // Non-element children such as comments never match a NodeName, so only
                    // elements reach the Load methods, whose (XmlElement) casts depend on that. An
                    // element name matching no settings object is ignored, and a repeated element
                    // is loaded again on top of the earlier values.
                    foreach (XmlNode subNode in n.ChildNodes)
                    {
                        if (subNode.Name == WelcomeScreenSkin.NodeName) WelcomeScreenSkin.Load(subNode);

                        if (subNode.Name == SignonScreenSkin100.NodeName) SignonScreenSkin100.Load(subNode);

                        if (subNode.Name == InfoPanelSkin.NodeName) InfoPanelSkin.Load(subNode);

                        if (subNode.Name == SignonScreenSkinBuzz.NodeName) SignonScreenSkinBuzz.Load(subNode);

                        if (subNode.Name == QuizScreenSkin.NodeName) QuizScreenSkin.Load(subNode);

                        if (subNode.Name == ScoreScreenSkin.NodeName) ScoreScreenSkin.Load(subNode);

                        if (subNode.Name == CountDownScreenSkin.NodeName) CountDownScreenSkin.Load(subNode);

                        if (subNode.Name == ScoreControlScreenSkin.NodeName) ScoreControlScreenSkin.Load(subNode);

                        if (subNode.Name == BuzzerPanelSkin.NodeName) BuzzerPanelSkin.Load(subNode);

                        if (subNode.Name == SignonScreenSkinCounter.NodeName) SignonScreenSkinCounter.Load(subNode);
                    }
                    return;
                }
            }
            // Reached only when no skin name equals the selected value.
            throw new Exception(string.Format("Selected skin '{0}' is not defined.", selectedSkin));
        }

        /// <summary>
        /// Returns defaultColor when the attribute is absent or reads 'default'; otherwise the text
        /// goes to ColorParser.StringToColor. The node must be an XmlElement or the cast throws.
        /// </summary>
        public static Color ReadOptionalColor(XmlNode node, string attribute, Color defaultColor)
        {
            if (((XmlElement)node).HasAttribute(attribute))
            {
                if (IsDefault(node.Attributes[attribute].Value))
                    return defaultColor;
                return ColorParser.StringToColor(node.Attributes[attribute].Value);
            }
            else
                return defaultColor;
        }

        /// <summary>
        /// In-place variant: color is left untouched unless the attribute holds a non-default
        /// value, so the caller's field initializer acts as the default.
        /// </summary>
        public static void ReadOptionalColor(XmlNode node, string attribute, ref Color color)
        {
            if (((XmlElement)node).HasAttribute(attribute))
            {
                if (IsDefault(node.Attributes[attribute].Value)) return;
                color = ColorParser.StringToColor(node.Attributes[attribute].Value);
            }
        }

        /// <summary>
        /// Absent and 'default' both yield defaultValue; any other text is returned as written,
        /// with no trimming or case change.
        /// </summary>
        public static string ReadOptionalString(XmlNode node, string attribute, string defaultValue)
        {
            if (((XmlElement)node).HasAttribute(attribute))
            {
                if (IsDefault(node.Attributes[attribute].Value))
                    return defaultValue;
                else
                    return node.Attributes[attribute].Value;
            }
            else
                return defaultValue;
        }

        /// <summary>
        /// Returns whether the attribute exists at all, so callers can tell absent from present.
        /// When present but 'default', text keeps its incoming value and true is still returned.
        /// </summary>
        public static bool ReadOptionalString(XmlNode node, string attribute, ref string text)
        {
            if (((XmlElement)node).HasAttribute(attribute))
            {
                if (IsDefault(node.Attributes[attribute].Value))
                {
                    return true; // apply default
                }
                else
                    text = node.Attributes[attribute].Value;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Example: top-x-initial="5" gives 5, while an absent attribute or "default" gives
        /// defaultValue.
        /// </summary>
        public static int ReadOptionalInt(XmlNode node, string attribute, int defaultValue)
        {
            int intValue = defaultValue;
            if (((XmlElement)node).HasAttribute(attribute) &&
                !IsDefault(node.Attributes[attribute].Value))
            {
                int.TryParse(node.Attributes[attribute].Value, out intValue);
            }

            return intValue;
        }

        /// <summary>
        /// NumberStyles.AllowDecimalPoint alone permits no sign, thousands separator or exponent,
        /// and the invariant culture fixes '.' as the decimal separator.
        /// </summary>
        public static float ReadOptionalFloat(XmlNode node, string attribute, float defaultValue)
        {
            float floatValue = defaultValue;
            if (((XmlElement)node).HasAttribute(attribute) &&
                !IsDefault(node.Attributes[attribute].Value))
            {
                float.TryParse(node.Attributes[attribute].Value, NumberStyles.AllowDecimalPoint,
                    CultureInfo.InvariantCulture.NumberFormat, out floatValue);
            }

            return floatValue;
        }

        /// <summary>
        /// Only 'true' and 'false' in any casing are recognised; any other text, such as 'yes' or
        /// '1', leaves defaultValue.
        /// </summary>
        public static bool ReadOptionalBool(XmlNode node, string attribute, bool defaultValue)
        {
            bool boolValue = defaultValue;
            if (((XmlElement)node).HasAttribute(attribute))
            {
                if (IsDefault(node.Attributes[attribute].Value))
                    return defaultValue;
                switch (node.Attributes[attribute].Value.ToLower())
                {
                    case "true":
                        boolValue = true;
                        break;
                    case "false":
                        boolValue = false;
                        break;
                }
            }

            return boolValue;
        }

        /// <summary>
        /// Parses 'x,y,width,height', dropping empty pieces, so '10,20,300,200,' still counts as
        /// four. Example: '10,20,300,200' gives a rectangle at (10,20) of size 300 by 200. A
        /// non-numeric piece makes int.Parse throw.
        /// </summary>
        public static Rectangle ReadRect(XmlNode node, string attribute)
        {
            if (((XmlElement)node).HasAttribute(attribute))
            {
                string value = node.Attributes[attribute].Value;
                string[] xywh = value.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (xywh.Length != 4)
                {
                    throw new Exception(string.Format("Incorrect format for rectangle '{0}'",
                                                        attribute));
                }
                return new Rectangle(int.Parse(xywh[0]),
                                     int.Parse(xywh[1]),
                                     int.Parse(xywh[2]),
                                     int.Parse(xywh[3]));
            }
            else
            {
                throw new Exception(string.Format("Missing mandatory attribute '{0}'", attribute));
            }            
        }

        /// <summary>
        /// Unlike the int and float readers, a present non-default value that is not a whole number
        /// from 0 to 255 throws instead of falling back, naming both the value and the attribute.
        /// </summary>
        internal static byte ReadOptionalByte(XmlNode node, string attribute, byte defaultValue)
        {
            byte result = defaultValue;
            if (((XmlElement)node).HasAttribute(attribute) &&
                !IsDefault(node.Attributes[attribute].Value))
            {
                if (!byte.TryParse(node.Attributes[attribute].Value,out result))
                    throw new Exception(string.Format("Invalid value ({0}) for skin attribute '{1}' (valid range is [0-255])",
                        node.Attributes[attribute].Value, attribute));
            }
            return result;
        }

        /// <summary>
        /// Rooted paths are returned unchanged. A relative path is joined to the skin directory,
        /// and that result is used only if a file exists there; otherwise the relative path comes
        /// back as given. Example: with SkinDir 'skins\winter', 'bg.png' becomes
        /// 'skins\winter\bg.png' when that file exists.
        /// </summary>
        internal static string FindResource(string path)
        {
            string result = path;

            if (Path.IsPathRooted(path)) return path;

            if (!string.IsNullOrEmpty(Instance.SkinDir))
            {
                string absolutePath = Path.Combine(Instance.SkinDir, path);
                if (File.Exists(absolutePath)) return absolutePath;
            }
            return result;
        }
    }

    /// <summary>
    /// Starts a background worker at construction that sleeps on an auto-reset event; each Signal
    /// stores a file path and wakes it to copy that file into a QuizXpress folder on a removable
    /// drive. Because the event is auto-reset and only the latest path is kept, several signals
    /// before the worker wakes produce one copy of the last file.
    /// </summary>
    class SnaphotShipper
    {
        private System.ComponentModel.BackgroundWorker _worker;
        private System.Threading.AutoResetEvent _waitHandle = new System.Threading.AutoResetEvent(false);
        private string _sourceFile = string.Empty;
        private string _targetFile = string.Empty;
        /// <summary>
        /// Cached target folder: the drive scan runs only while this is empty, and any failure
        /// clears it so the next signal scans again.
        /// </summary>
        private string _pathToUse = string.Empty;
        /// <summary>
        /// Set by CleanExit before it wakes the worker, so the loop exits instead of copying.
        /// </summary>
        private bool _terminating = false;

        public SnaphotShipper()
        {
            _worker = new System.ComponentModel.BackgroundWorker();
            _worker.DoWork += new System.ComponentModel.DoWorkEventHandler(_worker_DoWork);
            _worker.RunWorkerAsync();
        }

        public void Signal(string file)
        {
            _sourceFile = file;
            _waitHandle.Set();
        }

        /// <summary>
        /// Deletes the last file copied to the drive, then sets the flag and wakes the worker so
        /// its loop ends.
        /// </summary>
        public void CleanExit()
        {
            if (!string.IsNullOrEmpty(_targetFile))
            {
                File.Delete(_targetFile);
            }
            _terminating = true;
            _waitHandle.Set();
        }

        private void _worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            while (true)
            {
                try
                {
                    // Blocks until Signal or CleanExit; each Set releases one wait and then
                    // resets.
                    _waitHandle.WaitOne();
                    if (_terminating) break; // CleanExit was called.
                    if (string.IsNullOrEmpty(_pathToUse))
                    {
                        // If no drive is found the path stays empty, so nothing is copied and the
                        // next signal scans again.
                        _pathToUse = ScanForQuizXpressUsbDrive();
                        if (!string.IsNullOrEmpty(_pathToUse))
                        {
                            BrumeLog.info(this, string.Format("Shipping snapshot file to '{0}'", _pathToUse));
                        }
                    }
                    if (!string.IsNullOrEmpty(_pathToUse) && !string.IsNullOrEmpty(_sourceFile))
                    {
                        _targetFile = Path.Combine(_pathToUse, Path.GetFileName(_sourceFile));
                        // The copy keeps the source file name and overwrites any earlier copy with
                        // that name.
                        File.Copy(_sourceFile, _targetFile, true);
                    }
                }
                catch (Exception ex)
                {
                    // A failure such as a removed drive clears the cached folder so the next
                    // signal rescans; the loop itself keeps running.
                    _pathToUse = string.Empty;
                    BrumeLog.error(this, ex.ToString());
                }
            }
        }

        /// <summary>
        /// Returns the QuizXpress folder on the first removable drive that has one, in the order
        /// DriveInfo.GetDrives lists the drives, or an empty string if none has one.
        /// </summary>
        public static string ScanForQuizXpressUsbDrive()
        {
            var drivesInfo =
                from driveInfo in DriveInfo.GetDrives()
                where driveInfo.DriveType == DriveType.Removable
                select driveInfo.RootDirectory.FullName;

            foreach (string driveRootPath in drivesInfo)
            {
                string quizxpressPath = Path.Combine(driveRootPath, "QuizXpress");
                if (Directory.Exists(quizxpressPath))
                {
                    return quizxpressPath;
                }
            }
            return string.Empty;
        }
    }
}
