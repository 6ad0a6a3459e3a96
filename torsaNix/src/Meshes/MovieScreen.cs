/*
 * Turns a slide's VideoItem into a playing video in the 3D scene. Create configures a
 * BrumeVideoTexture from the item's settings, binds it to a textured square quad, sizes and places
 * that quad over the slide, and attaches the quad to the slide once. The playback methods then
 * forward to the texture and do nothing while no texture is open, and the texture's stop
 * notification is relayed through OnStop. CloseVideo, also reached through Dispose, releases the
 * texture but keeps the quad, so a later Create can reuse it.
 */
namespace torsaNix.Meshes
{
    using System;
    using Brume;
    using IQLib;
    using torsaNix.Helpers;
    using System.Drawing;
    using System.IO;

    //источник видео-текстуры для мешей
    internal class MovieScreen : IDisposable, IMovieScreen
    {
        public event VideoStopHandler OnStop;

        #region fields
        /// <summary>
        /// Captured from QuizForm.Engine at construction; Create and CloseVideo use it to build the
        /// texture and quad and to remove the texture.
        /// </summary>
        private QuizForm _engine;
        /// <summary>
        /// Null whenever no video is open; IsOpen and every playback method test it.
        /// </summary>
        private BrumeVideoTexture _videoTexture = null;
        private BrumeSquareTextured _movieScreen = null;
        #endregion

        #region properties
        public BrumeSquareTextured Mesh{
            get { return _movieScreen;}
        }

        /// <summary>
        /// Stays true after CloseVideo, because only the texture is released, not the quad.
        /// </summary>
        public bool Created {
            get { return _movieScreen != null; }
        }
        /// <summary>
        /// With no open texture, the screen reports itself both paused and stopped.
        /// </summary>
        public bool IsPaused {
            get { return IsOpen ? _videoTexture.IsPaused : true; }
        }
        public bool IsStopped
        {
            get { return IsOpen ? _videoTexture.IsStopped : true;  }
        }
        public bool IsOpen {
            get {
                return _videoTexture != null;
            }
        }
        /// <summary>
        /// Reads and writes the quad directly, so Create must have built the quad first.
        /// </summary>
        public float XPos {
            get { return _movieScreen.Pos.X; }
            set { _movieScreen.Pos.X = value; }
        }
        #endregion
        
        /// <summary>
        /// ctor
        /// </summary>
        public MovieScreen()
        {
            _engine = QuizForm.Engine;
        }

