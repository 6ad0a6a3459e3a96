/*
 * Holds the look of the score control screen: background and toolbar gradients, item and header
 * colors, score and time font colors, button image names, toolbar height, and the auto-scroll and
 * selection flags. The constructor sets defaults, and Load then reads overrides from an XML node,
 * the element named by NodeName. For colors, ints and bools, Load passes the value already held as
 * the fallback argument, so these readers receive the constructor defaults.
 */
using System;
using System.Linq;
using System.Xml;
using System.Drawing;
using Brume;

namespace torsaNix.Helpers
{
    /// <summary>
    /// Properties are plain settings with no validation, apart from the toolbar height clamp in
    /// Load.
    /// </summary>
    class ScoreControlScreenSkin
    {
        public string BackgroundImage { get; set; } // Image
        public Color FillColor1 { get; set; }
        public Color FillColor2 { get; set; }

        public Color ToolbarFillColor1 { get; set; }
        public Color ToolbarFillColor2 { get; set; }

        public Color HighlightItemColor { get; set; }
        public Color ItemColor { get; set; }
        public Color ItemColorDisabled { get; set; }
        public Color HeaderColor { get; set; }
        public Color HeaderFontColor { get; set; }
        public Color ItemFontColor { get; set; }

        public Color ScoreFontColor { get; set; }

        public Color TimeFontColor { get; set; }

        /// <summary>
        /// The constructor leaves these button image names null.
        /// </summary>
        public string ButtonPause { get; set; }
        public string ButtonPlay { get; set; }
        public string ButtonPlus { get; set; }
        public string ButtonMinus { get; set; }
        public string ButtonOk { get; set; }
        public string ButtonCancel { get; set; }
        public string ButtonReset { get; set; }
        public string ButtonScroll { get; set; }

        public int ToolbarHeight { get; set; }

        public bool AutoScroll { get; set; }
        /// <summary>
        /// AutoScrollInterval starts at 0, and Load takes it without any clamp, unlike
        /// ToolbarHeight.
        /// </summary>
        public int AutoScrollInterval { get; set; }

        public bool ShowDisabledIcon { get; set; }
        public bool ShowSelection { get; set; }

        public ScoreControlScreenSkin()
        {
            FillColor1 = Color.LightSkyBlue;
            FillColor2 = Color.White;
            ToolbarFillColor1 = Color.Black;
            ToolbarFillColor2 = Color.Gray;
            ItemFontColor = Color.Black;
            // ItemColor and ItemColorDisabled start as the same SteelBlue, so they can only differ
            // through item-background-color-disabled.
            ItemColor = Color.SteelBlue;
            ItemColorDisabled = Color.SteelBlue;
            HighlightItemColor = Color.LightSkyBlue;
            HeaderColor = Color.Gold;
            HeaderFontColor = Color.Black;
            // The constructor uses the literal "default" here, while Load passes
            // SkinManager.Default as the fallback for this key.
            BackgroundImage = "default";
            ScoreFontColor = Color.Black;
            TimeFontColor = Color.Black;
            ToolbarHeight = 64;
            AutoScroll = false;
            AutoScrollInterval = 0;
            ShowDisabledIcon = true;
            ShowSelection = true;
        }

        public static string NodeName
        {
            get
            {
                return "scorecontrolscreen";
            }
        }

        public void Load(XmlNode node)
        {
            // The image and button strings pass SkinManager.Default as their fallback rather than
            // the value already held.
            BackgroundImage = SkinManager.ReadOptionalString( node, "background-image",SkinManager.Default );
            FillColor1 = SkinManager.ReadOptionalColor(node, "background-color1", FillColor1);
            FillColor2 = SkinManager.ReadOptionalColor(node, "background-color2", FillColor2);
            ToolbarFillColor1 = SkinManager.ReadOptionalColor(node, "toolbar-background-color1", ToolbarFillColor1);
            ToolbarFillColor2 = SkinManager.ReadOptionalColor(node, "toolbar-background-color2", ToolbarFillColor2);

            ItemFontColor = SkinManager.ReadOptionalColor(node, "item-font-color", ItemFontColor);
            ItemColor = SkinManager.ReadOptionalColor(node, "item-background-color", ItemColor);
            ItemColorDisabled = SkinManager.ReadOptionalColor(node, "item-background-color-disabled", ItemColorDisabled);
            HighlightItemColor = SkinManager.ReadOptionalColor(node, "item-highlight-color", HighlightItemColor);
            HeaderColor = SkinManager.ReadOptionalColor(node, "header-color", HeaderColor);
            HeaderFontColor = SkinManager.ReadOptionalColor(node, "header-font-color", HeaderFontColor);
            ScoreFontColor = SkinManager.ReadOptionalColor(node, "score-font-color", ScoreFontColor);
            TimeFontColor = SkinManager.ReadOptionalColor(node, "time-font-color", TimeFontColor);

            ButtonPause = SkinManager.ReadOptionalString(node, "button-pause", SkinManager.Default);
            ButtonPlay = SkinManager.ReadOptionalString(node, "button-play", SkinManager.Default);
            ButtonPlus = SkinManager.ReadOptionalString(node, "button-plus", SkinManager.Default);
            ButtonMinus = SkinManager.ReadOptionalString(node, "button-minus", SkinManager.Default);

            ButtonReset = SkinManager.ReadOptionalString(node, "button-reset", SkinManager.Default);
            ButtonOk = SkinManager.ReadOptionalString(node, "button-ok", SkinManager.Default);
            ButtonCancel = SkinManager.ReadOptionalString(node, "button-cancel", SkinManager.Default);

            // The height is clamped to at least 1, so a configured 0 or -20 becomes 1 while 80
            // stays 80.
            ToolbarHeight = Math.Max(SkinManager.ReadOptionalInt(node, "toolbar-height", ToolbarHeight), 1);
            // The flags pass their constructor values as fallbacks: false for autoscroll and true
            // for both show options.
            AutoScroll = SkinManager.ReadOptionalBool(node, "autoscroll", AutoScroll);
            AutoScrollInterval = SkinManager.ReadOptionalInt(node, "autoscroll-interval", AutoScrollInterval);
            ShowDisabledIcon = SkinManager.ReadOptionalBool(node, "show-disabled-icon", ShowDisabledIcon);
            ShowSelection = SkinManager.ReadOptionalBool(node, "show-selection", ShowSelection);
        }
    }
}
