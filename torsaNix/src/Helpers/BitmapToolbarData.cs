/*
 * Holds one toolbar button's bitmap, on-screen rectangle, alignment and selection state, and
 * raises Click when a mouse-down lands inside BoundingBox.
 */
using System;
using System.Drawing;

namespace torsaNix.Helpers
{
    public class BitmapToolbarData
    {
        public enum ToolAlign
        {
            AlignLeft,
            AlignRight,
            AlignAbsolute,
        }
        public Bitmap           Picture { get; set; }
        public Rectangle        BoundingBox { get; set; }
        public bool             Selected { get; set; }
        public bool             Visible { get; set; }
        public ToolAlign        Align { get; set; }
        public int              Spacer { get; set; }

        public event ClickEventHandler Click;

        public BitmapToolbarData()
        {
            this.Picture = null;
            this.Selected = false;
            this.Visible = true;
            this.Spacer = 0;
        }

        /// <summary>
        /// Hit-tests p against BoundingBox and returns true for any hit, even with no Click
        /// subscriber, so a caller can stop testing other buttons; Visible is not checked here.
        /// </summary>
        public bool MouseDown(Point p)
        {
            if (this.BoundingBox.Contains(p))
            {
                if (Click != null)
                {
                    Click(this);
                }
                return true;
            }

            return false;
        }

        public delegate void ClickEventHandler(object sender);
    }
}
