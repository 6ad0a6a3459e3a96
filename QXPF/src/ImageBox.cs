using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace QXPF
{
    //CLASS: ImageBox
    //Draws an image in its box; greyed when disabled
    public class ImageBox : Visual
    {
        //ENUM: ImageScaleType
        //Fit: the box follows the layout bounds and the image is fitted in it, keeping its aspect ratio
        //Scale: the box keeps its size (see SizeToImage), is centred in the layout bounds and the image fills it
        public enum ImageScaleType
        {
            Fit, Scale
        }
        public Image Image { get; set; }
        public ImageScaleType ImageScale { get; set; }

        //METHOD: SizeToImage
        //Makes the box the size of the image
        public void SizeToImage()
        {
            if (Image != null)
                Box = new Rectangle(Box.Location, Image.Size);
        }

        public override void Layout(Graphics gp, Rectangle bounds)
        {
            Box = ImageScale == ImageScaleType.Fit ? bounds : CenterIn(bounds, Box);
        }

        public override void Draw(Graphics gp)
        {
            if (Image == null || Width <= 0 || Height <= 0)
                return;
            Rectangle target = Box;
            if (ImageScale == ImageScaleType.Fit)
            {
                float scale = Math.Min((float)Width / Image.Width, (float)Height / Image.Height);
                target = CenterIn(Box, new Rectangle(0, 0, (int)(Image.Width * scale), (int)(Image.Height * scale)));
            }
            if (!Disabled)
            {
                gp.DrawImage(Image, target);
                return;
            }
            // Grey: every colour channel becomes the luminance of the pixel.
            float[] grey = { 0.3f, 0.3f, 0.3f, 0, 0 };
            float[] green = { 0.59f, 0.59f, 0.59f, 0, 0 };
            float[] blue = { 0.11f, 0.11f, 0.11f, 0, 0 };
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(new ColorMatrix(new float[][] { grey, green, blue, new float[] { 0, 0, 0, 1, 0 }, new float[] { 0, 0, 0, 0, 1 } }));
                gp.DrawImage(Image, target, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, attributes);
            }
        }
    }
}
