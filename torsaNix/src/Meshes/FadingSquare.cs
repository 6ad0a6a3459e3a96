/*
 * Shows a textured square whose own material fades in to full opacity and then fades out again,
 * with the whole cycle lasting the time given to the constructor. The constructor creates a
 * uniquely named material and calls Reset to set the start values. MoveScene advances the fade
 * each frame, skipping its first call and registering the mesh on the second. Dispose removes the
 * material from the engine.
 */
using System;
using System.Collections.Generic;
using Brume;

namespace torsaNix.Meshes
{
    class FadingSquare : BrumeSquareTextured, IDisposable
    {
        Brume.Brume _engine;
        /// <summary>
        /// Reset multiplies timeToTrans by 1000, and MoveScene compares that with summed
        /// fElapsedTime values, so frame times are taken in thousandths of its unit.
        /// </summary>
        public FadingSquare(Brume.Brume engine, string name, float timeToTrans)
            : base(engine, name, 50)
        {
            _engine = engine;
            _fTimeToTrans = timeToTrans;
            _material = new BrumeMaterial(engine, Guid.NewGuid().ToString());
            _material.Ambient = System.Drawing.Color.White;
            this.RenderStates.AlphaBlending = this.RenderStates.AlphaBlending = BrumeRenderParams.FUNC_BLEND_ONE | BrumeRenderParams.FUNC_BLEND_INVSRCALPHA; ;
            this.RenderStates.material = _material;
            Reset();
        }
        public void Reset()
        {
            // This starts at 1 rather than 0 because MoveScene treats 0 as the finished state. The
            // material itself begins fully transparent.
            _nTransparancy = 1;
            _fCurTime = 0f;
            _bSkipFirstTime = true;
            _bStartFading = false;
            _fTimeToFadeIn = 0f;
            _material.SetGlobalTransparency(0);
            _fMaxTime = _fTimeToTrans * 1000f;
        }
        #region Properties
        private float _fMaxTime = 0f;
        private float _fCurTime = 0f;
        private float _fTimeToFadeIn = 0f;
        private float _fTimeToTrans = 0f;
        private bool _bStartFading = false;
        private float _fFadeInTime = 1500f;
        private byte _nTransparancy = 1;
        private BrumeMaterial _material;
        private bool _bSkipFirstTime = true;
        private bool _bMustInit = true;
        #endregion
        #region IScreenComponent Members
        public void MoveScene(float fElapsedTime)
        {
            if (_bSkipFirstTime)
            {
                _bSkipFirstTime = false;
                return;
            }
            if (_bMustInit)
            {
                QuizForm.Engine.InitObject(this);
                _bMustInit = false;
            }
            if (_nTransparancy == 0)
            {
                return;
            }
            bool bUpd = true;
            if (_bStartFading)
            {
                _fCurTime += fElapsedTime;
                // This runs linearly from 255 to 0 over _fMaxTime. With _fMaxTime 3500 and 1750
                // elapsed, 255 − 0.5 × 255 = 127.5 becomes 127; past _fMaxTime it stays at 0.
                byte nNT = (byte)Math.Max(0f, 255f - ((_fCurTime / _fMaxTime) * 255f));
                if (nNT == _nTransparancy)
                {
                    bUpd = false;
                }
                else
                {
                    _nTransparancy = nNT;
                }
            }
            else
            {
                _fTimeToFadeIn += fElapsedTime;
                // The value is held at 1 or more, so the fade-in can never produce the 0 that
                // stops all updates. After 750 of the 1500 fade-in, 0.5 × 255 gives 127.
                byte nNT2 = (byte)Math.Max((byte)1, Math.Min(255f, (_fTimeToFadeIn / _fFadeInTime) * 255f));
                if (nNT2 == _nTransparancy)
                {
                    bUpd = false;
                }
                else
                {
                    _nTransparancy = nNT2;
                }
                if (_nTransparancy == 255)
                {
                    _bStartFading = true;
                    // The fade-in time is taken from the budget so the whole cycle stays at
                    // timeToTrans. With timeToTrans 5, 5000 minus a fade-in of about 1500 leaves
                    // about 3500 for the fade-out.
                    _fMaxTime -= _fTimeToFadeIn;
                }
            }
            if (bUpd)
            {
                _material.SetGlobalTransparency(_nTransparancy);
            }
        }
        #endregion
        #region IDisposable Members
        public void Dispose()
        {
            _engine.Materials.Remove(_material.Name);
            _material = null;
        }
        #endregion
    }
}
