/*
 * Holds the colors, transparency and background image name used to draw the buzzer panel. The
 * constructor sets built-in defaults, and Load then reads overrides from an XML node, the element
 * named by NodeName.
 */
using System.Xml;
using System.Drawing;

namespace torsaNix.Helpers
{
    class BuzzerPanelSkin
    {
        public Color FillColor1 { get; set; }
        public Color FillColor2 { get; set; }
        public Color FontColor { get; set; }
        public Color ScoreFontColor { get; set; }
        public byte Transparancy { get; set; }
        public string BackgroundImage { get; set; } // Image

        public BuzzerPanelSkin()
        {
            FillColor1 = Color.FromArgb(40, 40, 40);
            FillColor2 = Color.Black;
            FontColor = Color.White;
            Transparancy = 240;
            BackgroundImage = SkinManager.Default;
            ScoreFontColor = Color.Gold;
        }

        public static string NodeName
        {
            get
            {
                return "buzzerpanel";
            }
        }

        public void Load(XmlNode node)
        {
            // The background image passes SkinManager.Default as its fallback, not the value
            // already held, unlike the colors and transparency below.
            BackgroundImage = SkinManager.ReadOptionalString(node, "background-image", SkinManager.Default);
            FillColor1 = SkinManager.ReadOptionalColor(node, "background-color1", FillColor1);
            FillColor2 = SkinManager.ReadOptionalColor(node, "background-color2", FillColor2);
            FontColor = SkinManager.ReadOptionalColor(node, "font-color", FontColor);
            ScoreFontColor = SkinManager.ReadOptionalColor(node, "score-font-color", ScoreFontColor);
            // The int is narrowed to a byte, so only 0 to 255 keep their value; under the default
            // unchecked context 300 would wrap to 44.
            Transparancy = (byte)SkinManager.ReadOptionalInt(node, "transparancy", Transparancy);
        }
    }
}
