/*
 * Lays out QXPF visuals into a given rectangle and checks the boxes they get, hit testing and, for
 * the composite case, the pixels drawn onto a bitmap.
 */
using System.Collections.Generic;
using System.Drawing;
using QXPF;
using Xunit;

namespace Quiz.Tests.QXPF
{
    public class FlowPanelTests
    {
        [Fact]
        public void CompositeLaysOutAndDrawsImageTextBoxInItsBounds()
        {
            // A red image on a white surface lets the pixel checks tell the image, the untouched
            // surface and the gradient apart.
            using (Bitmap red = new Bitmap(16, 16))
            using (Bitmap surface = new Bitmap(240, 140))
            using (Graphics gp = Graphics.FromImage(surface))
            {
                using (Graphics g = Graphics.FromImage(red))
                    g.Clear(Color.Red);
                gp.Clear(Color.White);
                // The item starts with an empty box; Layout is what gives it one.
                ImageTextBox item = new ImageTextBox("Go", red, Rectangle.Empty);
                item.GradientColor1 = Color.Navy;
                item.GradientColor2 = Color.Blue;
                item.LineColor = Color.Silver;
                item.LineWidth = 2;
                item.Radius = 4;
                FlowPanel panel = new FlowPanel();
                panel.AddChild(item);
                Composite root = new Composite();
                root.AddChild(panel);

                // The item is the only child of a single panel, so it gets the whole 200 by 100
                // bounds, from (10,20) to (210,120).
                root.Layout(gp, new Rectangle(10, 20, 200, 100));
                root.Draw(gp);

                Assert.Equal(new Rectangle(10, 20, 200, 100), item.Box);
                List<Visual> hits = new List<Visual>();
                // (100,60) lies inside the item; only the item is collected, not the panel or the
                // root that hold it.
                root.HitTest(new Point(100, 60), hits);
                Assert.Equal(new List<Visual> { item }, hits);
                // Outside the box nothing is drawn; in its middle the image (under the glass highlight) is.
                Assert.Equal(Color.White.ToArgb(), surface.GetPixel(5, 5).ToArgb());
                Color middle = surface.GetPixel(110, 55);
                Assert.True(middle.R > 200 && middle.G < 100 && middle.B < 100, middle.ToString());
                // The bottom strip holds the text over the gradient, not the image.
                Color strip = surface.GetPixel(30, 112);
                // Pixel (30,112) is 8 px above the box's bottom edge at 120; more blue than red
                // there means the navy-to-blue gradient, not the red image.
                Assert.True(strip.B > strip.R, strip.ToString());
            }
        }

        [Fact]
        public void VerticalPanelStacksRowsFromTheBoundsOrigin()
        {
            using (Bitmap surface = new Bitmap(100, 100))
            using (Graphics gp = Graphics.FromImage(surface))
            {
                FlowPanel panel = new FlowPanel { Orientation = FlowPanel.OrientationType.Vertical };
                TextBox first = new TextBox("1"), second = new TextBox("2");
                panel.AddChild(first);
                panel.AddChild(second);

                // Each row takes the full 60 width and 20 height, the second starting where the
                // first ends at 40; the 41 px height leaves 1 px below the rows.
                panel.Layout(gp, new Rectangle(10, 20, 60, 41));

                Assert.Equal(new Rectangle(10, 20, 60, 20), first.Box);
                Assert.Equal(new Rectangle(10, 40, 60, 20), second.Box);
            }
        }
    }
}
