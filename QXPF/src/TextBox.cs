using System.Drawing;

namespace QXPF
{
    //CLASS: TextBox
    //A rounded, filled and outlined box holding a text, centred across and aligned (VTextAlign) down
    public class TextBox : Visual
    {
        //ENUM: VTextAlignType
        //Vertical place of the text in the box
        public enum VTextAlignType
        {
            Top, Center, Bottom
        }
        public string Text { get; set; }
        public Font Font { get; set; }
        public Color FontColor { get; set; }
        //PROPERTY: FillColor - solid fill, used when no gradient colour is set
        public Color FillColor { get; set; }
        public VTextAlignType VTextAlign { get; set; }

        public TextBox() : this("") { }
        public TextBox(string text) : this(text, Rectangle.Empty) { }
        public TextBox(string text, Rectangle box)
        {
            Text = text;
            Box = box;
            Font = SystemFonts.DefaultFont;
            FontColor = Color.Black;
            FillColor = Color.Transparent;
            VTextAlign = VTextAlignType.Center;
        }

        //METHOD: Draw(Graphics)
        //Fills the box (gradient or FillColor), outlines it, then writes the text inside the outline
        public override void Draw(Graphics gp)
        {
            Brush fill = null;
            if (!GradientColor1.IsEmpty || !GradientColor2.IsEmpty)
                fill = GradientBrush(Box);
            else if (FillColor.A > 0)
                fill = new SolidBrush(FillColor);
            using (fill)
                DrawOutlined(gp, fill);

            if (string.IsNullOrEmpty(Text))
                return;
            RectangleF textBox = Box;
            textBox.Inflate(-LineWidth, -LineWidth);
            using (StringFormat format = new StringFormat())
            using (SolidBrush brush = new SolidBrush(FontColor))
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = VTextAlign == VTextAlignType.Top ? StringAlignment.Near
                    : VTextAlign == VTextAlignType.Bottom ? StringAlignment.Far : StringAlignment.Center;
                gp.DrawString(Text, Font, brush, textBox, format);
            }
        }
    }
}
