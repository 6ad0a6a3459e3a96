using System.Drawing;

namespace QXPF
{
    //CLASS: Box
    //A rounded rectangle filled with a gradient (GradientColor1 to GradientColor2) and outlined
    public class Box : Visual
    {
        public override void Draw(Graphics gp)
        {
            using (Brush fill = GradientBrush(Box))
                DrawOutlined(gp, fill);
        }
    }
}
