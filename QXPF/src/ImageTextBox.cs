/*
 * Shows an image above its text: Layout gives the inner image box the area left over after one
 * measured line of text, and Draw paints the base box, then the image, then an overlay. Layout has
 * to run before Draw so that the image box has its bounds.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace QXPF
{
    //CLASS:ImageTextBox
    //models an [i]mage box with [t]ext
    public class ImageTextBox : TextBox
    {
        /// <summary>
        /// Image is kept only on the inner image box; this property just forwards to it.
        /// </summary>
        public Image Image
        {
            get { return _imageBox.Image; }
            set { _imageBox.Image = value; }
        }
        ImageBox _imageBox = new ImageBox();
        public ImageTextBox() { Init(); }
        public ImageTextBox(string text, Image image, Rectangle box) : base(text, box) { Init(); Image = image; }

        //METHOD:Init
        //Initializes control default values
        void Init()
        {
            VTextAlign = VTextAlignType.Bottom;
            _imageBox.ImageScale = ImageBox.ImageScaleType.Fit;
        }
        //METHOD:Draw
        //Draws control using GDI+
        public override void Draw(Graphics gp)
        {
            base.Draw(gp);
            // The disabled state is copied on each draw so the image matches the text box.
            _imageBox.Disabled = Disabled;
            _imageBox.Draw(gp);
            if (Disabled)
                using (HatchBrush b = new HatchBrush(HatchStyle.Percent50, Color.Transparent))
                    DrawRoundRect(gp, Pens.Transparent, b, Left, Top, Width, Height, Radius);

            else
            {
                //glass effect: white-ish overlay
                float inset = Radius / 2f;
                using (SolidBrush ghost = new SolidBrush(Color.FromArgb(40, Color.White)))
                    Visual.DrawTopRoundRect(gp, ghost, Left + inset, Top + inset, Width - Radius, Height / 2, 3f);
            }

        }
        //METHOD:Layout
        //Layout control and children using GDI+ (current control sets bounds for children)
        public override void Layout(Graphics gp, Rectangle bounds)
        {
            base.Layout(gp, bounds);
            SizeF s = gp.MeasureString(Text, Font);
            // For example, with 100x80 bounds, a LineWidth of 2 and a text height of 14, the image
            // gets a 96x62 box inset by 2, leaving the bottom strip for the text.
            Rectangle imageBox = new Rectangle( bounds.Left + (int)LineWidth,
                                                bounds.Top + (int)LineWidth,
                                                bounds.Width - 2 * (int)LineWidth,
                                                bounds.Height - (int)(s.Height + 2*LineWidth));
            _imageBox.Box = imageBox;
        }
    }
}
