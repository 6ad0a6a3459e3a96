/*
 * Glass panel texture that shows an optional square avatar on the left and a rounded,
 * gradient-filled inset to its right, with the panel's Text drawn across it. Init works out both
 * rectangles once from the texture size passed to the constructor. DrawText repaints into them,
 * shrinking the font when the text would not fit.
 */
using Brume;
using System.Drawing;
using IQLib;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using torsaNix.Helpers;

namespace torsaNix.Meshes
{
    class CarouselPanel : GlassPanel
    {
        #region Constants
        const int margin = 5;
        #endregion

        #region Public properties
        public Color InsetColor
        {
            get
            {
                return _colorInset;
            }
            set
            {
                _colorInset = value;
            }
        }

        public Bitmap Avatar
        {
            get
            {
                return _avatar;
            }
            set
            {
                _avatar = value;
            }
        }

        public bool DropShadow
        {
            get
            {
                return _dropShadow;
            }
            set
            {
                _dropShadow = value;
            }
        }
        #endregion

        #region Member variables
        Color _colorInset = System.Drawing.Color.DarkGray;
        Bitmap _avatar;
        Rectangle _rectAvatar;
        Rectangle _rectTeam;
        bool _dropShadow = true;
        #endregion

        #region Construction
        public CarouselPanel(Brume.Brume engine, float x, float y, float z, float w, float h, int txW, int txH, byte transparancy)
            : base(engine, x, y, z, w, h, txW, txH, transparancy)
        {
            Init(txW, txH);
        }

        /// <summary>
        /// w and h are texture pixels, not the panel's world size. Example: 300x60 gives an inner
        /// rectangle of (5,5,290,50) and an avatar of (5,5,50,50), square with side equal to the
        /// inner height. The team box is then x 60, width 295-55-5 = 235.
        /// </summary>
        void Init(int w, int h)
        {
            Rectangle r = new Rectangle(margin, margin, w - 2 * margin, h - 2 * margin);

            _rectAvatar = new Rectangle(r.Left, r.Top, r.Height, r.Height);
            _rectTeam = new Rectangle(_rectAvatar.Right + margin, r.Top, r.Right - _rectAvatar.Right - margin, r.Height);
        }
        #endregion

        #region Overriden methods
        public override void DrawText(System.Drawing.Graphics gp, System.Drawing.Rectangle rect)
        {
            if (_avatar != null)
            {
                gp.DrawImage(_avatar, _rectAvatar);
                gp.DrawRectangle(Pens.Black, _rectAvatar);
            }

            using (GraphicsPath path = CreateRoundRectangle(_rectTeam, 4))
            {
                Rectangle rr = _rectTeam;
                rr.Height += 1;
                using (LinearGradientBrush lgb = new LinearGradientBrush(rr, _colorInset, Color.Black, LinearGradientMode.Vertical))
                {
                gp.FillPath(lgb, path);
                }
            }

            // The text box starts at half the avatar width, so the text runs over the avatar's
            // right half as well as the inset. With the example sizes, bb spans x 25 to width 290.
            Rectangle bb = _rectTeam;
            bb.X = _rectAvatar.Width / 2;
            bb.Width = _rectTeam.Right - margin;

            Font TextFont = null;
            SizeF s = gp.MeasureString(this.Text, this.Font);
            // The font is kept only if the measured width plus an avatar width and 10 pixels fits
            // in bb.Width minus an avatar width; otherwise it is scaled by that ratio. Example:
            // text 300, avatar 50, bb.Width 290 gives 360 against 240, so the size becomes two
            // thirds.
            if (s.Width + _rectAvatar.Width + 10f < bb.Width - _rectAvatar.Width)
                TextFont = this.Font;
            else
                TextFont = FontHelper.CreateFont(this.Font.FontFamily, this.Font.Size * (bb.Width - _rectAvatar.Width) / (s.Width + _rectAvatar.Width + 10f));

            DrawHelper.DrawText(gp, bb, this.Text, TextFont, 0, _dropShadow, InsetColor, this.FontColor, 200);
        }
        #endregion
    }
}
