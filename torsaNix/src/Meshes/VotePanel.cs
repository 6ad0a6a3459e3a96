/*
 * Shows one team's vote in a 3D scene. A thin black bar (_cube) is the parent of a textured square
 * (_panel) and a slightly larger chrome square (_box), so moving or animating the bar carries
 * both. Callers set Answer and then step through ShowAnswer, Validate, ShowAddition and ShowScore
 * or ShowNewScore. Each of these only changes fields and sets _bDirty, and the next MoveScene
 * repaints the 196-pixel texture once. Show, HideNormal, Scale and Translate each replace the
 * bar's current animation. The fonts and state bitmaps are static: the first panel built loads
 * them, and every later panel shares them.
 */
using System;
using System.Collections.Generic;
using Brume;
using System.IO;
using System.Drawing;
using torsaNix.Helpers;
using torsaNix.Properties;
using Resources = torsaNix.Properties.Resources;
using IQLib;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace torsaNix.Meshes
{
    class VotePanel: IDisposable
    {// public

        /// <summary>
        /// Used as a key by ShowAnswer after lowercasing, so a non-empty value must be one of a to
        /// g or q, or the dictionary lookup throws KeyNotFoundException. Validate compares it to
        /// the correct answer without regard to case.
        /// </summary>
        public string Answer
        {
            get { return _answer; }
            set { _answer = value; }
        }

        /// <summary>
        /// Show sets this to true, and Translate and HideNormal set it back to false. While it is
        /// true, Show returns at once and does not restart the entrance animation.
        /// </summary>
        public bool Visible
        {
            get { return _bVisible; }
        }

        public Team Team
        {
            get { return _team; }
        }

        /// <summary>
        /// The bar's position, which also places the panel and box because they are its children.
        /// </summary>
        public BrumeVector Pos
        {
            get { return _cube.Pos; }
        }
        

        private const byte cTransparancy = 255;
        /// <summary>
        /// Side of the square texture in pixels. The name and score rectangles built in the
        /// constructor are laid out inside it.
        /// </summary>
        private const int cTextureSize = 196;
        /// <summary>
        /// Base length of HideNormal's animation in seconds; the caller's delay is added to it.
        /// </summary>
        private const float cHideTime = 0.3f;

        private string _answer = String.Empty;

        /// <summary>
        /// Builds a rotation of angle degrees about X and puts it after the object's local matrix
        /// (local × rotation). It then copies the old translation row M41 to M43 back in, so the
        /// object turns in place instead of its position being swung around the origin. The
        /// constructor uses this to tilt the bar by 45°.
        /// </summary>
        private void RotateX(float angle, BrumeObject o)
        {
            
            BrumeMatrix matrix = BrumeMatrix.Identity;
            matrix *= BrumeMatrix.RotationX(BrumeAngle.ToRadian(angle));
            BrumeMatrix parentTranslationMatrix = o.GetLocalMatrix();
            matrix = parentTranslationMatrix * matrix;
            matrix.M41 = parentTranslationMatrix.M41;
            matrix.M42 = parentTranslationMatrix.M42;
            matrix.M43 = parentTranslationMatrix.M43;
            
            o.SetLocalMatrix(matrix);
        }

        /// <summary>
        /// Rectangles in texture pixels, computed once in the constructor and used by Draw.
        /// </summary>
        private Rectangle _scoreRect;
        private Rectangle _nameRect;
        private Rectangle _rectScoreText;
        private readonly Color cScoreColorNormal = Color.Gold;
        private readonly Color cScoreColorLoosingPoints = Color.Red;
        /// <summary>
        /// Green used for points gained; red marks points lost and gold is the resting colour.
        /// </summary>
        private readonly Color cScoreColorWinningPoints = Color.FromArgb(82, 249, 74);

        

        #region private
        /// <summary>
        /// Root of the panel hierarchy. Every animation in this class is assigned to it.
        /// </summary>
        private BrumeCubeColored _cube;
        /// <summary>
        /// Stage 0 holds the drawn texture, and stage 1 holds the right or wrong overlay that
        /// Validate sets and the Show* methods clear.
        /// </summary>
        private BrumeSquareTextured _panel;
        private BrumeTexture _texture;
        private Team _team;
        /// <summary>
        /// Set by the constructor and by every method that changes what is drawn. MoveScene clears
        /// it after repainting, so several changes in one frame cost only one redraw.
        /// </summary>
        private bool _bDirty;
        private bool _bVisible;
        /// <summary>
        /// Written by Validate and read by ShowAddition. It stays Unknown until the first Validate,
        /// and in that state ShowAddition changes no score.
        /// </summary>
        private Response _response;
        private static BrumeMaterial _transparentMaterial;
        private BrumeSquareTextured _box;
        private Rectangle _txRect = new Rectangle(0, 0, cTextureSize, cTextureSize);
        

        private enum Response
        {
            Unknown,
            NoAnswer,
            WrongAnswer,
            CorrectAnswer
        }

        #endregion


        Brume.Brume _engine;

        private static Dictionary<string, Bitmap> _stateBitmaps;
        /// <summary>
        /// Bitmap drawn over the avatar, such as the chosen letter. When it is null, nothing is
        /// drawn over the avatar.
        /// </summary>
        private Bitmap _stateBitmap;

        private static Font _scoreFont;
        private static Font _nameFont;

        #region private

        /// <summary>
        /// Colour of the score text. ShowAddition changes it and ShowNewScore resets it to gold.
        /// </summary>
        private Color _scoreColor = Color.Gold;
        private string _scoreText = String.Empty;
        private bool _drawScore;
        private int _pointsToLoose;

        #endregion


        /// <summary>
        /// Points taken from a team that did not answer and has no wager. With zero or less, no
        /// points are taken and the score box shows "---".
        /// </summary>
        private int _pointsToLooseNoAnswer;

        public VotePanel(Brume.Brume engine, Team team,
            float x, float y, float z,
            float xSize, float ySize, int pointsToLooseNoAnswer
            )
        {
            
            _engine = engine;
            _team = team;
            _pointsToLooseNoAnswer = pointsToLooseNoAnswer;

            // Shared resources must exist before anything is drawn.
            LoadStateBitmaps();
            CreateFont();


            //cube
            _cube = new BrumeCubeColored(
                _engine, Guid.NewGuid().ToString(),
                new Color[] {
                    Color.Black,
                });

            // HasGlobalSize is off, so these per-axis sizes apply: a bar 1 long on X and 0.01 on Y
            // and Z.
            _cube.HasGlobalSize = false;
            _cube.XSize = 1f;
            _cube.YSize = 0.01f;
            _cube.ZSize = 0.01f;

            _cube.ForcedVisibility = true;
            // Tilts the bar, and with it the panel and box added below, 45° about X.
            RotateX(45, _cube);

            
            //panel
            _panel = new BrumeSquareTextured(_engine, Guid.NewGuid().ToString(), 10, 10);
            _panel.HasGlobalSize = false;
            _panel.YSize = ySize;
            _panel.XSize = xSize;
            // Raises the panel above the bar by 0.9 × ySize, but never by less than 50. For
            // example, ySize 40 gives 36 and is raised to 50, while ySize 100 gives 90.
            _panel.Pos.Y = Math.Max(0.9f * ySize, 50);
            _panel.RenderStates.Lighted = false;
            _panel.ForcedVisibility = true;
            _panel.RenderStates.UseOwnAmbientLight = true;
            _panel.RenderStates.AmbientLight = Color.White;
            
            // The transparent material and source alpha blending apply only if the static material
            // has already been assigned.
            if (_transparentMaterial != null)
            {
                _panel.RenderStates.material = _transparentMaterial;
                _panel.RenderStates.AlphaBlending = BrumeRenderParams.Source;
            }

            // Texture that Draw paints into through GetGraphics. It is disposed in Dispose.
            _texture = new BrumeTexture(_engine, ObjectName.Unique("votepanel"), cTextureSize, cTextureSize, 1, BrumeTextureParams.Managed | BrumeTextureParams.Unique);

            
            _panel.RenderStates.Texture[0] =_texture;

            // Making the panel a child means the bar's position and animations carry it along.
            _cube.AddChild(_panel);

            // The bar is placed after its children are attached, so they move with it to the
            // requested spot.
            _cube.Pos.X = x;
            _cube.Pos.Z = z;
            _cube.Pos.Y = y;


            //box
            _box = new BrumeSquareTextured(_engine, ObjectName.Unique(), 10, 10);

            _box.RenderStates.Texture[0] = _engine.GetTexture("chrome.jpg", 1);

            _box.HasGlobalSize = false;

            // The box starts at the panel's position and is then pushed 0.05 along Z, so the two
            // squares do not overlap.
            _box.Pos = _panel.Pos;

            _box.ForcedVisibility = true;
            _box.RenderStates.Lighted = false;
            _box.RenderStates.UseOwnAmbientLight = true;
            _box.RenderStates.AmbientLight = Color.White;

            // The box is 10% larger than the panel so a chrome rim shows around it. For example, a
            // panel 100 wide gives a box 110 wide.
            _box.XSize = _panel.XSize * 1.1f;
            _box.YSize = _panel.YSize * 1.1f;
            _box.Pos.Z += 0.05f;

            _cube.AddChild(_box);

            //end box

            _engine.InitObject(_box);
            _engine.InitObject(_cube);
            _engine.InitObject(_panel);

            // Lower half of the texture, from (0,98) and 196×98, shrunk to (4,108,188,78). The
            // score text rectangle below shrinks again to (14,118,168,58).
            _scoreRect = new Rectangle(0, 98, cTextureSize, 98);
            _scoreRect.Inflate(-4, -10);

            _rectScoreText = _scoreRect;
            _rectScoreText.Inflate(-10, -10);

            // Top quarter of the texture, shrunk to (4,10,188,29), where the team name is written.
            _nameRect = new Rectangle(0, 0, cTextureSize, 49);
            _nameRect.Inflate(-4, -10);

            // Ensures the first MoveScene paints the texture.
            _bDirty = true;

        }


        /// <summary>
        /// Creates the shared fonts only once; later panels reuse them.
        /// </summary>
        void CreateFont()
        {
            if (_scoreFont == null)
            {
                _scoreFont = FontHelper.CreateDigital(60);
            }

            if (_nameFont == null)
            {
                _nameFont = FontHelper.CreateArial(20);
            }
        }


        /// <summary>
        /// Loads the letter bitmaps a to g and q into the static dictionary once. It looks first in
        /// Data/IQ/default under the startup folder and, if that folder does not exist, three
        /// folders up. Image.FromFile throws if a file is missing, and "as Bitmap" yields null for
        /// an image that is not a Bitmap.
        /// </summary>
        void LoadStateBitmaps()
        {
            if (_stateBitmaps == null)
            {
                _stateBitmaps = new Dictionary<string, Bitmap>();

                string path = Path.Combine(Application.StartupPath, "Data", "IQ", "default") + Path.DirectorySeparatorChar;

                if (!Directory.Exists(path))
                    path = Path.Combine(Application.StartupPath, "..", "..", "..", "Data", "IQ", "default") + Path.DirectorySeparatorChar;
                
                _stateBitmaps["a"] = Image.FromFile(path + "a.png") as Bitmap;
                _stateBitmaps["b"] = Image.FromFile(path + "b.png") as Bitmap;
                _stateBitmaps["c"] = Image.FromFile(path + "c.png") as Bitmap;
                _stateBitmaps["d"] = Image.FromFile(path + "d.png") as Bitmap;
                _stateBitmaps["e"] = Image.FromFile(path + "e.png") as Bitmap;
                _stateBitmaps["f"] = Image.FromFile(path + "f.png") as Bitmap;
                _stateBitmaps["g"] = Image.FromFile(path + "g.png") as Bitmap;
                _stateBitmaps["q"] = Image.FromFile(path + "q.png") as Bitmap;
            }
        }


        /// <summary>
        /// An empty Answer shows the "q" bitmap. This method leaves _drawScore and the stage 1
        /// overlay as they are, so an earlier score box still shows.
        /// </summary>
        public void ShowAnswer()
        {
            _bDirty = true;
            
            if (Answer != String.Empty)
            {
                _stateBitmap = _stateBitmaps[Answer.ToLower()];
            }
            else
            {
                _stateBitmap = _stateBitmaps["q"];
            }
        }

        /// <summary>
        /// Shows the team's current score. It clears the letter and the overlay and keeps whatever
        /// colour is in _scoreColor.
        /// </summary>
        public void ShowScore()
        {
            _scoreText = _team.ScoreAsString;
            _stateBitmap = null;
            _panel.RenderStates.Texture[1] = null;
            
            
            _drawScore = true;
            _bDirty = true;
        }


        /// <summary>
        /// Applies the result stored by Validate to the team's score and prepares the signed change
        /// for display. Each call changes Score again, so it belongs once per Validate. The "00"
        /// format pads to two digits: a PointsAtVote of 5 shows "+05" and adds 5, while 120 shows
        /// "+120".
        /// </summary>
        public void ShowAddition()
        {
            switch(_response)
            {
                case Response.CorrectAnswer:
                    // A wager replaces the fixed points, with the amount taken from
                    // CalculateWagerScore.
                    if (_team.HasWager)
                    {
                        int point = _team.CalculateWagerScore();
                        _scoreText = "+" + point.ToString("00");
                        _team.Score += point;
                        _team.ReceivedPoints = point;
                    }
                    else
                    {
                        _scoreText = "+" + _team.PointsAtVote.ToString("00");
                        _team.Score += _team.PointsAtVote;
                        _team.ReceivedPoints = _team.PointsAtVote;
                    }
                    
                    _scoreColor = cScoreColorWinningPoints;
                   
                    break;

                case Response.WrongAnswer:
                    // A wrong answer loses the wager if there is one, otherwise
                    // PenaltyPointsAtVote. With neither, it shows "---" and leaves the colour
                    // unchanged.
                    if (_team.HasWager)
                    {
                        int point = _team.CalculateWagerScore();
                        
                        _scoreText = "-" + point.ToString("00");
                        _team.Score -= point;
                        _team.ReceivedPoints = -point;
                        _scoreColor = cScoreColorLoosingPoints;
                    }
                    else
                    if (_team.PenaltyPointsAtVote > 0)
                    {
                        _scoreText = "-" + _team.PenaltyPointsAtVote.ToString("00");
                        _team.Score -= _team.PenaltyPointsAtVote;
                        _team.ReceivedPoints = -_team.PenaltyPointsAtVote;
                        _scoreColor = cScoreColorLoosingPoints;
                    }
                    else
                    {
                        _scoreText = "---";
                    }
                    break;

                case Response.NoAnswer:
                    // No answer uses the same rule as a wrong answer, but with the constructor's
                    // no-answer penalty instead of the team's penalty.
                    if (_team.HasWager)
                    {
                        int point = _team.CalculateWagerScore();

                        _scoreText = "-" + point.ToString("00");
                        _team.Score -= point;
                        _team.ReceivedPoints = -point;

                        _scoreColor = cScoreColorLoosingPoints;
                    }
                    else
                    if (_pointsToLooseNoAnswer > 0)
                    {
                        _scoreText = "-" + _pointsToLooseNoAnswer.ToString("00");
                        _team.Score -= _pointsToLooseNoAnswer;
                        _team.ReceivedPoints = -_pointsToLooseNoAnswer;
                       
                        _scoreColor = cScoreColorLoosingPoints;
                    }
                    else
                    {
                        _scoreText = "---";
                    }
                    break;
            }
            
                       
            // Hides the letter and the right or wrong overlay so that only the avatar, name and
            // score box are drawn.
            _stateBitmap = null;
            _panel.RenderStates.Texture[1] = null;
 
            _drawScore = true;
            _bDirty = true;
        }



        /// <summary>
        /// Shows the updated total after ShowAddition and returns the text colour to gold.
        /// </summary>
        public void ShowNewScore()
        {
            _scoreText = _team.ScoreAsString;
            _stateBitmap = null;
            _panel.RenderStates.Texture[1] = null;


            _drawScore = true;
            _bDirty = true;
            _scoreColor = cScoreColorNormal ;
        }


        /// <summary>
        /// Sorts the vote into no answer (null or empty), correct (matching without regard to case)
        /// or wrong. It sets the overlay texture and tints the chrome box green or red to match.
        /// </summary>
        public void Validate(string correctAnswer)
        {
            if (String.IsNullOrEmpty(Answer))
            {
                _panel.RenderStates.Texture[1] = _engine.GetTexture("wrongflat.png", 1);
                _box.RenderStates.AmbientLight = Color.Red;
                _response = Response.NoAnswer;
            }
            else
            if (Answer.ToLower() == correctAnswer.ToLower())
            {
                _panel.RenderStates.Texture[1] = _engine.GetTexture("rightflat.png", 1);
                _box.RenderStates.AmbientLight = Color.Green;
                _response = Response.CorrectAnswer;
            }
            else
            {
                _panel.RenderStates.Texture[1] = _engine.GetTexture("wrongflat.png", 1);
                _box.RenderStates.AmbientLight = Color.Red;
                _response = Response.WrongAnswer;
            }

            // Stage 0 multiplies the panel texture's colour by four. Stage 1 then adds the overlay
            // to that result using signed add doubled, which lays the right or wrong image over
            // the panel.
            _panel.RenderStates.TextureStates[0].ColorArg1 = BrumeTextureParams.TextureColor;
            _panel.RenderStates.TextureStates[0].ColorOperation = BrumeTextureParams.Modulate4x;

            _panel.RenderStates.TextureStates[1].ColorArg1 = BrumeTextureParams.TextureColor;
            _panel.RenderStates.TextureStates[1].ColorArg2 = BrumeTextureParams.Current;
            _panel.RenderStates.TextureStates[1].ColorOperation = BrumeTextureParams.AddSigned2X;

            // Removes the letter so the overlay shows over the avatar alone.
            _stateBitmap = null;
            _bDirty = true;
        }

        /// <summary>
        /// Flips the panel up into view over 0.3 s. It turns about X from 90° to −0.4 rad at 0.2 s
        /// and then back to 0 at 0.3 s, overshooting before it settles. The single translation key
        /// holds the bar where it is.
        /// </summary>
        public void Show()
        {

            if (_bVisible == true)
            {
                return;
            }
            _bVisible = true;

            BrumeAnimation animation = new BrumeAnimation();
            animation.Name = "show";
            animation.TotalTime = 0.3f;
            animation.AnimatedElements = new BrumeAnimatedElement[1];
            animation.AnimatedElements[0].Name = _cube.Name;


            animation.AnimatedElements[0].RotationKeys = new BrumeRotationKey[3];
            animation.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[1];
            animation.AnimatedElements[0].TranslationKeys[0].Time = 0;
            animation.AnimatedElements[0].TranslationKeys[0].Translation = _cube.Pos;

            animation.AnimatedElements[0].RotationKeys[0].Time = 0;
            animation.AnimatedElements[0].RotationKeys[0].Rotation = BrumeQuaternion.RotationAxis(new BrumeVector(1, 0, 0), (float)Math.PI / 2f);
            animation.AnimatedElements[0].RotationKeys[1].Time = animation.TotalTime - 0.1;
            animation.AnimatedElements[0].RotationKeys[1].Rotation = BrumeQuaternion.RotationAxis(new BrumeVector(1, 0, 0), -0.4f);
            animation.AnimatedElements[0].RotationKeys[2].Time = animation.TotalTime;
            animation.AnimatedElements[0].RotationKeys[2].Rotation = BrumeQuaternion.RotationAxis(new BrumeVector(1, 0, 0), 0);

            _cube.Animation = animation;
            _cube.AnimationStates.PlayMode = BrumeAnimationParams.Replace;
            // Subscribes again on each run that passes the visibility check; the handler does
            // nothing.
            _cube.AnimationEnd += new BrumeObject.BrumeAnimationHandler(_cube_AnimationEnd);
        }


        void _cube_AnimationEnd(BrumeObject sender)
        {
        }

        /// <summary>
        /// Grows or shrinks the panel in X and Y from 1 to scale over timeInSEC, keeping Z at 1.
        /// The single translation key keeps the bar at its current position.
        /// </summary>
        public void Scale(float scale, float timeInSEC)
        {
            BrumeAnimation animation = new BrumeAnimation();
            animation.Name = ObjectName.Unique();
            animation.TotalTime = timeInSEC;
            animation.AnimatedElements = new BrumeAnimatedElement[1];

            animation.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[1];
            animation.AnimatedElements[0].TranslationKeys[0].Translation = _cube.Pos;
            animation.AnimatedElements[0].ScaleKeys = new BrumeScaleKey[2];

            animation.AnimatedElements[0].ScaleKeys[0].Scale = new BrumeVector(1, 1, 1);
            animation.AnimatedElements[0].ScaleKeys[0].Time = 0;

            animation.AnimatedElements[0].ScaleKeys[1].Scale = new BrumeVector(scale, scale, 1f);
            animation.AnimatedElements[0].ScaleKeys[1].Time = timeInSEC;

            _cube.Animation = animation;
            _cube.AnimationStates.PlayMode = BrumeAnimationParams.Replace;
        }

        /// <summary>
        /// Moves the bar from its current position to translation over timeInSEC. Only a non-zero
        /// angle adds a turn about Z, from identity to angle in radians. Clearing Visible lets a
        /// later Show play again.
        /// </summary>
        public void Translate(BrumeVector translation, float angle, float timeInSEC)
        {
            _bVisible = false;

            BrumeAnimation animation = new BrumeAnimation();
            animation.Name = ObjectName.Unique();
            animation.TotalTime = timeInSEC;
            animation.AnimatedElements = new BrumeAnimatedElement[1];

            animation.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[2];

            animation.AnimatedElements[0].TranslationKeys[0].Time = 0f;
            animation.AnimatedElements[0].TranslationKeys[0].Translation = _cube.Pos;
            animation.AnimatedElements[0].TranslationKeys[1].Time = animation.TotalTime;
            animation.AnimatedElements[0].TranslationKeys[1].Translation = translation;

            if (angle != 0)
            {
                animation.AnimatedElements[0].RotationKeys = new BrumeRotationKey[2];
                animation.AnimatedElements[0].RotationKeys[0].Time = 0f;
                animation.AnimatedElements[0].RotationKeys[0].Rotation = BrumeQuaternion.Identity;
                animation.AnimatedElements[0].RotationKeys[1].Time = timeInSEC;
                animation.AnimatedElements[0].RotationKeys[1].Rotation = BrumeQuaternion.RotationAxis(
                    new BrumeVector(0f, 0f, 1f), angle);
            }

            _cube.Animation = animation;
            _cube.AnimationStates.PlayMode = BrumeAnimationParams.Replace;
        }



        /// <summary>
        /// Folds the panel away by turning it 120° about X. The rotation is keyed at 0 and at
        /// cHideTime plus delay, so delay lengthens the turn rather than postponing it. For
        /// example, a delay of 0.2 gives keys at 0 and 0.5 s.
        /// </summary>
        public void HideNormal(float delay)
        {
            _bVisible = false;

            BrumeAnimation animation = new BrumeAnimation();
            animation.Name = ObjectName.Unique();
            animation.TotalTime = cHideTime + delay;
            animation.AnimatedElements = new BrumeAnimatedElement[1];
            animation.AnimatedElements[0].Name = _cube.Name;

            animation.AnimatedElements[0].RotationKeys = new BrumeRotationKey[2];
            animation.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[1];

            animation.AnimatedElements[0].TranslationKeys[0].Time = delay;
            animation.AnimatedElements[0].TranslationKeys[0].Translation = _cube.Pos;

            animation.AnimatedElements[0].RotationKeys[0].Time = 0;
            animation.AnimatedElements[0].RotationKeys[0].Rotation = BrumeQuaternion.RotationAxis(new BrumeVector(1, 0, 0), 0f);
            animation.AnimatedElements[0].RotationKeys[1].Time = animation.TotalTime;
            animation.AnimatedElements[0].RotationKeys[1].Rotation = BrumeQuaternion.RotationAxis(new BrumeVector(1, 0, 0), (float)(2 * Math.PI / 3));

            _cube.Animation = animation;
            _cube.AnimationStates.PlayMode = BrumeAnimationParams.Replace;
        }

        /// <summary>
        /// Paints the texture in layers. First the avatar fills the whole square; without one, a
        /// black fill and a placeholder image inset by 10 px are drawn. Then comes the letter, then
        /// the name box, and last the score box when one is wanted.
        /// </summary>
        private void Draw(Graphics g)
        {

            if (_team.Avatar != null)
            {
                g.DrawImage(_team.Avatar, _txRect);
            }

            else
            {
                g.FillRectangle(Brushes.Black, _txRect);
                Rectangle r = _txRect;
                r.Inflate(-10,-10);
                g.DrawImage(Resources.playerdark, r);
            }

            if (_stateBitmap != null)
            {
                // The letter goes in the square shrunk by 25 px per side and moved 15 down, which
                // is (25,40,146,146), so it sits lower than the name box.
                Rectangle r = _txRect;
                r.Inflate(-25, -25);
                r.Offset(0, 15);
                g.DrawImage(_stateBitmap, r);
            }

            using (LinearGradientBrush b = new LinearGradientBrush(_nameRect,
                               Color.FromArgb(70, 70, 70),
                               Color.FromArgb(0, 0, 0),
                               LinearGradientMode.Vertical)
               )
            {
                DrawHelper.DrawRoundRect(g, Pens.Silver, b,
                    _nameRect.Left, _nameRect.Top, _nameRect.Width, _nameRect.Height, 5);

                // The name is drawn white on the dark gradient box.
                DrawHelper.DrawText(g, _nameRect, _team.Name, _nameFont, 0, true,
                                Color.Black, Color.White, 255
                            );
            }

            if (_drawScore)
            {
                using (LinearGradientBrush b = new LinearGradientBrush(_scoreRect,
                               Color.FromArgb(70, 70, 70),
                               Color.FromArgb(0, 0, 0),
                               LinearGradientMode.Vertical)
                    )
                {

                    DrawHelper.DrawRoundRect(g, Pens.Silver, b,
                        _scoreRect.Left, _scoreRect.Top, _scoreRect.Width, _scoreRect.Height, 5);
                }

                {
                    // Black copy of the score moved 2 px right and down as a shadow. The coloured
                    // text is then drawn on top with alpha 200.
                    Rectangle r = _rectScoreText;
                    r.Offset(2, 2);

                    DrawHelper.DrawText(g, r, _scoreText, _scoreFont, 0, false,
                            Color.Black, Color.Black, 255
                        );

                    DrawHelper.DrawText(g, _rectScoreText, _scoreText, _scoreFont, 0, false,
                            Color.Black, _scoreColor, 200
                        );
                }
            }

        }



        ///<summary>
        ///MoveScene is proposed to be single per frame
        ///</summary>
        public void MoveScene(float fElapsedTime)
        {
            // Repaints only when something changed since the last frame. The finally block
            // releases the texture graphics and clears the flag even if Draw throws, so a failing
            // paint is not retried every frame.
            if (_bDirty)
            {
                try
                {
                    // The Graphics object is disposed before the texture's ReleaseGraphics runs in
                    // the finally block.
                    using (Graphics g = _texture.GetGraphics())
                    {
                        Draw(g);
                    }

                }
                finally
                {
                    _texture.ReleaseGraphics();
                    _bDirty = false;
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Frees this panel's texture and removes the panel and bar from the engine. The static
        /// fonts and bitmaps are shared by all panels and are left alone.
        /// </summary>
        public void Dispose()
        {
            if (_texture != null)
            {
                _texture.Dispose();
            }

            if (_panel != null)
                _engine.DestroyObject(_panel);

            if (_cube != null)
                _engine.DestroyObject(_cube);
        }

        #endregion
    }
}
