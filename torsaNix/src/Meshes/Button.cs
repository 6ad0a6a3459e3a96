/*
 * Builds an on-screen button from two textured squares, a low one and a high one placed 0.1
 * further along Z, and cross-fades between them with two transparency controllers. Each frame
 * RenderScene tests the unscaled mouse point against a fixed rectangle. On entering or leaving, it
 * starts or resets both controllers, and MoveScene then advances them by elapsed time. OnMouseUp
 * plays a click sound and raises Click when the release falls inside the rectangle. The X, Y,
 * Hide, Show and Disappear members act on both squares together, and Dispose unregisters the
 * listener and destroys the squares and textures.
 */
using System;
using System.Collections.Generic;
using Brume;
using torsaNix.Helpers;
using System.Drawing;
using System.Windows.Forms;
using torsaNix.Screens;
using IQLib.Core;

namespace torsaNix.Meshes
{
  internal class Button : IScreenComponent, IMouseListener, IDisposable
  {
    
    public delegate void ClickHandler();

    public event ClickHandler Click;

    public int HiddenPos
    {
      get { return _hiddenPos; }
      set { _hiddenPos = value; }
    }
    /// <summary>
    /// Passed as the third argument to DisappearAnimate for both squares.
    /// </summary>
    private int _hiddenPos = -120;
    private BrumeSquareTextured _bstLo;
    private BrumeSquareTextured _bstHi;

    private BrumeTexture _txLo;
    private BrumeTexture _txHi;
    private QuizForm _engine;
    public BrumeSquareTextured Mesh1
    {
      get { return _bstLo; }
    }
    public BrumeSquareTextured Mesh2
    {
      get { return _bstHi; }
    }
    /// <summary>
    /// Only true has an effect; assigning false leaves both squares' render states as they are.
    /// </summary>
    public bool Lighted
    {
      set
      {
        if (value)
        {
          _bstLo.RenderStates.AmbientLight = Color.Black;
          _bstLo.RenderStates.Lighted = true;

          _bstHi.RenderStates.AmbientLight = Color.Black;
          _bstHi.RenderStates.Lighted = true;
        }
      }
    }
    /// <summary>
    /// The getter reads the low square only, and the setter moves both squares.
    /// </summary>
    public float Y
    {
      get { return _bstLo.Pos.Y; }
      set
      {
        _bstLo.Pos.Y = value;
        _bstHi.Pos.Y = value;
      }
    }
    public void Disappear()
    {
      ScreenHelpers.DisappearAnimate(_bstLo, 0, HiddenPos, 1.2f);
      ScreenHelpers.DisappearAnimate(_bstHi, 0, HiddenPos, 1.2f);
    }
    public float X
    {
      get { return _bstLo.Pos.X; }
      set
      {
        _bstLo.Pos.X = value;
        _bstHi.Pos.X = value;
      }
    }
    /// <summary>
    /// Hit area in unscaled pixels, from the constructor's x and y and the low texture's scaled
    /// size; moving the squares through X or Y does not update it.
    /// </summary>
    private Rectangle _rect;
    private TransparancyController _trpControllerLo;
    private TransparancyController _trpControllerHi;
    /// <summary>
    /// The high square's position after Init; Show restores both squares to _y.
    /// </summary>
    private float _x;
    private float _y;

    public Button(string txLo, string txHi, int x, int y)
    {
      Init(txLo, txHi, x, y, 1);
    }

    public Button(string txLo, string txHi, int x, int y, float scale)
    {
      Init(txLo, txHi, x, y, scale);
    }

