/*
 * Builds and animates the textured engine objects the screens use: edge strips, HUD quads, a
 * rotating room sphere, video quads and full-screen backgrounds. Each factory names its object
 * through ObjectName.Unique, fills in render states and size, and passes it to engine.InitObject.
 * AddStripText then paints text into a new texture and attaches it to a strip that already exists.
 * Several helpers read QuizForm.Engine instead of taking an engine argument, so that static engine
 * must be set before they run. HUD placement converts pixel positions through engine.HUDX and HUDY
 * and passes the centre of the quad, not its corner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.IO;

using Brume;

namespace torsaNix.Helpers
{
  class ScreenHelpers
  {
    public enum StripLocation { Top, Bottom };

    public enum ScreenRatioEnum
    {
      Ratio4_3 = 0,
      Ratio16_9 = 1,
      Ratio16_10 = 2,
    }

    /// <summary>
    /// Classifies the display by height divided by width, testing thresholds from the tallest down.
    /// 1024x768 gives 0.75 and Ratio4_3, 1280x800 gives 0.625 and Ratio16_10, and 1920x1080 gives
    /// 0.5625 and Ratio16_9. Anything flatter than 0.55, such as 2560x1080 at about 0.42, also
    /// falls through to Ratio4_3.
    /// </summary>
    public static ScreenRatioEnum GetScreenRatio( Brume.Brume engine )
    {
      // Both sizes are cast to float first, since integer division would give 0 for every
      // landscape screen.
      float ratio = (float) engine.BrumeHeight / (float) engine.BrumeWidth;


      if( ratio >= 0.74f )
      {
        return ScreenRatioEnum.Ratio4_3;
      }
      else if( ratio >= 0.62f )
      {
        return ScreenRatioEnum.Ratio16_10;
      }
      else if (ratio >= 0.55f)
      {
        return ScreenRatioEnum.Ratio16_9;
      }
      else
      {
        return ScreenRatioEnum.Ratio4_3;
      }
    }
    /// <summary>
    /// Convenience overloads that forward to CreateStrip with a fixed location; the ones without a
    /// transparency argument pass 255.
    /// </summary>
    public static BrumeSquareTextured CreateTopStrip( Brume.Brume engine, string name )
    {
      return CreateStrip( engine, name, 255, ScreenHelpers.StripLocation.Top );
    }
    public static BrumeSquareTextured CreateTopStrip(Brume.Brume engine, string name, byte transparency)
    {
      return CreateStrip(engine, name, transparency, ScreenHelpers.StripLocation.Top);
    }

    public static BrumeSquareTextured CreateBottomStrip( Brume.Brume engine, string name, byte transparency )
    {
      return CreateStrip( engine, name, transparency, ScreenHelpers.StripLocation.Bottom );
    }

    public static BrumeSquareTextured CreateBottomStrip( Brume.Brume engine, string name )
    {
      return CreateStrip( engine, name, 255, ScreenHelpers.StripLocation.Bottom );
    }

    // Creates a strip on the top or bottom of the screen
    public static BrumeSquareTextured CreateStrip( Brume.Brume engine, string name, byte transparency, StripLocation location )
    {
      // posy is the pixel row of the strip's outer edge: the screen height for a bottom strip, and
      // the scaled texture height for a top strip. The strip is then centred half its height
      // inside that edge.
      int posy = engine.BrumeHeight;

      BrumeSquareTextured strip = new BrumeSquareTextured( engine, ObjectName.Unique( "strip" ) );
      // The caller's texture name is loaded here, and its pixel size decides both the stretch
      // factor and the strip height.
      BrumeTexture tex = engine.GetTexture( name, 1 );

      if( location == StripLocation.Top )
      {
        posy = tex.TextureHeight;
      }

      strip.RenderStates.Texture[ 0 ] = tex;
      strip.RenderStates.Perspective = BrumeRenderParams.Perspective;
      strip.RenderStates.AlphaBlending = BrumeRenderParams.TransparencyAlpha;
      strip.RenderStates.UseOwnAmbientLight = true;
      strip.RenderStates.AmbientLight = Color.White;
      strip.RenderStates.Lighted = false;

      // This factor stretches the texture across the full screen width, and it is applied to the
      // height too so the artwork keeps its aspect. A 512x64 texture on a 1024-wide screen gives
      // factor 2, YSize 129 and, for a top strip, posy 128.
      float texToHUDFactor = (float) engine.BrumeWidth / (float) tex.TextureWidth;

      if( location == StripLocation.Top )
      {
        posy = (int) ( posy * texToHUDFactor );
      }

      strip.HasGlobalSize = false;
      strip.XSize = engine.BrumeWidth;
      strip.YSize = 1 + tex.TextureHeight * texToHUDFactor;
      strip.Pos.Z += 0.1f;
      strip.Pos.X = 0;

      // The int cast binds to YSize before the division, so YSize 129 gives 64. The centre row is
      // then 128 - 64 = 64 for a top strip, or the screen height minus 64 for a bottom one, which
      // puts the outer edge on the screen edge.
      strip.Pos.Y = engine.HUDY(posy - (int)strip.YSize / 2);

      engine.InitObject( strip );

      return strip;
    }

    // Scale is based on 1024 horisontal sizes.
    // HUD sizes will be in pixel sizes of 1024x768 (and 1024x768*widescreen)
    public static float ScaleFactor(Brume.Brume engine)
    {
      // A 1280-wide engine gives 1.25, so a 100-pixel size designed for 1024 becomes 125 pixels.
      return (float)engine.BrumeWidth / 1024f;
    }

    /// <summary>
    /// Default room with radius 10.
    /// </summary>
    public static BrumeSphereTextured CreateRoom()
    {
      return CreateRoom(10);
    }

    public static BrumeSphereTextured CreateRoom(float radius)
    {
      // Uses the static QuizForm.Engine, so that engine must exist before any screen builds a
      // room.
      Brume.Brume engine = QuizForm.Engine;

      BrumeSphereTextured sphere = new BrumeSphereTextured(engine, ObjectName.Unique("room"), radius, 20, 20);
      sphere.RenderStates.UseOwnAmbientLight = true;
      sphere.RenderStates.AmbientLight = Color.DarkGray;

      engine.InitObject(sphere);

      sphere.RenderStates.Texture[0] = engine.GetTexture("room.jpg", 1);
      sphere.RenderStates.Culling = BrumeRenderParams.CullClockWise;

      // The animation turns the sphere once about the Y axis every 60 time units and loops. A key
      // pair of 0 and 2π alone would describe equal start and end orientations, so the π key at
      // time 30 fixes the halfway pose.
      BrumeAnimation anim = new BrumeAnimation();

      anim.Name = "move room";
      anim.TotalTime = 60;
      anim.AnimatedElements = new BrumeAnimatedElement[1];
      // The animated element is tied to the sphere through the sphere's unique name.
      anim.AnimatedElements[0].Name = sphere.Name;

      anim.AnimatedElements[0].RotationKeys = new BrumeRotationKey[3];
      anim.AnimatedElements[0].RotationKeys[0].Time = 0;
      anim.AnimatedElements[0].RotationKeys[0].Rotation = BrumeQuaternion.Identity;
      anim.AnimatedElements[0].RotationKeys[1].Time = anim.TotalTime / 2;
      anim.AnimatedElements[0].RotationKeys[1].Rotation =
        BrumeQuaternion.RotationAxis(
        new BrumeVector(0.0f, 1.0f, 0.0f),
        ((float)Math.PI));
      anim.AnimatedElements[0].RotationKeys[2].Time = anim.TotalTime;
      anim.AnimatedElements[0].RotationKeys[2].Rotation =
        BrumeQuaternion.RotationAxis(
        new BrumeVector(0.0f, 1.0f, 0.0f),
        ((float)Math.PI) * 2.0f);

      sphere.Animation = anim;
      sphere.AnimationStates.PlayMode = BrumeAnimationParams.NormalLoop;

      return sphere;
    }

    /// <summary>
    /// Same as AddStripText, but the font family, size, line and fill colours and line width come
    /// from the welcome screen skin held by SkinManager.Instance.
    /// </summary>
    public static void AddSkinnedStripText(string title, BrumeSquareTextured strip, int offsetLeft, int offsetRight, System.Drawing.Bitmap textureBitmap,
      int logicalHeight, bool addhIndicator)
    {
      WelcomeScreenSkin skin = SkinManager.Instance.WelcomeScreenSkin;
      AddStripText(title, strip, skin.FontFamily, skin.FontSize, skin.LineColor, skin.FillColor, skin.LineWidth, offsetLeft, offsetRight, textureBitmap, logicalHeight,
        addhIndicator);
    }

    /// <summary>
    /// Paints an outlined title, and optionally the edition label, into a new ARGB texture the size
    /// of the strip, then attaches that texture to the strip. title must not be null; an empty
    /// title skips the title block.
    /// </summary>
    public static void AddStripText(string title, BrumeSquareTextured strip, string fontfamily, int fontSize, System.Drawing.Color lineColor, System.Drawing.Color fillColor,
      int lineWidth,
      int offsetLeft, int offsetRight, System.Drawing.Bitmap textureBitmap, int logicalHeight, bool addhIndicator)
    {
      Brume.Brume engine = QuizForm.Engine;

      BrumeTexture _textureStripText;

      // The strip's XSize and YSize are truncated to whole pixels for the texture, so the strip
      // must already be sized, as CreateStrip does.
      _textureStripText = new BrumeTexture( engine, ObjectName.Unique( "striptext" ),(int)strip.XSize, (int)strip.YSize, 1, BrumeTextureParams.ARGB8888 );

      System.Drawing.Graphics g = _textureStripText.GetGraphics();
      g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

      if (textureBitmap != null)
      {
        // A supplied bitmap is stretched over the whole texture first, so the text lands on top of
        // it.
        g.DrawImage(textureBitmap, 0, 0, (int)strip.XSize, (int)strip.YSize);
      }

      System.Drawing.FontFamily font = null;
      // If the requested family cannot be constructed, the FontFamily constructor throws and Arial
      // is used instead.
      try
      {
        font = new System.Drawing.FontFamily(fontfamily);
      }
      catch
      {
        font = new System.Drawing.FontFamily("Arial");
      }

      // *** Title ***
      System.Drawing.RectangleF size;
      // GenericTypographic drops the padding GDI+ normally adds around measured text. Centred
      // alignment is used for both the measuring path and the drawn path.
      System.Drawing.StringFormat sf = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
      sf.Alignment = System.Drawing.StringAlignment.Center;
      sf.LineAlignment = System.Drawing.StringAlignment.Center;

      if (title.Length > 0)
      {
        using (System.Drawing.Drawing2D.GraphicsPath path2 = new System.Drawing.Drawing2D.GraphicsPath())
        {
          // Measures the upper-case title laid out at the origin. Those bounds size the box used
          // below, while the drawn text keeps its original case.
          path2.AddString(title.ToUpper(), font, (int)System.Drawing.FontStyle.Regular, (float)fontSize, new System.Drawing.Point(0, 0), sf);
          size = path2.GetBounds();
        }

        // The title is centred in the bottom logicalHeight rows and in the width to the right of
        // offsetLeft. For a 1024x129 texture with logicalHeight 100, offsetLeft 100 and text
        // 300x40, topOffset is 29, title_x is 312 and title_y is 59. The box then starts at x 412,
        // and its centre 562 lies midway between 100 and 1024.
        int topOffset = _textureStripText.TextureHeight - logicalHeight;
        int title_x = (_textureStripText.TextureWidth - offsetLeft - (int)size.Width) / 2;
        int title_y = (topOffset + _textureStripText.TextureHeight - (int)(size.Height)) / 2;
        // The position is clamped to at least 0, and the box size to at most the texture size.
        System.Drawing.Rectangle RectContainer =
          new System.Drawing.Rectangle(Math.Max(offsetLeft + title_x, 0), Math.Max(title_y, 0), Math.Min((int)(size.Width), _textureStripText.TextureWidth), Math.Min((int)(size.Height), _textureStripText.TextureHeight));
        // Inflate grows the box by 16 pixels on every side and keeps its centre. It happens only
        // when neither dimension equals the full texture size.
        if (RectContainer.Width != _textureStripText.TextureWidth && RectContainer.Height != _textureStripText.TextureHeight)
        {
          RectContainer.Inflate(16, 16);
        }

        using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
        {
          // Centred alignment lays the title in the middle of the box. The outline is drawn first
          // and the fill second, so the fill covers the inner half of the stroke and leaves about
          // half of lineWidth as a border outside the glyphs.
          path.AddString(title, font, (int)System.Drawing.FontStyle.Regular, (float)fontSize, RectContainer, sf);

          using (System.Drawing.Pen myPen = new System.Drawing.Pen(lineColor, lineWidth))
          {
            g.DrawPath(myPen, path);
            using (System.Drawing.SolidBrush myBrush = new System.Drawing.SolidBrush(fillColor))
            {
              g.FillPath(myBrush, path);
            }
          }
        }
      }
      // *** / Title ***

      // *** h Indicator ***
      using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
      {
        if (addhIndicator)
        {
          // Fixed size-25 label in a 300x60 box along the bottom edge, starting 40 pixels left of
          // the texture, outlined and filled like the title.
          path.AddString("Home Edition", font, (int)System.Drawing.FontStyle.Regular, 25, new System.Drawing.Rectangle(-40, _textureStripText.TextureHeight - 60, 300, 60), sf);
          using (System.Drawing.Pen myPen = new System.Drawing.Pen(lineColor, lineWidth))
          {
            g.DrawPath(myPen, path);
            using (System.Drawing.SolidBrush myBrush = new System.Drawing.SolidBrush(fillColor))
            {
              g.FillPath(myBrush, path);
            }
          }
        }
      }
      // *** / h Indicator ***
      _textureStripText.ReleaseGraphics();

      // Without a background bitmap, the text goes on stage 1 and is combined with the stage 0
      // result through Modulate4x, so the strip's own texture stays underneath. With a bitmap, the
      // bitmap is already painted in and the text texture replaces stage 0.
      if (textureBitmap == null)
      {
        strip.RenderStates.Texture[1] = _textureStripText;
        strip.RenderStates.TextureStates[1].ColorArg2 = BrumeTextureParams.TextureCurrent;
        strip.RenderStates.TextureStates[1].ColorOperation = BrumeTextureParams.Modulate4x;
      }
      else
      {
        strip.RenderStates.Texture[0] = _textureStripText;
      }
    }

    /// <summary>
    /// Places an image as a HUD quad whose top-left corner is at pixel (x, y); -1 for w and h means
    /// the size comes from the texture. If the texture cannot be loaded, the quad is destroyed and
    /// null is returned, so callers must check for null.
    /// </summary>
    public static BrumeSquareTextured CreateHUDTexture(Brume.Brume engine, int x, int y, int w, int h, string textureFile, byte transparancy)
    {
      BrumeSquareTextured hudTexture = new BrumeSquareTextured(engine, ObjectName.Unique("hud"));

      string dirName = System.IO.Path.GetDirectoryName(textureFile);
      string fileName = System.IO.Path.GetFileName(textureFile);
      // A directory part is registered with the file manager so that GetTexture can find the image
      // by its bare file name.
      if (dirName.Length > 0)
      {
        Brume.BrumeFileManager.AddDirForTextures(dirName);
      }

      BrumeTexture texture = null;

      try
      {
        texture = engine.GetTexture(fileName, 1);
      }
      catch (Exception)
      {
        engine.DestroyObject(hudTexture);

        return null;
      }

      hudTexture.RenderStates.Texture[0] = texture;

      hudTexture.RenderStates.Perspective = BrumeRenderParams.Perspective;
      hudTexture.RenderStates.AlphaBlending = BrumeRenderParams.TransparencyAlpha;
      hudTexture.RenderStates.UseOwnAmbientLight = true;
      hudTexture.RenderStates.AmbientLight = Color.White; 

      hudTexture.HasGlobalSize = false;

      // For a 256x128 texture with w -1 and h 64, fac is 0.5 and XSize is 128, which keeps the
      // aspect. With both -1 the quad is 256x128; with both given, the sizes are used as passed.
      if (w == -1 && h == -1)
      {
        hudTexture.XSize = texture.TextureWidth;
        hudTexture.YSize = texture.TextureHeight;
      }
      else
      {
        hudTexture.YSize = h;

        if (w == -1)
        {
          float fac = (float)h / (float)texture.TextureHeight;
          hudTexture.XSize = texture.TextureWidth * fac;
        }
        else
        {
          hudTexture.XSize = w;
        }
      }

      // HUDX and HUDY receive the centre point: for example, x 10 with XSize 128 passes 74.
      hudTexture.Pos.X = engine.HUDX(x + (int)(hudTexture.XSize / 2));
      hudTexture.Pos.Y = engine.HUDY(y + (int)(hudTexture.YSize / 2));

      // Each quad gets a fresh GUID-named material that carries its transparency byte.
      BrumeMaterial mat = new BrumeMaterial(engine, System.Guid.NewGuid().ToString());
      mat.SetGlobalTransparency(transparancy);
      hudTexture.RenderStates.material = mat;
      
      engine.InitObject(hudTexture);

      return hudTexture;
    }

    // *** Video Screen ***
    public static void CreateVideo(Brume.Brume engine, String aviName, bool hudPositioning, float xpos, float ypos, float zpos, ref BrumeVideoTexture video, ref BrumeSquareTextured screen, int width = 0, int height = 0, long length = 0)
    {
      // video and screen are returned through ref. width, height and length default to 0 and go
      // straight to BrumeVideo.GetTexture, together with the DebugVF command-line switch.
      video = BrumeVideo.GetTexture(aviName, width, height, length, CommandLineOptions.DebugVF);
      video.PlayContinuous = true;
      screen = new BrumeSquareTextured(engine, ObjectName.Unique("video"));
      screen.RenderStates.Lighted = false;
      screen.RenderStates.UseOwnAmbientLight = true;
      screen.RenderStates.AmbientLight = Color.White;

      // hudPositioning only changes the Perspective render state. The position arguments are used
      // as given and are not converted with HUDX or HUDY.
      if(hudPositioning)
      {
        screen.RenderStates.Perspective = BrumeRenderParams.Perspective;
      }
      screen.RenderStates.Texture[0] = video;
      screen.RenderStates.UseOwnAmbientLight = true;
      screen.HasGlobalSize = false;      
      // The quad takes the video texture's pixel size.
      screen.XSize = video.TextureWidth;
      screen.YSize = video.TextureHeight;
      screen.Pos.Y = ypos;
      screen.Pos.X = xpos;
      screen.Pos.Z = zpos;
      engine.InitObject(screen);
    }   
    /// <summary>
    /// Scale runs from (0,0,0) at time 0 to (X, Y, Z) at time, played in Forward mode. To end at
    /// normal size, pass the object's usual scale, such as 1, 1, 1.
    /// </summary>
    public static void ShowFromNothingAnimate(BrumeSquareTextured _texture, float X, float Y, float Z, double time)
    {
      Brume.Brume engine = QuizForm.Engine;
     
      engine.InitObject(_texture);

      BrumeAnimation anim = new BrumeAnimation();

      anim.Name = "show mesh";
      anim.TotalTime = time;
      anim.AnimatedElements = new BrumeAnimatedElement[1];
      anim.AnimatedElements[0].Name = _texture.Name;

      anim.AnimatedElements[0].ScaleKeys = new BrumeScaleKey[2];
      anim.AnimatedElements[0].ScaleKeys[0].Time = 0;
      anim.AnimatedElements[0].ScaleKeys[0].Scale = new BrumeVector(0,0,0);
      anim.AnimatedElements[0].ScaleKeys[1].Time = anim.TotalTime;
      anim.AnimatedElements[0].ScaleKeys[1].Scale = new BrumeVector(X, Y, Z);

      _texture.Animation = anim;
      _texture.AnimationStates.PlayMode = BrumeAnimationParams.Forward;
    }
    /// <summary>
    /// Mirror of ShowFromNothingAnimate: scale runs from (X, Y, Z) down to zero over time, under
    /// the same animation name.
    /// </summary>
    public static void ShowToNothingAnimate(BrumeSquareTextured _texture, float X, float Y, float Z, double time)
    {
      Brume.Brume engine = QuizForm.Engine;
      
      engine.InitObject(_texture);

      BrumeAnimation anim = new BrumeAnimation();

      anim.Name = "show mesh";
      anim.TotalTime = time;
      anim.AnimatedElements = new BrumeAnimatedElement[1];
      anim.AnimatedElements[0].Name = _texture.Name;

      anim.AnimatedElements[0].ScaleKeys = new BrumeScaleKey[2];
      anim.AnimatedElements[0].ScaleKeys[0].Time = 0;
      anim.AnimatedElements[0].ScaleKeys[0].Scale = new BrumeVector(X, Y, Z); 
      anim.AnimatedElements[0].ScaleKeys[1].Time = anim.TotalTime;
      anim.AnimatedElements[0].ScaleKeys[1].Scale = new BrumeVector(0, 0, 0);

      _texture.Animation = anim;
      _texture.AnimationStates.PlayMode = BrumeAnimationParams.Forward;
    }
    /// <summary>
    /// Slides the object from its current position by (deltaX, deltaY) over time and keeps Z; for
    /// example, Y 5 with deltaY -10 ends at Y -5. The start position is read when this is called,
    /// and the animation is also returned to the caller.
    /// </summary>
    public static BrumeAnimation DisappearAnimate(BrumeSquareTextured _texture, float deltaX, float deltaY, double time)
    {
      Brume.Brume engine = QuizForm.Engine;

      engine.InitObject(_texture);

      BrumeAnimation anim = new BrumeAnimation();

      anim.Name = "move strip";
      anim.TotalTime = time;
      anim.AnimatedElements = new BrumeAnimatedElement[1];
      anim.AnimatedElements[0].Name = _texture.Name;

      anim.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[2];
      anim.AnimatedElements[0].TranslationKeys[0].Time = 0;
      anim.AnimatedElements[0].TranslationKeys[0].Translation = _texture.Pos;
      anim.AnimatedElements[0].TranslationKeys[1].Time = anim.TotalTime;
      float newy = _texture.Pos.Y + deltaY;
      float newx = _texture.Pos.X + deltaX;
      anim.AnimatedElements[0].TranslationKeys[1].Translation = new BrumeVector( newx, newy, _texture.Pos.Z );

      _texture.Animation = anim;
      _texture.AnimationStates.PlayMode = BrumeAnimationParams.Forward;

      return anim;
    }
    /// <summary>
    /// A 1x1 square is sized to the engine's pixel dimensions and centred by passing half of each
    /// to HUDX and HUDY, so a 1024x768 screen passes 512 and 384.
    /// </summary>
    public static BrumeSquareTextured CreateFullScreenHUD(Brume.Brume engine)
    {
      BrumeSquareTextured _texture = new BrumeSquareTextured(engine, ObjectName.Unique("fshud"), 1, 1);
      _texture.HasGlobalSize = false;
      _texture.Pos.X = 0.0f;
      _texture.Pos.Z = 0.0f;
      _texture.Pos.Y = 0.0f;
      _texture.ForcedVisibility = true;
      _texture.RenderStates.UseOwnAmbientLight = true;
      _texture.RenderStates.AmbientLight = Color.White; 
      _texture.RenderStates.AlphaBlending = BrumeRenderParams.TransparencyAlpha;
      _texture.RenderStates.Perspective = BrumeRenderParams.Perspective;
      _texture.XSize = (float)engine.BrumeWidth;
      _texture.YSize = (float)engine.BrumeHeight;
      _texture.Pos.X = engine.HUDX((int)(_texture.XSize / 2.0f));
      _texture.Pos.Y = engine.HUDY((int)(_texture.YSize / 2.0f));
      engine.InitObject(_texture);
      return _texture;
    }
    /// <summary>
    /// Same setup as CreateFullScreenHUD, but with a caller-chosen size. The position stays at the
    /// raw origin instead of going through HUDX and HUDY.
    /// </summary>
    public static BrumeSquareTextured CreateHUD(Brume.Brume engine, float width, float height)
    {
      BrumeSquareTextured _texture = new BrumeSquareTextured(engine, ObjectName.Unique("hud"), 1, 1);
      _texture.HasGlobalSize = false;
      _texture.Pos.X = 0.0f;
      _texture.Pos.Z = 0.0f;
      _texture.Pos.Y = 0.0f;
      _texture.ForcedVisibility = true;
      _texture.RenderStates.UseOwnAmbientLight = true;
      _texture.RenderStates.AmbientLight = Color.White; 
      _texture.RenderStates.AlphaBlending = BrumeRenderParams.TransparencyAlpha;
      _texture.RenderStates.Perspective = BrumeRenderParams.Perspective;
      _texture.XSize = width;
      _texture.YSize = height;
      _texture.Pos.X = 0.0f;
      _texture.Pos.Y = 0.0f;
      engine.InitObject(_texture);
      return _texture;
    }

    // Creates a square full screen textured background
    public static BrumeSquareTextured CreateFullScreenBackground(Brume.Brume engine, string file)
    {
      BrumeSquareTextured _texture = new BrumeSquareTextured(engine, ObjectName.Unique(), 1, 1);

      BrumeTexture texture = null;
      try
      {
        // The directory is added only if it exists, and it is removed again after a successful
        // load, so the texture search path ends as it began.
        string dirname = System.IO.Path.GetDirectoryName(file);
        bool hasDir = !System.String.IsNullOrEmpty(dirname) && System.IO.Directory.Exists(dirname);
        
        if (hasDir)
          BrumeFileManager.AddDirForTextures(System.IO.Path.GetDirectoryName(file));

        texture = engine.GetTexture(System.IO.Path.GetFileName(file), 1, false);

        if (hasDir)
          BrumeFileManager.RemoveDirForTextures(System.IO.Path.GetDirectoryName(file));
      }
      catch (Exception ex)
      {
        // Any load failure yields a screen-sized placeholder texture with the warning and the
        // exception message drawn in white, so the screen still gets a background.
        texture = new BrumeTexture(engine, ObjectName.Unique("fsbkg"), engine.BrumeWidth, engine.BrumeHeight, 1, BrumeTextureParams.ARGB8888);
        using (Graphics g = texture.GetGraphics())
        {
          g.DrawString(string.Format("Warning: could not load background image '{0}'\nReason:\n{1}", file, ex.Message),
            FontHelper.CreateArial(30), System.Drawing.Brushes.White, new PointF(10, 100));
          texture.ReleaseGraphics();
        }
      }

      _texture.RenderStates.Texture[0] = texture;
      _texture.RenderStates.UseOwnAmbientLight = true;
      _texture.RenderStates.AmbientLight = System .Drawing .Color .White;

      // The width bands match GetScreenRatio: 82 for 4:3 and for anything flatter than 0.55, 98.2
      // for 16:10, and 109 for 16:9. The height is the width times the ratio, so 1920x1080 gives
      // 109 by about 61.31.
      float ratio = (float)engine.BrumeHeight / (float)engine.BrumeWidth;
      float origxsize = 82.0f;
      
      if (ratio >= 0.74f)
      {
        origxsize = 82;        
      }
      else if (ratio >= 0.62f)
      {
        origxsize = 98.20f;
      }
      else if (ratio >= 0.55f)
      {
        origxsize = 109;        
      }      
    
      _texture.HasGlobalSize = false;
      _texture.XSize = origxsize;
      _texture.YSize = _texture.XSize * ratio;
      // The quad stays in world space at Z 70 and is not placed in HUD coordinates.
      _texture.Pos.Z = 70;

      engine.InitObject(_texture);

      return _texture;
    }
  }
}
