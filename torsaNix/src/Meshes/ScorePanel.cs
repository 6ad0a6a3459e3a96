/*
 * Draws a team's score panel onto a glass panel texture: an avatar or ranking label on the left,
 * the team name with optional sub text, an optional multiple-choice answer image, and the score on
 * the right. Init lays out fixed rectangles once from the texture size. DrawText works on copies
 * of them, shifting space when the score text is too wide or an answer image is shown. Most
 * property setters call SetDirty after storing the value. MoveScene toggles a blink flag on a
 * timer and calls SetDirty on each toggle; DrawText reads that flag to swap the inset colour and
 * grey the avatar.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using IQLib;

using Brume;

using torsaNix.Helpers;

namespace torsaNix.Meshes
{
    internal class ScorePanel : GlassPanel
    {
        private const int margin = 5;

        private Bitmap _avatar = null;
        private Bitmap _multipleChoiceAnswer = null;
        /// <summary>
        /// Grey-out colour transform applied to the avatar while the blink colour is active; it is
        /// built once in Init.
        /// </summary>
        private ImageAttributes _imageAttrs = null;
        private ColorMatrix _colorMatrix = null;

        private Font _teamFont = null;
        private Font _subTeamFont = null;

        private Team _team = null;

        private Rectangle _rectAvatar;
        private Rectangle _rectMultipleChoiceAnswer;
        private Rectangle _rectTeam;
        private Rectangle _rectTeamWithMultipleChoice;
        private Rectangle _rectScore;
        private Rectangle _rectScoreText;

        public Bitmap MultipleChoiceAnswer
        {
            get { return _multipleChoiceAnswer; }
            set
            {
                _multipleChoiceAnswer = value;
                SetDirty();
            }
        }

        public Bitmap Avatar
        {
            get { return _avatar; }
            set 
            {
                _avatar = value;
                SetDirty();
            }
        }

        private string _score = "000";
        public string Score
        {
            get { return _score; }
            set
            {
                _score = value;
                SetDirty();
            }
        }

        private Font _scoreFont = FontHelper.CreateGeneric(20);
        public Font ScoreFont
        {
            get { return _scoreFont; }
            set
            {
                _scoreFont = value;
                SetDirty();
            }
        }

        private Color _colorInset1 = Color.FromArgb(40, 40, 40);
        public Color InsetColor1
        {
            get { return _colorInset1; }
            set
            {
                _colorInset1 = value;
                SetDirty();
            }
        }

        private Color _colorInset2 = Color.Black;
        public Color InsetColor2
        {
            get { return _colorInset2; }
            set
            {
                _colorInset2 = value;
                SetDirty();
            }
        }

        private Color _fontColorScore = Color.Gold;
        public Color ScoreFontColor
        {
            get { return _fontColorScore; }
            set
            {
                _fontColorScore = value;
                SetDirty();
            }
        }

        private Color _colorBlink = Color.Red;
        /// <summary>
        /// Unlike the setters above, BlinkColor, Ranking and RankingFont store the value without
        /// calling SetDirty.
        /// </summary>
        public Color BlinkColor
        {
            get { return _colorBlink; }
            set 
            { 
                _colorBlink = value;
            }
        }

        private string _ranking = string.Empty;
        public string Ranking
        {
            get { return _ranking; }
            set { _ranking = value; }
        }

        private Font _rankingFont = FontHelper.CreateArialBold(25);
        public Font RankingFont
        {
            get { return _rankingFont; }
            set { _rankingFont = value; }
        }

        /// <summary>
        /// Copies avatar, name, score text and back colour out of the team in one step, writing the
        /// backing fields directly without calling SetDirty. Value must not be null; _team is
        /// already replaced by the time the first member access on value runs.
        /// </summary>
        public Team Team
        {
            get { return _team; }
            set 
            {
                _team = value;
                _avatar = value.Avatar;
                this.Text = value.Name;
                _score = value.ScoreAsString;
                this.BackColor = value.Color;
            }
        }

        private bool _blinking = false;
        public bool Blinking
        {
            get { return _blinking; }
        }

        private bool _useBlinkColor = false;

        private float _blinkTimer = 0;
        /// <summary>
        /// Blink period, compared against the sum of elapsed times passed to MoveScene.
        /// </summary>
        private float _blinkTime = 500;

        public ScorePanel(int txW, int txH)
        {
            Init(txW, txH);
        }

        public ScorePanel(Brume.Brume engine, float x, float y, float z, float w, float h, int txW, int txH, byte transparancy)
            : base(engine, x, y, z, w, h, txW, txH, transparancy)
        {
            Init(txW, txH);
        }

        public ScorePanel(Brume.Brume engine, int x, int y, int w, int h, byte transparancy)
            : base(engine, x, y, w, h, transparancy)
        {
            Init(w, h);
        }

        /// <summary>
        /// Setting the timer to the full period makes the very next MoveScene toggle to the blink
        /// colour instead of waiting one period.
        /// </summary>
        public void StartBlink()
        {
            _blinking = true;
            _blinkTimer = _blinkTime;
        }

        /// <summary>
        /// Also clears the blink-colour flag, so a panel stopped mid-blink returns to its normal
        /// colours. The timer is left as is because StartBlink sets it again.
        /// </summary>
        public void StopBlink()
        {
            _blinking = false;
            _useBlinkColor = false;
            SetDirty();
        }

        /// <summary>
        /// Tries the digital font at 1.5 times the height and falls back to Arial Bold at the same
        /// size if creating it throws. Layout example for w = 300, h = 40: client area (5, 5, 290,
        /// 30); avatar square (5, 5, 30, 30); scoreSize 80 gives score (215, 5, 80, 30) and score
        /// text (195, 10, 120, 30); answer square (180, 5, 30, 30). The team area starts at x = 40,
        /// with width 135 beside the answer image or 170 without it.
        /// </summary>
        private void Init(int w, int h)
        {
            try
            {
                _scoreFont = FontHelper.CreateDigital(h * 1.5f);
            }
            catch
            {
                BrumeLog.error(this, "DS-DIGITAL font not available");
                _scoreFont = FontHelper.CreateArialBold(h * 1.5f);
            }
            
            Rectangle rectClient = new Rectangle(margin, margin, w - 2 * margin, h - 2 * margin);

            //avatar/logo
            _rectAvatar = new Rectangle(rectClient.Left, rectClient.Top, rectClient.Height, rectClient.Height);

            //score
            int scoreSize = 2 * h;
            // scoreSize uses the full height h, not the client height, so the score box is twice
            // as wide as the texture is tall.
            _rectScore = new Rectangle(rectClient.Right - scoreSize, rectClient.Top, scoreSize, rectClient.Height);
            _rectScoreText = new Rectangle(_rectScore.X - 20, _rectScore.Y + 5, _rectScore.Width + 40, _rectScore.Height);

            _rectMultipleChoiceAnswer = new Rectangle(_rectScore.Left - rectClient.Height - margin, rectClient.Top, rectClient.Height, rectClient.Height);

            _rectTeamWithMultipleChoice = new Rectangle(_rectAvatar.Right + margin, rectClient.Top, _rectMultipleChoiceAnswer.Left - _rectAvatar.Right - 2 * margin, rectClient.Height);
            _rectTeam = new Rectangle(_rectAvatar.Right + margin, rectClient.Top, _rectScore.Left - _rectAvatar.Right - 2 * margin, rectClient.Height);

            _imageAttrs = new ImageAttributes();
            // Each of R, G and B becomes 0.5 * (R + G + B) of the source, turning every pixel grey
            // (clamped at full intensity) while alpha passes through unchanged.
            _colorMatrix = new ColorMatrix(new float[][]{   
                    new float[] {.5f,  .5f,  .5f,  0,  0},
                    new float[] {.5f,  .5f,  .5f,  0,  0},
                    new float[] {.5f,  .5f,  .5f,  0,  0},   
                    new float[] {0,  0,  0,  1,  0,  0},   
                    new float[] {0,  0,  0,  0,  1,  0},   
                    new float[] {0,   0,  0,  0,   0,  1}});    

            _imageAttrs.SetColorMatrix(_colorMatrix);
        }
        
        public override void DrawText(Graphics gp, Rectangle rect)
        {
            // Layout rectangles are copied into locals so the per-draw adjustments below never
            // alter the stored layout.
            Rectangle rectTeam = _rectTeam;
            Rectangle rectScore = _rectScore;
            Rectangle rectScore2 = _rectScoreText;
            Rectangle rectMultipleChoiceAnswer = _rectMultipleChoiceAnswer;

            //avatar
            if (_avatar != null)
            {
                // During the blink-on phase the avatar is drawn through the grey-out colour
                // matrix.
                if (_useBlinkColor)
                {
                    gp.DrawImage(_avatar, _rectAvatar, 0, 0, _avatar.Width, _avatar.Height, GraphicsUnit.Pixel, _imageAttrs);
                }
                else
                {
                    gp.DrawImage(_avatar, _rectAvatar);
                }
                gp.DrawRectangle(Pens.Black, _rectAvatar);
            }
            else if (!string.IsNullOrEmpty(Ranking))
            {
                gp.InterpolationMode = InterpolationMode.HighQualityBicubic;
                gp.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                // With no avatar, a ranking label takes the avatar square widened by 10, and the
                // team area is pulled 30 pixels left into that square.
                Rectangle rectRanking = _rectAvatar;
                rectRanking.Width += 10;
                DrawHelper.DrawTextOutlined(gp, RankingFont, Ranking, rectRanking);

                rectTeam.X -= 30;
                rectTeam.Width += 30;
            }
            else
            {
                // With neither avatar nor ranking, the team name also takes over the avatar
                // square.
                rectTeam.X = _rectAvatar.X;
                rectTeam.Width += _rectAvatar.Width;
            }

            //distribute space
            int xOfst = 0;

            // When the score text is wider than its box, xOfst is the overflow plus 10 percent of
            // the text width. A 150-pixel score in a 120-pixel box gives 165 - 120 = 45, which
            // below shifts the answer image and both score boxes 45 left and narrows the team area
            // by 45.
            SizeF sizeScore = gp.MeasureString(Score, ScoreFont);
            if (sizeScore.Width > rectScore2.Width)
            {
                xOfst = (int)(1.1 * sizeScore.Width) - rectScore2.Width;
            }

            if (_multipleChoiceAnswer != null)
            {
                if (xOfst != 0)
                {
                    rectMultipleChoiceAnswer.X -= xOfst;
                }
                gp.DrawImage(_multipleChoiceAnswer, rectMultipleChoiceAnswer);
                gp.DrawRectangle(Pens.Black, rectMultipleChoiceAnswer);

                // The answer image replaces the team rectangle with the narrower stored one,
                // discarding the ranking or avatar adjustments made above. The avatar square
                // therefore has to be added again here when there is no avatar.
                rectTeam = _rectTeamWithMultipleChoice;


                if (_avatar == null)
                {
                    rectTeam.X = _rectAvatar.X;
                    rectTeam.Width += _rectAvatar.Width;
                }

            }

            //fix x offset of team and score
            if (xOfst != 0)
            {
                rectTeam.Width -= xOfst;

                rectScore.X -= xOfst;
                rectScore.Width += xOfst;

                rectScore2.X -= xOfst;
                rectScore2.Width += xOfst;
            }

            // Setting InsetColor2 to Color.Transparent turns off both gradient insets.
            bool useInsetEffect = (InsetColor2 != Color.Transparent);

            //inset rectangle team
            if (useInsetEffect)
            {
                using (GraphicsPath gpDh = CreateRoundRectangle(rectTeam, 4))
                {
                    Rectangle rectDh = rectTeam;
                    rectDh.Height += 1; //gradients cannot fill borders smaller than 2 pixels
                    // The fill is skipped when the height, even after the extra pixel, is not
                    // positive, since LinearGradientBrush cannot be built from such a rectangle.
                    if (rectDh.Height > 0)
                    {
                        using (LinearGradientBrush brushDH = new LinearGradientBrush(rectDh, _useBlinkColor ? _colorBlink : InsetColor1, InsetColor2, LinearGradientMode.Vertical))
                        {
                            gp.FillPath(brushDH, gpDh);
                        }
                    }
                }
            }
            
          
            //team text
            if (_teamFont == null)
            {
                SizeF size = gp.MeasureString(this.Text, Font);
                // The text fits when its width plus the avatar width plus 10 is below the team
                // width minus the avatar width; otherwise the font size is scaled by that ratio.
                // Example: size 20, text 200 wide, avatar 30, team width 170 gives 240 against
                // 140, so the cached font becomes 20 * 140 / 240 ≈ 11.7.
                if ((float)(size.Width + _rectAvatar.Width + 10) < (float)(rectTeam.Width - _rectAvatar.Width))
                {
                    _teamFont = Font; ;
                }
                else
                {
                    FontFamily fam = Font.FontFamily;
                    _teamFont = FontHelper.CreateFont(fam, Font.Size * (rectTeam.Width - _rectAvatar.Width) / (size.Width + _rectAvatar.Width + 10));
                }
            }

            if (SubText != null)
            {
                if (_subTeamFont == null)
                {
                    // The sub text font is a third of the team font size and is also cached after
                    // the first draw.
                    _subTeamFont = FontHelper.CreateFont(Font.FontFamily, _teamFont.Size / 3);
                }
                // The name moves up 18 and the sub text is drawn at the original top plus one
                // sub-font line height, so the sub text sits below the name.
                rectTeam.Y = rectTeam.Y - 18;
           
                DrawHelper.DrawText(gp, new Rectangle(rectTeam.X, rectTeam.Y + _subTeamFont.Height + 18, rectTeam.Width, rectTeam.Height), this.SubText, _subTeamFont, 0, false, Color.DarkGray, this.FontColor, 255);
            }
            
            DrawHelper.DrawText(gp, rectTeam, this.Text, _teamFont, 0, false, Color.DarkGray, this.FontColor, 255);

            //inset rectangle score
            if (useInsetEffect)
            {
                using (GraphicsPath gpSc = CreateRoundRectangle(rectScore, 4))
                {
                    // The path was built from the original height; only the brush rectangle gets
                    // the extra pixel.
                    rectScore.Height += 1;
                    if (rectScore.Height > 0)
                    {

                        using (LinearGradientBrush brushSC = new LinearGradientBrush(rectScore, _useBlinkColor ? _colorBlink : InsetColor1, InsetColor2, LinearGradientMode.Vertical))
                        {
                            gp.FillPath(brushSC, gpSc);
                        }
                    }
                }
            }

            //score
            Rectangle rectTextShadow = rectScore2;
            // A black copy offset by (2, 2) is drawn first, so the coloured score on top appears
            // to cast a shadow.
            rectTextShadow.Offset(2, 2);
            DrawHelper.DrawText(gp, rectTextShadow, this.Score, ScoreFont, 0, false, Color.Black, Color.Black, 255);
            DrawHelper.DrawText(gp, rectScore2, this.Score, ScoreFont, 0, false, Color.Black, ScoreFontColor, 255);

        }

        /// <summary>
        /// Each call either toggles the blink flag, when the accumulated time has reached the
        /// period, or adds the elapsed time. The toggling call adds nothing, so with a period of
        /// 500 the timer restarts from zero and the next toggle comes on the first call after the
        /// sum reaches 500.
        /// </summary>
        public override void MoveScene(float fElapsedTime)
        {
            base.MoveScene(fElapsedTime);
            if (_blinking)
            {
                if (_blinkTimer >= _blinkTime)
                {
                    _blinkTimer = 0;
                    _useBlinkColor = !_useBlinkColor;
                    SetDirty();
                }
                else
                {
                    _blinkTimer += fElapsedTime;
                }
            }
        }
    }
}