    /// <summary>
    /// Positions are centred: with x = 100, a 64-pixel-wide texture and scale 1, XSize is 64 and
    /// Pos.X becomes HUDX(132), so x and y address the top-left corner.
    /// </summary>
    private void Init(string txLo, string txHi, int x, int y, float scale)
    {
      _engine = QuizForm.Engine;
      _engine.RegisterListener(this);
      // If loading the sound fails, the error is only logged and the button is still built.
      try
      {
        SoundManager.Instance.LoadWav("click", "click.wav");
      }
      catch (Exception e)
      {
        BrumeLog.error(this, e.ToString());
      }

      _txLo = (BrumeTexture)_engine.GetTexture(txLo + ".png", 1);
      _txHi = (BrumeTexture)_engine.GetTexture(txHi + ".png", 1);

      _bstLo = new BrumeSquareTextured(_engine, System.Guid.NewGuid().ToString());
      _bstLo.RenderStates.Texture[0] = _txLo;

      _bstLo.RenderStates.Perspective = BrumeRenderParams.NoLoad;

      _bstLo.RenderStates.UseOwnAmbientLight = true;
      _bstLo.RenderStates.AmbientLight = Color.White;
      _bstLo.HasGlobalSize = false;
      _bstLo.XSize = _txLo.TextureWidth * scale;
      _bstLo.YSize = _txLo.TextureHeight * scale;

      _bstLo.Pos.X = (float)_engine.HUDX(x + (int)(_bstLo.XSize / 2f));
      _bstLo.Pos.Y = (float)_engine.HUDY(y + (int)(_bstLo.YSize / 2f));

      _bstHi = new BrumeSquareTextured(_engine, System.Guid.NewGuid().ToString());
      _bstHi.RenderStates.Texture[0] = _txHi;
      _bstHi.RenderStates.Perspective = BrumeRenderParams.NoLoad;
      _bstHi.RenderStates.UseOwnAmbientLight = true;
      _bstHi.RenderStates.AmbientLight = Color.White;
      _bstHi.HasGlobalSize = false;
      _bstHi.XSize = _txHi.TextureWidth * scale;
      _bstHi.YSize = _txHi.TextureHeight * scale;

      _bstHi.Pos.X = (float)_engine.HUDX(x + (int)(_bstHi.XSize / 2f));
      _bstHi.Pos.Y = (float)_engine.HUDY(y + (int)(_bstHi.YSize / 2f));
      _bstHi.Pos.Z += 0.1f;

      // Hit-testing uses the low texture's dimensions even if the high texture differs in size.
      _rect = new Rectangle(x, y, (int)(_txLo.TextureWidth * scale), (int)(_txLo.TextureHeight * scale));

      // The low square is set to fade out and the high square to fade in over 500 ms; Reset on
      // both is the same call used when the mouse leaves.
      _trpControllerLo = new TransparancyController(_bstLo);
      _trpControllerLo.Time = 500f;
      _trpControllerLo.Transparancy = 255;
      _trpControllerLo.FadeType = TransparancyController.FadeinOutType.fadeOut;

      _trpControllerHi = new TransparancyController(_bstHi);
      _trpControllerHi.Time = 500f;
      _trpControllerHi.Transparancy = 255;
      _trpControllerHi.FadeType = TransparancyController.FadeinOutType.fadeIn;
      _trpControllerHi.Reset();
      _trpControllerLo.Reset();

      _x = _bstHi.Pos.X;
      _y = _bstHi.Pos.Y;

      // Called only after all render states and sizes are set.
      _engine.InitObject(_bstLo);
      _engine.InitObject(_bstHi);
    }

    public void MoveScene(float fElapsedTime)
    {
      _trpControllerLo.MoveScene(fElapsedTime);
      _trpControllerHi.MoveScene(fElapsedTime);
    }

    /// <summary>
    /// Calls Start like a mouse entry but leaves _bHasMouse unchanged, so the next RenderScene with
    /// the mouse outside does not reset it.
    /// </summary>
    public void ForceHighlight()
    {
      _trpControllerHi.Start();
      _trpControllerLo.Start();
    }

    public void ForceReset()
    {
      _trpControllerHi.Reset();
      _trpControllerLo.Reset();
    }
    /// <summary>
    /// Makes Start and Reset fire only on entry and exit transitions, not on every frame the mouse
    /// stays inside or outside.
    /// </summary>
    private bool _bHasMouse = false;
    public void RenderScene()
    {
      if (ScaledRect().Contains(_engine.MousePointUnscaled))
      {
        if (!_bHasMouse)
        {
          _trpControllerHi.Start();
          _trpControllerLo.Start();
        }
        _bHasMouse = true;
      }
      else
      {
        if (_bHasMouse)
        {
          _trpControllerHi.Reset();
          _trpControllerLo.Reset();
        }
        _bHasMouse = false;
      }
    }
    private Rectangle ScaledRect()
    {
      return _rect;
    }
    public void Hide()
    {
      // Parks both squares at Y 2000 without touching _rect, so hit-testing stays at the original
      // spot.
      _bstLo.Pos.Y = 2000;
      _bstHi.Pos.Y = 2000;
    }
    public void Show()
    {
      _bstLo.Pos.Y = _y;
      _bstHi.Pos.Y = _y;
    }
    public void OnMouseUp(MouseEventArgs e)
    {
      if (ScaledRect().Contains(_engine.MousePointUnscaled))
      {
        // A failed click sound is logged, and Click is still raised afterwards.
        try
        {
          SoundManager.Instance.PlayWav("click", BrumeSoundParams.NoPause);
        }
        catch (Exception ex)
        {
          BrumeLog.error(this, ex.ToString());
        }
        if (Click != null)
        {
          Click();
        }
      }
    }

    public void OnMouseDown(MouseEventArgs e)
    {
    }

    public void OnMouseMove(MouseEventArgs e)
    {
    }

    /// <summary>
    /// Each texture is removed from the engine's texture table by name before it is disposed; an
    /// exception is logged and skips the remaining steps.
    /// </summary>
    public void Dispose()
    {
      try
      {
        QuizForm.Engine.UnregisterListener(this);
        _bstLo.Destroy();
        _bstHi.Destroy();

        _engine.Textures.Remove(_txLo.Name);
        _txLo.Dispose();

        _engine.Textures.Remove(_txHi.Name);
        _txHi.Dispose();
      }
      catch (Exception ex)
      {
        BrumeLog.error(this, ex.ToString());
      }
    }
  }
}
