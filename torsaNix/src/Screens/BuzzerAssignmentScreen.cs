/*
 * Assigns quiz teams to buzzer handsets: a carousel shows one team panel at a time, and a
 * red-button press binds that handset to the current team. Hardware presses reach
 * _buzzerHAL_OnBuzz, which only latches one handset number. MoveScene picks the number up each
 * frame and calls Buzz, which flips and slides the panel away. panel_AnimationEnd then advances
 * the carousel, and its end-of-rotation handler destroys the panel and clears the latch. Pulsing
 * buzzer indicators, an avatar row drawn into the bottom strip, and start/reset buttons and keys
 * wrap this flow; starting fades the controller's lights to black and Done turns true when that
 * fade ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Brume;
using BuzzerHAL;
using torsaNix.Helpers;
using torsaNix.Meshes;
using iQSettings;
using LibQXC;
using Point=System.Drawing.Point;
using Rectangle=System.Drawing.Rectangle;
using Size=System.Drawing.Size;
using Button=torsaNix.Meshes.Button;

namespace torsaNix.Screens
{
    internal class BuzzerAssignmentScreen : IScreen, IKeyboardListener
    {
        /// <summary>
        /// Panel height handed to every Carousel built by CreateCarousel; the width comes from the
        /// skin.
        /// </summary>
        private const float c_panelHeight = 0.6f;
        /// <summary>
        /// True from the moment Buzz starts a panel's flip until panel_AnimationEnd. While it is
        /// set, MoveScene will not call Buzz and Buzz itself returns early.
        /// </summary>
        private bool _animating;
        private torsaNix.Meshes.Carousel _carousel;
        private torsaNix.Meshes.Button _startButton;
        private torsaNix.Meshes.Button _resetButton;
        /// <summary>
        /// Set only by the light fade that _start_Click begins, and read by Done to let the screen
        /// be replaced.
        /// </summary>
        private bool _done;
        private QuizForm _engine;
        private BuzzerHAL.IBuzzerHAL _buzzerHAL;
        /// <summary>
        /// Set once _start_Click has begun the exit fade; from then on Reset does nothing.
        /// </summary>
        private bool _shuttingDown;
        private CarouselPanel _currentPanel;
        private BrumeSquareTextured _topStrip;
        private BrumeSquareTextured _bottomStrip;
        private BrumeLightedObject _backGround;
        private BrumeSquareTextured _buzzerLeft, _buzzerRight;


        /// <summary>
        /// Both indicator meshes exist only when the skin asks for buzzers and
        /// CreateBuzzerIndicators succeeded. Callers check this before ShowBuzzers, which uses the
        /// meshes without null checks.
        /// </summary>
        private bool HasIndicators
        {
            get { return _buzzerLeft != null && _buzzerRight != null; }
        }

        /// <summary>
        /// Unmodified copy of the strip image. DrawAvatars paints it first on every redraw, so
        /// earlier avatars never stay underneath new ones.
        /// </summary>
        private Bitmap _bottomStripBitmap;
        /// <summary>
        /// Once set by _start_Click, MoveScene copies the fading directional light colour into the
        /// background each frame, so the room dims along with the lights.
        /// </summary>
        private bool _dimBackground;
        private LightController _lightController;
        private BrumeSpotLight _spotLight2;
        private BrumeSpotLight _spotLight1;
        private BrumeLight _directionalLight;
        /// <summary>
        /// Resting X positions of the indicators. ShowBuzzers offsets from these so each slide-in
        /// lands back at the same place.
        /// </summary>
        private float _buzzerLeftPos, _buzzerRightPos;
        /// <summary>
        /// Offsets of strip height plus 50 pixels, used to slide the strips and buttons out of
        /// view. A 100-pixel bottom strip gives -150; a 100-pixel top strip gives 150.
        /// </summary>
        private int _hiddenPosBottom, _hiddenPosTop;
        private Timer _autoRunTimer;

        /// <summary>
        /// Any exception during setup is logged and swallowed, so a failure leaves the screen only
        /// partly built.
        /// </summary>
        public BuzzerAssignmentScreen()
        {
            try
            {
                _engine = QuizForm.Engine;
                _engine.GlobalAmbientLight = Color.Black;

                QuizForm.Engine.RegisterListener(this);

                _buzzerHAL = _engine.IBuzzerHAL;
                _buzzerHAL.OnBuzz += _buzzerHAL_OnBuzz;
                // Opens a buzzer question for the life of this screen; Dispose closes it with
                // EndQuestion.
                _buzzerHAL.BeginQuestion(0, true, false, false);

                // Every team starts excluded and disabled; Buzz re-enables only the teams that
                // receive a handset.
                TeamTracker.Instance.ExcludeAll();
                TeamTracker.Instance.DisableAll();

                _bottomStrip = ScreenHelpers.CreateBottomStrip(_engine, "bottomstrip_clean.png");
                // Keeps the original strip texture on stage 1, because DrawAvatars later replaces
                // stage 0 with a redrawn texture.
                _bottomStrip.RenderStates.Texture[1] = _bottomStrip.RenderStates.Texture[0];
                _bottomStripBitmap = new Bitmap(BrumeFileManager.GetFullPathForTexture("bottomstrip_clean.png"));
                
                _topStrip = ScreenHelpers.CreateTopStrip(_engine, "topstripsignon.png");
                _hiddenPosBottom = -((int)_bottomStrip.YSize+50);
                _hiddenPosTop = (int)_topStrip.YSize + 50;
                
                // CreateLight reads _carousel.Layout, so the carousel has to exist before the
                // lights are created.
                CreateCarousel();
                CreateLight();
                CreateMenus();
                CreateBackground();

                _buzzerHAL.LigthsOn();

                if (!Settings.AutoAdvanceCarrousel)
                    _carousel.AutoAdvance = false;

                if (SkinManager.Instance.SignonScreenSkinBuzz.ShowBuzzers)
                    CreateBuzzerIndicators();

                // The timer stops on its first tick, so start is tried only once, after 2 seconds.
                // If no team is assigned by then, _start_Click returns and nothing retries.
                if (CommandLineOptions.AutoRun)
                {
                    _autoRunTimer = new Timer();
                    _autoRunTimer.Tick += _autoRunTimer_Tick;
                    _autoRunTimer.Interval = 2000;
                    _autoRunTimer.Start();
                }
            }
            catch (Exception e)
            {
                BrumeLog.error(this, e.ToString());
            }
        }

        /// <summary>
        /// An empty or "default" background name (compared in lower case) builds a room; any other
        /// name is loaded as a full-screen image.
        /// </summary>
        private void CreateBackground()
        {
            string back = SkinManager.Instance.SignonScreenSkinBuzz.BackgroundImage.ToLower();

            if (back == "default" || string.IsNullOrEmpty(back))
            {
                _backGround = ScreenHelpers.CreateRoom(12);
            }
            else
            {
                _backGround = ScreenHelpers.CreateFullScreenBackground(_engine, back);
            }
        }

        void _autoRunTimer_Tick(object sender, EventArgs e)
        {
            _autoRunTimer.Stop();
            _start_Click();
        }

        /// <summary>
        /// Both indicators use the left glow texture's size, scaled from its 1024x768 design size
        /// and shrunk to 80%. At 1920x1080, scalex = 0.8*1.875 = 1.5 and scaley = 0.8*1.40625 =
        /// 1.125. The left glow's centre sits half its width in from the left edge, the right
        /// glow's half its width in from the right edge, and both are at mid-height.
        /// </summary>
        private void CreateBuzzerIndicators()
        {
            try
            {
                //
                // increment the scale factor to adjust for screen resolution
                // the textures are created for 1024 x 768
                // 
                float scale = 0.8f;
                float scalex = scale * (_engine.BrumeWidth / 1024f);
                float scaley = scale * (_engine.BrumeHeight / 768f);
                //
                // create the texture
                //
                BrumeTexture tex = _engine.GetTexture("buzzleftglow.png");
                int _width = (int)(tex.TextureWidth*scalex);
                int _height = (int)(tex.TextureHeight*scaley);
                _buzzerLeft = ScreenHelpers.CreateHUDTexture(_engine, 0, 0, _width, _height, "buzzleftglow.png", 200);
                _buzzerLeftPos = _engine.HUDX((int)_buzzerLeft.XSize / 2);
                _buzzerLeft.Pos.X = _buzzerLeftPos;
                _buzzerLeft.Pos.Y = _engine.HUDY(_engine.BrumeHeight/2);


                _buzzerRight = ScreenHelpers.CreateHUDTexture(_engine, 0, 0, _width, _height, "buzzrightglow.png", 200);
                _buzzerRightPos = _engine.HUDX((int)(_engine.BrumeWidth - (_buzzerRight.XSize / 2)));

                _buzzerRight.Pos.X = _buzzerRightPos;
                _buzzerRight.Pos.Y = _engine.HUDY(_engine.BrumeHeight / 2);
                
                SetPulseAnimation(_buzzerLeft);
                SetPulseAnimation(_buzzerRight);

                _buzzerLeft.AnimationEnd += _buzzerLeft_AnimationEnd;
                _buzzerRight.AnimationEnd += _buzzerRight_AnimationEnd;
            }
            catch (Exception e)
            {
                BrumeLog.error(this, e.ToString());
            }
        }


        /// <summary>
        /// Whenever an animation on this mesh ends while the indicators count as shown, the pulse
        /// is installed again, so the glow resumes after any other animation on the mesh.
        /// </summary>
        private void _buzzerRight_AnimationEnd(BrumeObject sender)
        {
            if (_buzzersShown)
                SetPulseAnimation(_buzzerRight);
        }

        private void _buzzerLeft_AnimationEnd(BrumeObject sender)
        {
            if (_buzzersShown)
                SetPulseAnimation(_buzzerLeft);
        }

        /// <summary>
        /// Builds a 0.9-second cycle: scale 0.9 at 0, back to 1.0 at 0.09 s, then easing to 0.9 at
        /// 0.9 s. The single translation key pins the mesh to its current Pos, so only the size
        /// changes.
        /// </summary>
        private void SetPulseAnimation(BrumeSquareTextured mesh)
        {
            BrumeAnimation anim = new BrumeAnimation();
            
            float x1 = 1f, y1=1f;
            float x2 = 0.9f * x1, y2 = 0.9f * y1;
            float x3 = 1f * x1, y3 = 1f * y1;

            anim.Name = Guid.NewGuid().ToString();
            anim.TotalTime = 0.9f;

            anim.AnimatedElements = new BrumeAnimatedElement[1];
            anim.AnimatedElements[0].Name = mesh.Name;
            anim.AnimatedElements[0].ScaleKeys = new BrumeScaleKey[3];
            anim.AnimatedElements[0].ScaleKeys[0].Time = 0;
            anim.AnimatedElements[0].ScaleKeys[0].Scale = new BrumeVector(x2, y2, 1);

            anim.AnimatedElements[0].ScaleKeys[1].Time = 0.1 * anim.TotalTime;
            anim.AnimatedElements[0].ScaleKeys[1].Scale = new BrumeVector(x3, y3, 1);

            anim.AnimatedElements[0].ScaleKeys[2].Time = anim.TotalTime;
            anim.AnimatedElements[0].ScaleKeys[2].Scale = new BrumeVector(x2, y2, 1);

            anim.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[1];
            anim.AnimatedElements[0].TranslationKeys[0].Time = 0;
            anim.AnimatedElements[0].TranslationKeys[0].Translation = mesh.Pos;
            
            mesh.Animation = anim;
            mesh.AnimationStates.PlayMode = BrumeAnimationParams.BRUMEANIM_CYCLE | BrumeAnimationParams.BRUMEANIM_TRANSLATION;
        }

        /// <summary>
        /// Starts true even before indicators exist, so the first HideBuzzers call is the one that
        /// actually slides them out.
        /// </summary>
        private bool _buzzersShown = true;

        /// <summary>
        /// Slides each indicator 200 design pixels outward over 0.2 s, scaled by screen width (250
        /// pixels at 1280 wide). The flag makes repeated calls harmless.
        /// </summary>
        private void HideBuzzers()
        {
            if (!_buzzersShown)             
                return;

            float scale = _engine.BrumeWidth/1024f;
            int width = (int)(scale * 200);

            if (_buzzerLeft != null)
                ScreenHelpers.DisappearAnimate(_buzzerLeft, -width, 0, 0.2f);

            if (_buzzerRight != null)
                ScreenHelpers.DisappearAnimate(_buzzerRight, width, 0, 0.2f);

            _buzzersShown = false;
        }

        private void ShowBuzzers()
        {
            ShowBuzzers(0.2f);
        }

        /// <summary>
        /// Mirror of HideBuzzers: each indicator jumps to the off-screen offset and slides back to
        /// its resting X over the given time. It is skipped once every team slot is assigned.
        /// </summary>
        private void ShowBuzzers(float time)
        {
            if (_buzzersShown)
                return;
            //
            // don't show the buzzers once all teams are assigned
            //
            if (_assigned.Count == TeamTracker.Instance.MaxTeams)
                return;

            float scale = _engine.BrumeWidth / 1024f;
            int width = (int)(scale * 200);

            _buzzerLeft.Pos.X = _buzzerLeftPos - width;
            ScreenHelpers.DisappearAnimate(_buzzerLeft, width, 0, time);

            _buzzerRight.Pos.X = _buzzerRightPos + width;
            ScreenHelpers.DisappearAnimate(_buzzerRight, -width,0 , time);

            _buzzersShown = true;
        }

        /// <summary>
        /// Handset waiting to be processed by MoveScene; only positive values count as pending.
        /// </summary>
        private  int _processHandset = -1;
        /// <summary>
        /// Runs in the buzzer callback and only records the press under the lock; the assignment
        /// itself happens later in Buzz via MoveScene. Presses other than the red button, from
        /// already assigned handsets, or made while a handset is pending are ignored.
        /// </summary>
        private void _buzzerHAL_OnBuzz(int nKeyPad, ButtonStates state)
        {
            lock(this)
            {
                if (!_buzzerHAL.IsRedButton(state))
                    return;

                if (_assigned.Contains(nKeyPad))
                    return;

                // Both -1 (after Reset) and 0 (after an assignment's rotation ends) mean no handset
                // is pending. The latch stays set through the whole flip and is cleared only in
                // _carousel_OnEndRotation.
                if (_processHandset > 0)
                    return;

                _processHandset = nKeyPad;
            }
        }


        private  List<int> _assigned = new List<int>();
        /// <summary>
        /// Returns without changes while the carousel turns, a flip is running, the handset is
        /// already used or all MaxTeams slots are filled. Because _processHandset stays latched,
        /// MoveScene keeps calling this method, and it acts once those conditions clear.
        /// </summary>
        private void Buzz(int nHandset)
        {
            if (_assigned.Contains(nHandset))
                return;

            if (_carousel.Rotating)
                return;

            if (_animating)
                return;

            //
            // if max number of panels, ignore
            //
            if (_assigned.Count == TeamTracker.Instance.MaxTeams)
                return;

            HideBuzzers();
            _carousel.Running = false;
            
            _animating = true;
            _assigned.Add(nHandset);
            //
            // notify the buzzerhal so
            // that it stops the light
            //
            if (nHandset <= _buzzerHAL.HandsetCount)
            {
                _buzzerHAL.LigthOff(nHandset);
                _buzzerHAL.RemoveKeypad(nHandset);
            }

            Team team = _carousel.CurrentTeam;
            SoundManager.Instance.PlayTeamBuzz(team.Name);            
            _currentPanel = _carousel.CurrentPanel;

            BrumeSquareTextured panel = _currentPanel.Mesh;

            panel.RenderStates.UseOwnAmbientLight = true;
            panel.RenderStates.AmbientLight = Color.DarkBlue;
            team.Handset = nHandset;
            team.Excluded = false;
            team.Disabled = false;
            if (team.Avatar != null)
                AddAvatar(team.Avatar);

            // The panel turns a full circle about X over 0.8 s (half a turn at 0.4 s), holds its
            // position during the flip, then slides to x = -5 by 1.2 s. panel_AnimationEnd takes
            // over when the animation ends.
            BrumeAnimation anim = new BrumeAnimation();

            anim.Name = Guid.NewGuid().ToString();
            anim.TotalTime = 1.2f;

            anim.AnimatedElements = new BrumeAnimatedElement[1];
            anim.AnimatedElements[0].Name = panel.Name;

            anim.AnimatedElements[0].RotationKeys = new BrumeRotationKey[3];
            anim.AnimatedElements[0].RotationKeys[0].Time = 0;
            anim.AnimatedElements[0].RotationKeys[0].Rotation = BrumeQuaternion.Identity;

            anim.AnimatedElements[0].RotationKeys[1].Time = 0.5f * 0.8f;
            anim.AnimatedElements[0].RotationKeys[1].Rotation =
                BrumeQuaternion.RotationAxis(new BrumeVector(1, 0, 0), (float)Math.PI);

            anim.AnimatedElements[0].RotationKeys[2].Time = 0.8f;
            anim.AnimatedElements[0].RotationKeys[2].Rotation =
            BrumeQuaternion.RotationAxis(new BrumeVector(1, 0, 0), (float)Math.PI * 2);

            anim.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[2];
            anim.AnimatedElements[0].TranslationKeys[0].Time = 0.8f;
            anim.AnimatedElements[0].TranslationKeys[0].Translation = panel.Pos;

            anim.AnimatedElements[0].TranslationKeys[1].Time = anim.TotalTime;
            anim.AnimatedElements[0].TranslationKeys[1].Translation = new BrumeVector(-5, panel.Pos.Y, panel.Pos.Z);

            panel.Animation = anim;
            panel.AnimationStates.PlayMode = BrumeAnimationParams.BRUMEANIM_TRANSLATION | BrumeAnimationParams.BRUMEANIM_ONCE;
            panel.AnimationEnd += panel_AnimationEnd;
        }

        List<Bitmap> _assignedAvatars = new List<Bitmap>();

        private void AddAvatar(Bitmap newAvatar)
        {
            _assignedAvatars.Add(newAvatar);
            DrawAvatars();
        }

        /// <summary>
        /// Scales the skin's avatar rectangle and redraws the whole strip into a new lockable
        /// texture the size of the strip. With no avatars, for example after Reset, only the clean
        /// strip is drawn.
        /// </summary>
        private void DrawAvatars()
        {

            System.Drawing.Rectangle rAvatars = SkinManager.Instance.SignonScreenSkinBuzz.AvatarRect;
            float factor = ScreenHelpers.ScaleFactor(_engine);
            rAvatars.X = (int)(rAvatars.X * factor);
            rAvatars.Y = (int)(rAvatars.Y * factor);
            rAvatars.Width = (int)(rAvatars.Width * factor);
            rAvatars.Height = (int)(rAvatars.Height * factor);

            BrumeTexture t = new BrumeTexture(_engine, ObjectName.Unique("avatars"), 
                (int)_bottomStrip.XSize, (int)_bottomStrip.YSize, 1, BrumeTextureParams.BRUMETEXTURE_LOCKABLE);

            Graphics g = t.GetGraphics();
            g.DrawImage(_bottomStripBitmap, 0, 0, (int)_bottomStrip.XSize, (int)_bottomStrip.YSize);

            // More than 12 avatars use two rows of (H-10)/2 squares that alternate top and bottom,
            // moving right after each bottom one. With H = 100, squares are 45, so the second
            // avatar sits 55 lower and the third 55 further right.
            if (_assignedAvatars.Count > 12)
            {
                int left = rAvatars.X;
                int height = ((rAvatars.Height - 10)/2);
                

                bool top = true;
                foreach (var avatar in  _assignedAvatars)
                {
                    if (top)
                    {
                        g.DrawImage(avatar, new Rectangle(left, rAvatars.Top, height, height));
                        top = false;
                    }
                    else
                    {
                        g.DrawImage(avatar, new Rectangle(left, rAvatars.Top + height + 10, height, height));
                        top = true;
                        left += height + 10;
                    }
                }
            }
            else
            {
                // One row of H-sized squares with 10-pixel gaps, shrunk a pixel at a time until it
                // fits, then centred vertically. Width 500, H 100 and 5 avatars give 540, so the
                // height drops to 92 (5*92+40 = 500) and top moves down 4.
                int left = rAvatars.X;
                int height = rAvatars.Height;
                int childs = _assignedAvatars.Count;
                int width = childs * height + ((childs - 1) * 10);
                int top = rAvatars.Y;

                if (width > rAvatars.Width)
                {
                    while (width > rAvatars.Width)
                    {
                        height--;
                        width = childs*height + ((childs - 1)*10);
                    }

                    top = rAvatars.Top + ((rAvatars.Height - height)/2);
                }

                foreach (var avatar in _assignedAvatars)
                {
                    g.DrawImage(avatar, new Rectangle(left, top, height, height));
                    left += (height + 10);
                }
            }

            t.ReleaseGraphics();

            // Stage 1 blends the kept original strip texture over the redrawn stage-0 texture by
            // texture alpha, with alpha blending against the scene.
            _bottomStrip.RenderStates.AlphaBlending = BrumeRenderParams.BRUMERENDER_ALPHABLENDINGENABLED | BrumeRenderParams.BRUMERENDER_SOURCEALPHA | BrumeRenderParams.BRUMERENDER_INVSOURCEALPHA;
            _bottomStrip.RenderStates.TextureStates[1].ColorArg2 = BrumeTextureParams.BRUMETEXTURE_CURRENT;
            _bottomStrip.RenderStates.TextureStates[1].ColorOperation = BrumeTextureParams.BRUMETEXTURE_BLENDTEXTUREALPHA;
            
            _bottomStrip.RenderStates.Texture[0] = t;
        }

        /// <summary>
        /// Restarts the carousel after the flip and moves the panel further out (x = -10) before
        /// advancing. The rotation this starts ends in _carousel_OnEndRotation, which destroys the
        /// panel.
        /// </summary>
        private void panel_AnimationEnd(BrumeObject sender)
        {
            _carousel.Running = true;
            _animating = false;
            _currentPanel.Mesh.Pos.X = -10;

            _carousel.Advance();
        }
        
        /// <summary>
        /// Runs after every rotation, including auto-advance ones, when _currentPanel is null.
        /// Resetting _processHandset after an assignment's rotation is what lets the next handset
        /// be taken; a press latched during an auto-advance rotation stays for MoveScene.
        /// </summary>
        private void _carousel_OnEndRotation()
        {
            if (_currentPanel != null)
            {
                _carousel.RemovePanel(_currentPanel);
                _engine.DestroyObject(_currentPanel.Mesh);
                _currentPanel = null;                
                _processHandset = 0;
            }

            if (HasIndicators)
                ShowBuzzers();
        }

        /// <summary>
        /// Used both at start-up and by Reset. The layout is circular unless the skin's value is
        /// exactly "vertical"; the rotation events drive indicator hiding and panel cleanup.
        /// </summary>
        private void CreateCarousel()
        {
            byte shineness = SkinManager.Instance.SignonScreenSkinBuzz.PanelShineOpacity;
            Color panelColor = SkinManager.Instance.SignonScreenSkinBuzz.PanelBackgroundColor;
            Color fontColor = SkinManager.Instance.SignonScreenSkinBuzz.PanelFontColor;
            float width = SkinManager.Instance.SignonScreenSkinBuzz.PanelWidth;
            bool shadows = SkinManager.Instance.SignonScreenSkinBuzz.DropShadow;
            Carousel.LayoutEnum panelLayout = Carousel.LayoutEnum.Circular;
            if (SkinManager.Instance.SignonScreenSkinBuzz.Layout == "vertical")
                panelLayout = Carousel.LayoutEnum.Vertical;

            _carousel = new Carousel(0, 0, width, c_panelHeight, shineness, panelColor, 
                SkinManager.Instance.SignonScreenSkinBuzz.PanelGlowColor, fontColor, shadows, panelLayout);
            AddScreenComponent(_carousel);
            
            _carousel.OnEndRotation += _carousel_OnEndRotation;
            _carousel.OnBeginRotation += _carousel_OnBeginRotation;
        }

        private void _carousel_OnBeginRotation()
        {
            HideBuzzers();
        }


        /// <summary>
        /// All three lights are registered with the light controller, which is what lets
        /// _start_Click fade them to black together. Spotlights sit mirrored at (x, y) and (-x, -y)
        /// five units back, facing +Z. The vertical layout puts them above and below with a
        /// 150-degree cone instead of 40.
        /// </summary>
        private void CreateLight()
        {
            uint _lightTime = 1000;

            _directionalLight = new BrumeDirectionalLight(_engine, "DirectionnalLight", new BrumeVector(1, 1, 1), new BrumeVector(1, 1, 0), Color.White);
            _directionalLight.Enabled = true;
            _directionalLight.Update();
            _lightController = new LightController();
            _lightController.AddLight(_directionalLight);
            _lightController.Time = _lightTime;
            AddScreenComponent(_lightController);

            float lightX = 0.8f;
            float lightY = 0.0f;
            float lightZ = -5;
            float fov = 40;
            if (_carousel.Layout == Carousel.LayoutEnum.Vertical)
            {
                lightX = 0.0f;
                lightY = 0.7f;
                lightZ = -5;
                fov = 150;

            }
            _spotLight1 = new BrumeSpotLight(
                _engine,
                "SpotLight1",
                new BrumeVector(lightX, lightY, lightZ),
                new BrumeVector(0, 0, 1),
                new BrumeVector(0, 1, 0),
                Color.White, 7.0f, BrumeAngle.ToRadian(2.0f), BrumeAngle.ToRadian(fov), 1.0f, 6.0f);
            _spotLight1.Enabled = true;
            _spotLight1.Update();
            _lightController.AddLight(_spotLight1);

            _spotLight2 = new BrumeSpotLight(
                _engine,
                "SpotLight2",
                new BrumeVector(-lightX, -lightY, lightZ),
                new BrumeVector(0, 0, 1),
                new BrumeVector(0, 1, 0),
                Color.White, 7.0f, BrumeAngle.ToRadian(2.0f), BrumeAngle.ToRadian(fov), 1.0f, 6.0f);
            _spotLight2.Enabled = true;
            _spotLight2.Update();
            _lightController.AddLight(_spotLight2);

        }

        /// <summary>
        /// Buttons are made only when the director is not open, which is why later code checks them
        /// for null. With factor 1 on 1024x768: y = 673, start x = 889, reset x = 799.
        /// </summary>
        private void CreateMenus()
        {
            if (!_engine.IsDirectorOpen)
            {
                int height = _engine.BrumeHeight;
                float factor = ScreenHelpers.ScaleFactor(_engine);
              
                int y = height - (int)(95 * factor);
                                
                _startButton = new Button("start", "starthover", QuizForm.Engine.BrumeWidth - ((int)(135 * factor)), y, factor);
                AddScreenComponent(_startButton);
                _startButton.Click += _start_Click;

                _resetButton = new Button("reset", "resethover", QuizForm.Engine.BrumeWidth - ((int)(225 * factor)), y, factor);
                AddScreenComponent(_resetButton);
                _resetButton.Click += Reset;
            }
        }


        /// <summary>
        /// Goes ahead only when the buzzer hardware is connected and at least one team is assigned.
        /// It then stops the carousel and sound, turns off the buzzer lights, slides the strips and
        /// buttons away over 1.2 s and begins the fade that sets _done.
        /// </summary>
        private void _start_Click()
        {
            if (_buzzerHAL.Connected && _assigned.Count == 0) return;
            if (!_buzzerHAL.Connected) return;

            HideBuzzers();
            
            //
            // dim the screen by fading the lights to black
            //
            _lightController.TargetColor = Color.Black;
            _lightController.TransitionDone += _lightController_TransitionDone;
            _lightController.Start();
            _dimBackground = true;

            _carousel.Running = false;
            SoundManager.Instance.StopAllWav();
            //
            // signal tell BuzzerHal to shutdown all lights
            //
            _buzzerHAL.LigthsOff();
            
            ScreenHelpers.DisappearAnimate(_topStrip, 0, _hiddenPosTop, 1.2f);
            ScreenHelpers.DisappearAnimate(_bottomStrip, 0, _hiddenPosBottom, 1.2f);

            if (_startButton != null)
                {
                _startButton.HiddenPos = _hiddenPosBottom;
                _startButton.Disappear();
                }
            if (_resetButton != null)
                {
                _resetButton.HiddenPos = _hiddenPosBottom;
                _resetButton.Disappear();
                }

            _shuttingDown = true;
        }
        
            
        /// <summary>
        /// The pending handset is processed here, in the frame loop, so the carousel and panel
        /// animations are only changed from MoveScene.
        /// </summary>
        public override  void MoveScene(float fElapsedTime)
        {
            base.MoveScene(fElapsedTime);

            if (!_animating && _processHandset > 0)
                Buzz(_processHandset);

            if (_dimBackground && _backGround != null)            
                _backGround.RenderStates.AmbientLight = _directionalLight.Diffuse;

        }


        private void _lightController_TransitionDone()
        {
            _done = true;            
        }

        /// <summary>
        /// Determines if this screen is done and can be replaced with another one
        /// </summary>
        public override bool Done()
        {
            return _done;
        }

        public override string ScreenHint()
        {
            return "start";
        }

        /// <summary>
        /// Unhooks what the constructor hooked up: button clicks, the buzz handler, the open
        /// question and the keyboard listener. It also destroys the strips and lights. An exception
        /// stops the remaining steps and is only logged.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                _carousel.Dispose();

                if (_startButton != null)
                {
                    _startButton.Click -= _start_Click;
                    _startButton.Dispose();
                }

                if (_resetButton != null)
                {
                    _resetButton.Click -= Reset;
                    _resetButton.Dispose();
                }

                if (_topStrip != null)
                {
                    _engine.DestroyObject(_topStrip);
                    _topStrip = null;
                }

                if (_bottomStrip != null)
                {
                    _engine.DestroyObject(_bottomStrip);
                    _bottomStrip = null;
                }

                _buzzerHAL.EndQuestion();
                _buzzerHAL.OnBuzz -= _buzzerHAL_OnBuzz;
                
                QuizForm.Engine.UnregisterListener(this);
                SoundManager.Instance.StopAllWav();

                DisposeLight(_spotLight1);
                DisposeLight(_spotLight2);
                DisposeLight(_directionalLight);

                base.Dispose();
            }  
            catch (Exception e)
            {
                BrumeLog.error(this, e.ToString());
            }
        }

        /// <summary>
        /// F5 resets only when the hardware is connected and remote control is enabled; Escape
        /// always resets. Space, Enter, Page Down and B all try to start.
        /// </summary>
        public void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.F5: // reset
                        if (_buzzerHAL.Connected && Settings.UseRemoteControl)
                            Reset();
                        break;

                    case Keys.Space:
                    case Keys.Enter:
                    case Keys.Next:
                    case Keys.B:
                        _start_Click();
                        break;

                    case Keys.Escape:
                        Reset();
                        break;
                }
            }  
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }

        /// <summary>
        /// Undoes every assignment: teams go back to excluded, disabled and handset -1, the lists
        /// and pending handset are cleared, and a fresh carousel replaces the old one. Buzzer
        /// lights come back on, indicators slide in over 1.2 s, and DrawAvatars with an empty list
        /// restores the clean strip.
        /// </summary>
        private void Reset()
        {
            try
            {
                if (_shuttingDown)
                    return;

                HideBuzzers();

                TeamTracker.Instance.ExcludeAll();
                TeamTracker.Instance.DisableAll();

                for (int i = 0; i < TeamTracker.Instance.MaxTeams; i++)
                {
                    Team team = TeamTracker.Instance[i];
                    team.Handset = -1;
                }

                _assigned.Clear();
                _assignedAvatars.Clear();

                _processHandset = -1;
                RemoveScreenComponent(_carousel);
                _carousel.Dispose();
                _carousel = null;
                _done = false;
                _animating = false;
                
                CreateCarousel();

                if (!Settings.AutoAdvanceCarrousel && _carousel != null)
                    _carousel.AutoAdvance = false;

                _buzzerHAL.LigthsOn();

                if (HasIndicators)
                    ShowBuzzers(1.2f);

                DrawAvatars();
            }  
            catch (Exception e)
            {
                BrumeLog.error(this, e.ToString());
            }
        }

        /// <summary>
        /// Lets other code trigger the same start logic as the Start button and keys, including its
        /// connection and assignment checks.
        /// </summary>
        internal void Advance()
        {
            _start_Click();
        }
    }
}