        /// <summary>
        /// Returns early and leaves the quad untouched in three cases: the item has no storage
        /// type, its size is still unknown after reading media info, or any texture setup step
        /// throws. Each case is logged.
        /// </summary>
        public void Create(string filename, IQLib.Question question, BrumeSquareTextured slide, VideoItem videoItem) 
        {
            
            try {
                if (videoItem.StorageType == VideoItem.VideoStorageType.Undefined)
                {
                    BrumeLog.info(this, string.Format("Empty video on slide {0}", question.SlideNumber));
                    return;
                }
                
                // Only the file name is given to the texture, so "clips/intro.avi" becomes
                // "intro.avi".
                var texName = Path.GetFileName(filename);
                if (videoItem.VideoWidth == 0 || videoItem.VideoHeight == 0)
                {
                    // Failures while reading media info are swallowed; the second size check below
                    // decides whether to give up.
                    try
                    {
                        videoItem.ReadMediaInfo();
                    }
                    catch
                    {    }

                    if (videoItem.VideoWidth == 0 || videoItem.VideoHeight == 0)
                    {
                        BrumeLog.error(this, String.Format("Failed to playback the video on slide {0}, cannot read width and height from media info.", question.SlideNumber));
                        return;
                    }
                }

                // Library-sourced videos use the Memory source mode and all others use the File
                // mode; both get the same size, length and debug flag.
                if (videoItem.MediaPlayerSource == VideoItem.SourceEnum.MediaPlayerLibrary)
                {
                    _videoTexture = new BrumeVideoTexture(_engine, texName,
                  BrumeVideoTexture.SourceModeType.Memory, videoItem.VideoWidth, videoItem.VideoHeight, videoItem.VideoLengthMs, CommandLineOptions.DebugVF);  
                }
                else
                { 
                _videoTexture = new BrumeVideoTexture(_engine, texName,
                    BrumeVideoTexture.SourceModeType.File, videoItem.VideoWidth, videoItem.VideoHeight, videoItem.VideoLengthMs, CommandLineOptions.DebugVF); 
                }

                // Effect parameters are copied only for an item that has an effect; otherwise the
                // texture keeps its own defaults.
                if (videoItem.Effect != VideoItem.EffectType.None)
                {
                    _videoTexture.EffectEnabled = true;
                    _videoTexture.Effect = videoItem.VisioForgeEffect;
                    _videoTexture.EffectStartTime = videoItem.EffectStartTime;
                    _videoTexture.EffectEndTime = videoItem.EffectEndTime;
                    _videoTexture.EffectStartValue = videoItem.EffectStartValue;
                    _videoTexture.EffectEndValue = videoItem.EffectEndValue;
                }

                _videoTexture.PlayContinuous = videoItem.Loop;
                _videoTexture.Silent = videoItem.Silent;
                _videoTexture.Volume = videoItem.VisioForgeVolume;
                _videoTexture.Speed = videoItem.VisioForgeSpeed;
                // The TimeSpan bounds become whole milliseconds; the cast drops any fraction.
                _videoTexture.StartMs = (long)videoItem.Start.TotalMilliseconds;
                _videoTexture.EndMs = (long)videoItem.End.TotalMilliseconds;
                _videoTexture.DebugVF = CommandLineOptions.DebugVF;

                // CloseVideo removes this handler again. Removing it with a new delegate works
                // because delegates compare equal by target and method.
                _videoTexture.OnStop += new BrumeVideoTexture.StopHandler(_videoTexture_OnStop);

            }
            catch(Exception e) {
                BrumeLog.error(this, e.ToString());
                return;
            }
            bool createChild = false;
            // The quad is built only on the first Create that gets this far; later calls reuse it
            // and skip attaching it to the slide.
            if (_movieScreen == null)
            {
                // A fresh GUID string gives every quad a distinct name.
                _movieScreen = new BrumeSquareTextured(_engine, System.Guid.NewGuid().ToString());
                _movieScreen.HasGlobalSize = false;
                createChild = true;
            }

            _movieScreen.RenderStates.Lighted = false;
            _movieScreen.RenderStates.UseOwnAmbientLight = true;
            _movieScreen.RenderStates.AmbientLight = Color.White;
            _movieScreen.RenderStates.Texture[0] = _videoTexture;
            
            //default size for videos
            _movieScreen.XSize = 0.36f;      

            // The default height follows the video's shape: a 640x480 texture gives 0.36 * 480 /
            // 640 = 0.27.
            _movieScreen.YSize = _movieScreen.XSize * ((float)_videoTexture.TextureHeight / (float)_videoTexture.TextureWidth);


            //adjust size according screen's maintained resolution
            var aspect = (float) _engine.BrumeWidth / _engine.BrumeHeight;
            // Multiplying by the render area's aspect scales the height to match; at 1280x720 the
            // 0.27 becomes 0.48.
            _movieScreen.YSize *= aspect;
            

            if (question.isFullScreenVideo())
            {
                //компенсация размеров экрана под разные соотношения сторон
                float ratio = _videoTexture.TextureWidth / (float)_videoTexture.TextureHeight;
                // curRatio compares the screen's shape with the video's shape. Above 1, the video
                // is narrower than the screen, so the height is fixed and the width shrinks.
                var curRatio = aspect / ratio;

                if (question.Type == Slide.SlideType.Template)
                {
                    _movieScreen.Pos.Y = 0;
                    _movieScreen.Pos.X = 0;

                    if (curRatio > 1)
                    {
                        // Example: a 4:3 video on a 16:9 area gives curRatio 1.333, so XSize =
                        // 1.03 / 1.333 ≈ 0.77 with YSize 1.03.
                        _movieScreen.XSize = 1.03f / curRatio;
                        _movieScreen.YSize = 1.03f;
                    }
                    else
                    {
                        _movieScreen.XSize = 1.03f ;
                        _movieScreen.YSize = curRatio * 1.03f;
                    }
                }
                else
                {

                    // Non-template slides get a smaller 0.91 fit and are offset by -0.04 in Y.
                    _movieScreen.Pos.Y = 0.0F - 0.04f;
                    _movieScreen.Pos.X = 0.0F;

                    if (curRatio > 1)
                    {
                        _movieScreen.XSize = 0.91f / curRatio;
                        _movieScreen.YSize = 0.91f;
                    }
                    else
                    {
                        _movieScreen.XSize = 0.91f ;
                        // Example: a 2:1 video on a 16:9 area gives curRatio ≈ 0.889, so YSize ≈
                        // 0.81 under an XSize of 0.91.
                        _movieScreen.YSize = curRatio * 0.91f;
                    }
                }
            }
            else
            {

                //позиционируем
                var rt = question.Video.Rect.Top / (float)question.Rect.Height;
                var rb = question.Video.Rect.Bottom / (float)question.Rect.Height;
                // rt, rb and their midpoint cY are fractions of the slide height. A video spanning
                // 100 to 300 on a 600-high slide gives cY = 0.333, so Pos.Y = 0.47 - 0.333 + 0.04
                // ≈ 0.177.
                var cY = rt + (rb - rt) / 2;
                _movieScreen.Pos.Y = 0.47f - cY;
                _movieScreen.Pos.Y += 0.04f;


                var rl = question.Video.Rect.Left / (float)question.Rect.Width;
                var rr = question.Video.Rect.Right / (float)question.Rect.Width;

                var cX = rl + (rr - rl) / 2;
                // Together with the next line, Pos.X works out to cX - 0.5, so a horizontally
                // centred video sits at X = 0.
                _movieScreen.Pos.X = -0.37F + cX;
                _movieScreen.Pos.X -= 0.13f;

                var vRatio = _videoTexture.TextureWidth / (float)_videoTexture.TextureHeight;
                // сравнение с  форматом видео на слайде 
                var slideRatio = question.Video.Rect.Width / (float)question.Video.Rect.Height;
                // When the video is wider than its slide rectangle, it is enlarged by 1.22, but
                // only if that rectangle is less than half the slide width.
                if (vRatio > slideRatio)
                {
                    if (question.Video.Rect.Width < question.Rect.Width / 2)
                    {
                        _movieScreen.XSize *= 1.22f;
                        _movieScreen.YSize *= 1.22f;
                    }
                }
                else
                {
                    // sRatio is the inverse of r below, which is the video's share of the slide
                    // height.
                    var sRatio = question.Rect.Height / (float)question.Video.Rect.Height;
                    var r = rb - rt;
                    // Tall rectangles, over 60 percent of the slide height, get a fixed factor,
                    // which on a 16:9 area is 0.75 * 1.75 ≈ 1.31. Videos with a ratio of 1.6 or
                    // more grow by a further 1.3.
                    if (r > 0.6)
                    {
                  
                            _movieScreen.XSize *= (1.333f / aspect) * 1.75f;
                            _movieScreen.YSize *= (1.333f / aspect) * 1.75f;
                            var sr = _videoTexture.TextureWidth / (float)_videoTexture.TextureHeight;
                            if (sr >= 1.6)
                            { 
                                _movieScreen.XSize *= 1.3f;
                                _movieScreen.YSize *= 1.3f;   
                            }
                    
                    }
                    else
                    {
                        // Example: r = 0.5 on a 16:9 area gives 2 * 0.75 * 0.72 = 1.08. X and Y
                        // share the factor, so the video keeps its shape.
                        _movieScreen.XSize *= sRatio * (1.333f / aspect) * 0.72f;
                        _movieScreen.YSize *= sRatio * (1.333f / aspect) * 0.72f;
                        var sr = _videoTexture.TextureWidth / (float)_videoTexture.TextureHeight;

                        if(sr >= 1.6) { 
                            _movieScreen.XSize *= 1.25f;
                            _movieScreen.YSize *= 1.25f;   
                        }
                    }
                }

            }
           
            // Every layout path ends by setting the same depth for the quad.
            _movieScreen.Pos.Z = -0.03f;

            // Attaching to the slide and initialising in the engine happen only once, for a quad
            // just built.
            if (createChild)
            {
                slide.AddChild(_movieScreen);
                _engine.InitObject(_movieScreen);
            }
        }

