using System.Drawing;

namespace QXPF
{
    //CLASS: Ellipse
    //The outline of the ellipse that fits in Box
    public class Ellipse : Visual
    {
        public override void Draw(Graphics gp)
        {
            if (Width <= 0 || Height <= 0 || LineWidth <= 0)
                return;
            using (Pen pen = new Pen(LineColor, LineWidth))
                gp.DrawEllipse(pen, Box);
        }
    }
}
