using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace QXPF
{
    //CLASS: Visual
    //Base of every [vi]sual element: a box on the drawing surface with outline and fill settings
    public abstract class Visual
    {
        //PROPERTY: Box - where the element lies on the drawing surface
        public Rectangle Box { get; set; }
        //PROPERTIES: Left, Top, Width, Height - the parts of Box
        public int Left { get { return Box.Left; } set { Box = new Rectangle(value, Box.Top, Box.Width, Box.Height); } }
        public int Top { get { return Box.Top; } set { Box = new Rectangle(Box.Left, value, Box.Width, Box.Height); } }
        public int Width { get { return Box.Width; } set { Box = new Rectangle(Box.Left, Box.Top, value, Box.Height); } }
        public int Height { get { return Box.Height; } set { Box = new Rectangle(Box.Left, Box.Top, Box.Width, value); } }
        //PROPERTY: Center - middle of Box; setting it moves Box and keeps its size
        public Point Center
        {
            get { return new Point(Box.Left + Box.Width / 2, Box.Top + Box.Height / 2); }
            set { Box = new Rectangle(value.X - Box.Width / 2, value.Y - Box.Height / 2, Box.Width, Box.Height); }
        }
        public bool Disabled { get; set; }
        public bool Active { get; set; }
        public object Tag { get; set; }
        //PROPERTIES: outline and fill
        public Color LineColor { get; set; }
        public float LineWidth { get; set; }
        public float Radius { get; set; }
        public Color GradientColor1 { get; set; }
        public Color GradientColor2 { get; set; }

        protected Visual()
        {
            LineColor = Color.Black;
            LineWidth = 1;
        }

        //METHOD: Draw(Graphics)
        public abstract void Draw(Graphics gp);
        //METHOD: Layout(Graphics, Rectangle)
        //Places the element in the given bounds
        public virtual void Layout(Graphics gp, Rectangle bounds)
        {
            Box = bounds;
        }
        //METHOD: Layout(Graphics)
        //Lays out in the element's own Box
        public void Layout(Graphics gp)
        {
            Layout(gp, Box);
        }
        //METHOD: HitTest(Point, List<Visual>)
        //Appends this element when the point lies in its Box
        public virtual void HitTest(Point pt, List<Visual> result)
        {
            if (Box.Contains(pt))
                result.Add(this);
        }

        //METHOD: GradientBrush(RectangleF)
        //Top-to-bottom gradient from GradientColor1 to GradientColor2
        protected Brush GradientBrush(RectangleF rect)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
                return new SolidBrush(GradientColor1);
            return new LinearGradientBrush(rect, GradientColor1, GradientColor2, LinearGradientMode.Vertical);
        }
        //METHOD: DrawOutlined(Graphics, Brush)
        //Fills Box with rounded corners (Radius) and draws its outline (LineColor, LineWidth) inside it
        protected void DrawOutlined(Graphics gp, Brush fill)
        {
            float inset = LineWidth / 2;
            using (Pen pen = new Pen(LineColor, LineWidth))
                DrawRoundRect(gp, LineWidth > 0 ? pen : null, fill, Left + inset, Top + inset, Width - LineWidth, Height - LineWidth, Radius);
        }

        //METHOD: RoundRectPath
        //Path of a rectangle whose top (and, when bottom is true, bottom) corners are rounded by r
        static GraphicsPath RoundRectPath(float x, float y, float w, float h, float r, bool bottom)
        {
            GraphicsPath path = new GraphicsPath();
            float d = Math.Min(2 * r, Math.Min(w, h));
            if (d <= 0)
            {
                path.AddRectangle(new RectangleF(x, y, w, h));
                return path;
            }
            path.AddArc(x, y, d, d, 180, 90);
            path.AddArc(x + w - d, y, d, d, 270, 90);
            if (bottom)
            {
                path.AddArc(x + w - d, y + h - d, d, d, 0, 90);
                path.AddArc(x, y + h - d, d, d, 90, 90);
            }
            else
            {
                path.AddLine(x + w, y + h, x, y + h);
            }
            path.CloseFigure();
            return path;
        }
        //METHOD: DrawRoundRect
        //Fills (brush) and outlines (pen) a rectangle with rounded corners; either may be null
        public static void DrawRoundRect(Graphics gp, Pen pen, Brush brush, float x, float y, float w, float h, float r)
        {
            if (w <= 0 || h <= 0)
                return;
            using (GraphicsPath path = RoundRectPath(x, y, w, h, r, true))
            {
                if (brush != null)
                    gp.FillPath(brush, path);
                if (pen != null)
                    gp.DrawPath(pen, path);
            }
        }
        //METHOD: DrawTopRoundRect
        //Fills a rectangle whose top corners are rounded
        public static void DrawTopRoundRect(Graphics gp, Brush brush, float x, float y, float w, float h, float r)
        {
            if (w <= 0 || h <= 0)
                return;
            using (GraphicsPath path = RoundRectPath(x, y, w, h, r, false))
                gp.FillPath(brush, path);
        }
        //METHOD: MakeSquare(Rectangle)
        //Largest square at the rectangle's top-left corner that fits in it
        public static Rectangle MakeSquare(Rectangle rect)
        {
            int side = Math.Min(rect.Width, rect.Height);
            return new Rectangle(rect.Left, rect.Top, side, side);
        }
        //METHOD: CenterIn(Rectangle, Rectangle)
        //Moves inner so that its centre is the centre of outer
        public static Rectangle CenterIn(Rectangle outer, Rectangle inner)
        {
            return new Rectangle(outer.Left + (outer.Width - inner.Width) / 2, outer.Top + (outer.Height - inner.Height) / 2, inner.Width, inner.Height);
        }
    }
}
