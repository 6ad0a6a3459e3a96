/*
 * Dims the screen with a black textured square in the orthographic foreground whose material
 * transparency value is animated. FadeOut ramps the value from 0 to 255 and FadeIn ramps it from
 * 255 to 0. These calls only record a direction and duration; MoveScene must be called every frame
 * to apply the change. At the end of a ramp the dimmer returns to Idle and raises Done.
 */
using System;
using System.Drawing;

using Brume;

namespace torsaNix.Meshes
{
    /// <summary>
    /// This class create a fullscreen black BrumeSquareTextured. Used to smoothly fadein or fadeout black.
    /// </summary>
    internal class FullScreenDimmer : torsaNix.Screens.IScreenComponent, IDisposable
    {
        // Brume objects
        private BrumeSquareTextured _mesh;
        private BrumeTexture _texture;
        private Brume.Brume _engine;
        private BrumeMaterial _material;

        // Animantion Specific
        private float _time;
        /// <summary>
        /// Frame time accumulated since the fade started, divided by _time in MoveScene.
        /// </summary>
        private float _elapsed;
        private Direction _direction = Direction.Idle;

        public enum Direction { Idle, FadeIn, FadeOut }        
        
        public delegate void DoneHandler(Direction dir);
        public event DoneHandler Done;

        public FullScreenDimmer(Brume.Brume engine)
            : this(engine, 255, Color.Black)
        {}

        public FullScreenDimmer(Brume.Brume engine, byte initialTransparancy)
            : this(engine, initialTransparancy, Color.Black)
        {}

        /// <summary>
        /// initialTransparancy is the value shown before any fade, and it is 255 from the shorter
        /// constructors.
        /// </summary>
        public FullScreenDimmer(Brume.Brume engine, byte initialTransparancy, Color dimColor)
        {
            _engine = engine;

            _mesh = new BrumeSquareTextured(engine, torsaNix.Helpers.ObjectName.Unique("dimmer"), 4, 4);     
            _mesh.RenderStates.Perspective = BrumeRenderParams.OrthoForeground;
            _mesh.HasGlobalSize = true;
            _mesh.Size = 2000;
            _mesh.Pos.Z = 0;
            _mesh.RenderStates.Lighted = true;
            _mesh.RenderStates.UseOwnAmbientLight = true;
            _mesh.RenderStates.AmbientLight = Color.White;

            // The GUID name is what Dispose uses to remove the material from the engine again.
            _material = new BrumeMaterial(engine, Guid.NewGuid().ToString());
            _material.SetGlobalTransparency(initialTransparancy);
            _material.Ambient = Color.White;
            _mesh.RenderStates.AlphaBlending = BrumeRenderParams.AlphaBlendEnable | BrumeRenderParams.AlphaDestBlendInvSrcAlpha | BrumeRenderParams.AlphaSrcBlendSrcAlpha;
            _mesh.RenderStates.material = _material;

            _texture = new BrumeTexture(engine, torsaNix.Helpers.ObjectName.Unique("dimmer"), 10, 10, 1, BrumeTextureParams.ClampV | BrumeTextureParams.ClampU | BrumeTextureParams.Alpha_None);
            _mesh.RenderStates.Texture[0] = _texture;
            using (Graphics gp = _texture.GetGraphics())
            {
                gp.FillRectangle(Brushes.Black, 0, 0, 10, 10);
                _texture.ReleaseGraphics();
            }

            _engine.InitObject(_mesh);
        }

        /// <summary>
        /// Start a fadeout animation to black
        /// </summary>
        /// <param name="timeMs">fadeout time in miliseconds</param>
        public void FadeOut(float timeMs)
        {
            // Only an idle dimmer resets to 0 with the new duration; during a fade this call just
            // reverses direction, keeping _time and _elapsed.
            if (_direction == Direction.Idle)
            {
                _time = timeMs;
                _material.SetGlobalTransparency(0);
                _elapsed = 0;
            }
            _direction = Direction.FadeOut;
        }

        /// <summary>
        /// Start a fadein animation from black
        /// </summary>
        /// <param name="timeMs">fadein time in miliseconds</param>
        public void FadeIn(float timeMs)
        {
            if (_direction == Direction.Idle)
            {
                _time = timeMs;
                _material.SetGlobalTransparency(255);
                _elapsed = 0;
            }
            _direction = Direction.FadeIn;
        }

        public void MoveScene(float fElapsedTime)
        {
            if (_direction != Direction.Idle)
            {
                _elapsed += fElapsedTime;
                // With _time 1000 and _elapsed 500, ap is 127, giving 127 on FadeOut and 128 on
                // FadeIn; fElapsedTime must use timeMs's unit, and ap caps at 255 once _elapsed
                // reaches _time.
                int ap = (int)Math.Min(_elapsed / _time * 255, 255);

                switch (_direction)
                {
                    case Direction.FadeIn:
                        _material.SetGlobalTransparency((byte)(255 - ap));
                        break;
                    case Direction.FadeOut:
                        _material.SetGlobalTransparency((byte)ap);
                        break;
                }

                // Idle is set before Done is raised with the finished direction, so a handler may
                // start the next fade.
                if (ap == 255)
                {
                    Direction finished = _direction;
                    _direction = Direction.Idle;
                    if (Done != null)
                        Done(finished);
                }
            }
        }

        public void RenderScene()
        {
        }

        public void Hide()
        {
        }

        public void Show()
        {
        }

        public void Dispose()
        {
            // Undoes the constructor's registrations: the material, the mesh, then the texture.
            _engine.Materials.Remove(_material.Name);
            _engine.DestroyObject(_mesh);
            _texture.Dispose();
        }
    }
}
