using System;
using System.Linq;
using System.Drawing;

namespace QXPF
{
    //CLASS: FlowPanel
    //Models a composite which defines a layout
    public class FlowPanel : Composite
    {
        //ENUM: OrientationType
        //Enumeration for specifying control orientation; Specifies stacking behavior
        public enum OrientationType
        {
            Horizontal, Vertical, Circular
        }
        //PROPERTY: Orientation
        //Sets control orientation of children
        public OrientationType Orientation { get; set; }
        //PROPERTY:FillColor
        //Fill color for panel
        public Color FillColor { get; set; }
        //CONSTRUCTOR: FlowPanel
        //Sets orientation to be horizontal
        public FlowPanel()
        {
            Orientation = OrientationType.Horizontal;
            FillColor = Color.Transparent;
        }
        //METHOD: Draw(Graphics)
        //Fills the panel background, then draws children
        public override void Draw(Graphics gp)
        {
            // Transparent means no background fill; children are then drawn over the filled area.
            if (FillColor != Color.Transparent)
                using (SolidBrush b = new SolidBrush(FillColor))
                    gp.FillRectangle(b, Box);
            base.Draw(gp);
        }
        //METHOD: Layout(Graphics, Rectangle)
        //Determines children layout as [Horizontal], [Vertical], or [Circular]
        public override void Layout(Graphics gp, Rectangle bounds)
        {
            //SELECT LAYOUT CASE
            if (Orientation == OrientationType.Horizontal)
                bounds = HLayout(gp, bounds);
            else if (Orientation == OrientationType.Vertical)
                bounds = VLayout(gp, bounds);
            else if (Orientation == OrientationType.Circular)
                CLayout(gp, bounds);
        }
        //METHOD: CLayout(Graphics,Rectangle)
        //Layouts items in circular pattern
        void CLayout(Graphics gp, Rectangle bounds)
        {
            bounds.Inflate(-50, -50);
            // The panel's Box becomes the bounds shrunk by 50 on every side, which leaves margin
            // for children centred on the circle.
            Box = bounds; //set parent bounds based on parent

            double th = 0;
            // With no children the step is infinite, but the loop below never runs.
            double step = 2*Math.PI/Children.Count;
            // The smaller half-side keeps the circle inside the box. For example, 200x100 gives r
            // = 50.
            int r = Math.Min(bounds.Width/2, bounds.Height/2);
            foreach (Visual c in Children)
            {
                Point p = new Point(0, 0);
                // Angle 0 is to the right of the centre. GDI+ Y grows downward, so increasing
                // angles go clockwise.
                p.X = Center.X + (int)Math.Round(r * Math.Cos(th), MidpointRounding.AwayFromZero);
                p.Y = Center.Y + (int)Math.Round(r * Math.Sin(th), MidpointRounding.AwayFromZero);
                // Only the child's centre is moved; its size is kept, and the child then lays out
                // inside its own moved Box.
                c.Center = p; //because center is calculated here and not in visual
                c.Layout(gp, c.Box); //offset children based on location
                th += step;
            }
        }
        //METHOD: VLayout(Graphics,Rectangle)
        //Layouts items vertically
        Rectangle VLayout(Graphics gp, Rectangle bounds)
        {
            if (Children.Count == 0)
                return bounds;
            // Integer division drops the remainder. For example, height 100 with 3 children gives
            // rows of 33, and 1 pixel stays unused.
            int hInc = bounds.Height / Children.Count;
            int yInc = bounds.Top;
            foreach (Visual visual in Children)
            {
                visual.Box = new Rectangle(bounds.Left, yInc, bounds.Width, hInc);
                visual.Layout(gp, visual.Box);
                yInc += hInc;
            }
            return bounds;
        }
        //METHOD: HLayout(Graphics,Rectangle)
        //Layouts items horizontally
        Rectangle HLayout(Graphics gp, Rectangle bounds)
        {
            if (Children.Count == 0)
                return bounds;
            // Equal column widths; for example, width 100 with 3 children gives columns of 33, and
            // the last pixel stays empty.
            int wInc = bounds.Width / Children.Count;
            int xInc = bounds.Left;
            foreach (Visual visual in Children)
            {
                visual.Box = new Rectangle(xInc, bounds.Top, wInc, bounds.Height);
                visual.Layout(gp, visual.Box);
                xInc += wInc;
            }
            return bounds;
        }
    }
}
