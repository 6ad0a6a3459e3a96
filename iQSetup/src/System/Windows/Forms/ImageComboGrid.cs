/*
 * Owner-drawn combo box that paints each entry as an optional image from an ImageList followed by
 * its text, plus the item type that carries that text, image index, bold mark, color and tag.
 * ImageCombo switches itself to fixed-height owner drawing in its constructor, so OnDrawItem runs
 * once per entry. OnDrawItem reads ImageComboItem properties for entries of exactly that type and
 * falls back to ToString and the event's own font and color for any other object. Text always
 * starts one image width to the right of the item bounds, whether or not an image is drawn, so all
 * entries line up.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Editors;

namespace System.Windows.Forms
{
    public class ImageCombo : ComboBox
    {
        /// <summary>
        /// Starts as an empty list, so ImageSize.Width still yields a text offset when no images
        /// are supplied; the setter replaces the instance outright.
        /// </summary>
        private ImageList imgs = new ImageList();

        public ImageCombo()
        {
            // OnDrawItem is only raised in an owner-draw mode; in the default Normal mode the
            // images, colors and bold marks would never be painted.
            this.DrawMode = DrawMode.OwnerDrawFixed;
        }

        public ImageList ImageList
        {
            get { return imgs; }
            set { imgs = value; }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            ImageComboItem item;
            Color fcolor;
            Font fnt;
            // An index of -1 means no list entry is being painted, as in the edit portion with
            // nothing selected, so the control's own Text is drawn instead.
            if (e.Index < 0)
                e.Graphics.DrawString(this.Text, e.Font, new SolidBrush(e.ForeColor), e.Bounds.Left + imgs.ImageSize.Width, e.Bounds.Top);
            else if (Items[e.Index].GetType() == typeof(ImageComboItem))
            {
                item = (ImageComboItem)Items[e.Index];
                // Transparent is the item's default meaning "no color set", so only an explicitly
                // assigned color overrides the event's foreground color.
                fcolor = (item.ForeColor != Color.FromKnownColor(KnownColor.Transparent)) ? item.ForeColor : e.ForeColor;
                fnt = (item.Mark == true) ? new Font(e.Font, System.Drawing.FontStyle.Bold) : e.Font;
                // -1 is the default "no image" value; the text keeps the same image-width offset
                // so it stays aligned with entries that have an image.
                if (item.ImageIndex != -1)
                {
                    this.ImageList.Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top, item.ImageIndex);
                    e.Graphics.DrawString(item.Text, fnt, new SolidBrush(fcolor), e.Bounds.Left + imgs.ImageSize.Width, e.Bounds.Top);
                }
                else
                    e.Graphics.DrawString(item.Text, fnt, new SolidBrush(fcolor), e.Bounds.Left + imgs.ImageSize.Width, e.Bounds.Top);
            }
            else
                e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, new SolidBrush(e.ForeColor), e.Bounds.Left + imgs.ImageSize.Width, e.Bounds.Top);
            // Calling the base after painting raises the DrawItem event, so outside handlers can
            // still draw over the entry.
            base.OnDrawItem(e);
        }
    }
    public class ImageComboItem
    {
        private bool mark;
        private object tag;
        private string text;
        /// <summary>
        /// Transparent and the -1 below act as "unset" values that ImageCombo.OnDrawItem checks
        /// for.
        /// </summary>
        private Color forecolor = Color.FromKnownColor(KnownColor.Transparent);
        private int imageindex = -1;

        public ImageComboItem()
        {
        }

        public ImageComboItem(string Text)
        {
            text = Text;
        }

        public ImageComboItem(string Text, int ImageIndex)
        {
            text = Text;
            imageindex = ImageIndex;
        }
        public ImageComboItem(string Text, int ImageIndex, bool Mark)
        {
            text = Text;
            imageindex = ImageIndex;
            mark = Mark;
        }

        public ImageComboItem(string Text, int ImageIndex, bool Mark, Color ForeColor)
        {
            text = Text;
            imageindex = ImageIndex;
            mark = Mark;
            forecolor = ForeColor;
        }

        public ImageComboItem(string Text, int ImageIndex, bool Mark, Color ForeColor, object Tag)
        {
            text = Text;
            imageindex = ImageIndex;
            mark = Mark;
            forecolor = ForeColor;
            tag = Tag;
        }

        #region Properties
        public Color ForeColor
        {
            get { return forecolor; }
            set { forecolor = value; }
        }

        public int ImageIndex
        {
            get
            {
                return imageindex;
            }
            set
            {
                imageindex = value;
            }
        }

        public bool Mark
        {
            get { return mark; }
            set { mark = value; }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Returning the text means the combo box shows the item's text, not the type name,
        /// wherever it falls back to an item's string form.
        /// </summary>
        public override string ToString()
        {
            return text;
        }
        #endregion
    }
}