        public void Play()
        {
            // Only Start is guarded here, and its exceptions are logged and swallowed; the other
            // playback methods let their exceptions propagate.
            try{
                if (_videoTexture != null)
                {
                    _videoTexture.Start();
                }
            }
            catch (Exception ste)
            {
                BrumeLog.error(this, ste.ToString());
            }
        }

        public void Resume()
        {
            if (_videoTexture != null)
            {
                _videoTexture.Resume();
            }     
        }

        /// <summary>
        /// Clears texture slot 0, removes the texture from the engine's collection, then
        /// unsubscribes before calling Stop, so any stop notification from that call no longer
        /// reaches OnStop. Afterwards IsOpen is false and the quad stays in place.
        /// </summary>
        public void CloseVideo() {
            if (_videoTexture != null) {
                _movieScreen.RenderStates.Texture[0] = null;
                _engine.Textures.Remove(_videoTexture.Name);

                _videoTexture.OnStop -= new BrumeVideoTexture.StopHandler(_videoTexture_OnStop);

                _videoTexture.Stop();
                _videoTexture.Dispose();

                _videoTexture = null;
            }
        }

        public void Stop() {
            if (_videoTexture != null) {
                _videoTexture.Stop();
            }
        }
        public void Pause()
        {
            if (_videoTexture != null)
            {
                _videoTexture.Pause();
            }
        }

        public void Rewind() {
            if (_videoTexture != null) {
                _videoTexture.Rewind();
            }
        }

        /// <summary>
        /// Relays the stop position to OnStop subscribers; with none attached, the notification is
        /// dropped.
        /// </summary>
        private void _videoTexture_OnStop(int position)
            {
            if (OnStop != null)
            {
                OnStop(position);
            }
        }


        /// <summary>
        /// Releases only the video texture; the quad remains a child of the slide.
        /// </summary>
        public void Dispose() {
            CloseVideo();
        }
    }
}
