/*
 * Shows an AVI video as a texture on a square mesh attached to a slide, and plays the question's
 * sound track alongside it. Create loads the texture and sound, then sizes and positions the mesh,
 * either to fill the screen or to match the question's video rectangle. Play, Pause, Continue and
 * Stop control the texture and sound together, and CloseVideo releases both while keeping the mesh
 * for reuse. The IMovieScreen members forward to these methods, using the question stored by the
 * interface Create for the parameterless Play.
 */
using System;
using System.Collections.Generic;
using Brume;
using System.IO;
using System.Drawing;
using IQLib;


namespace torsaNix.Meshes
{
  class AviMovieScreen : IDisposable , IMovieScreen
  {
      public BrumeSquareTextured Mesh
      {
          get { return _movieScreen; }
      }

      public bool Created
      {
          get { return (_movieScreen != null); }
      }

      public bool Open
      {
          get { return _videoTexture != null; }
      }

      public float XPos
      {
          // Reads and writes the mesh directly, so Create must have built the mesh first.
          get { return _movieScreen.Pos.X; }
          set { _movieScreen.Pos.X = value; }
      }


      /// <summary>
      /// Null when no video is loaded. Open, IsPaused and IsStopped test this field, and each
      /// control method does nothing while it is null.
      /// </summary>
      private BrumeAviVideoTexture _videoTexture;
      /// <summary>
      /// Created once on the first successful Create and kept after CloseVideo, so later Create
      /// calls reuse the same mesh.
      /// </summary>
      private BrumeSquareTextured _movieScreen;
      private QX3SoundItem _videoSound;
      private QuizForm _engine;


      
      
      public event VideoStopHandler OnStop;
     

      public AviMovieScreen()
      {
          _engine = QuizForm.Engine;
          
      }

      public void Create(string filename,Question question, BrumeSquareTextured slide)
      {

          try
          {
           
              // Only the file name part of the path is passed to the texture, not the directory.
              _videoTexture = new BrumeAviVideoTexture(_engine, System.IO.Path.GetFileName(filename));
              _videoSound=new QX3SoundItem(question,null);
                  
          }
          catch (Exception exc)
          {
              // If loading fails, the error is logged and Create returns before any mesh work, so
              // Created and Open keep their earlier values.
              BrumeLog.error(this, exc.ToString());
              return;
          }

          bool newMesh = false;
          // Only a new mesh is added to the slide and initialized at the end, so reusing the mesh
          // never adds it to the slide twice.
          if (_movieScreen == null)
          {
              _movieScreen = new BrumeSquareTextured(_engine, Guid.NewGuid().ToString());
              _movieScreen.HasGlobalSize = false;
              newMesh = true;
          }

          _movieScreen.RenderStates.Lighted = false;
          _movieScreen.RenderStates.UseOwnAmbientLight = true;
          _movieScreen.RenderStates.AmbientLight = Color.White;
          _movieScreen.RenderStates.Texture[0] = _videoTexture;
          _movieScreen.XSize = 0.36f;
          // Base size: width 0.36, height from the texture's aspect and then stretched by the
          // engine's aspect. For a 640x480 texture on a 1280x720 engine, YSize is 0.36 * 0.75 =
          // 0.27, then 0.27 * 1.778 ≈ 0.48.
          _movieScreen.YSize =0.36f * ((float)_videoTexture.TextureHeight / (float)_videoTexture.TextureWidth); //video ausmaße
          float aspect = (float)_engine.BrumeWidth / (float)_engine.BrumeHeight; // bildaspect engine
          _movieScreen.YSize *= aspect; //für quadrate screens

          // Full-screen mode overwrites the base size. When the engine is wider than the video,
          // the height is fixed and the width shrinks. For a 4:3 video on a 16:9 engine the ratio
          // is 1.778 / 1.333 ≈ 1.333, so the non-audio branch gives XSize ≈ 0.91 / 1.333 ≈ 0.683
          // and YSize 0.91.
          if (question.isFullScreenVideo())
          {
              float texVideoAspect = (float)_videoTexture.TextureWidth / (float)_videoTexture.TextureHeight;
              // Audio slides get a larger screen (1.03) centered at Y 0. Other slides use 0.91,
              // moved down by 0.04.
              if(question.Type == Slide.SlideType.AUDIO){//screen größer bei audiosslides als bei videos, dahre untschiedliche positionierung
                  _movieScreen.Pos.Y = 0f;
                  _movieScreen.Pos.X = 0f;
                  if ((aspect/texVideoAspect)>1f)
                  {
                      _movieScreen.XSize = 1.03f / (aspect / texVideoAspect); //für super-querformat videos
                      _movieScreen.YSize = 1.03f;
                  }
                  else
                  {
                      _movieScreen.XSize = 1.03f;
                      _movieScreen.YSize = ((aspect / texVideoAspect)) * 1.03f;
                  }
              }
                else{
                  _movieScreen.Pos.Y = -0.04f;
                  _movieScreen.Pos.X = 0f;
                  if ((aspect/texVideoAspect)>1f)
                  {

                      _movieScreen.XSize = 0.91f / (aspect / texVideoAspect);
                      _movieScreen.YSize = 0.91f;
                  }
                  else
                  {
                      _movieScreen.XSize = 0.91f;
                      _movieScreen.YSize = ((aspect / texVideoAspect))*0.91f;
                  }
                
              }

              
              

          }
          else
          {
              //position Y
              float vidTop = (float)question.Video.Rect.Top / (float)question.Rect.Height;
              float vidBottom = (float)question.Video.Rect.Bottom / (float)question.Rect.Height;
              float vidY = vidTop + (vidBottom - vidTop) / 2;
              // Together with the next line this gives Y = 0.51 minus the rectangle's vertical
              // center fraction. A rectangle centered halfway down the question gives Y 0.01.
              _movieScreen.Pos.Y = 0.47f - vidY;
              _movieScreen.Pos.Y += 0.04f;


              //position X
              float vidLeft = (float)question.Video.Rect.Left / (float)question.Rect.Width;
              float vidRight = (float)question.Video.Rect.Right / (float)question.Rect.Width;
              float vidX = vidLeft + (vidRight - vidLeft) / 2;
              // Net X is the center fraction minus 0.5, so a horizontally centered rectangle gives
              // X 0.
              _movieScreen.Pos.X = -0.37f + vidX;
              _movieScreen.Pos.X -= 0.13f;
              float texVideoAspect = (float)_videoTexture.TextureWidth / (float)_videoTexture.TextureHeight;
              float aspectVideo = (float)question.Video.Rect.Width / (float)question.Video.Rect.Height;

              // The base size is only scaled here, by one of three cases. A texture wider than the
              // rectangle is enlarged by 1.22 only when the rectangle is narrower than half the
              // question. A rectangle covering more than 0.6 of the question height is scaled by
              // (1.333 / aspect) * 1.75. Any other rectangle is scaled by its height ratio to the
              // question instead. In the last two cases, textures with an aspect of 1.6 or more
              // get an extra boost.
              if(texVideoAspect>aspectVideo)
              {//wenn video breiter als das vorgesehene video-rect
                      if (question.Video.Rect.Width < question.Rect.Width / 2)
                      {
                          _movieScreen.XSize *= 1.22f;
                          _movieScreen.YSize *= 1.22f;
                      }
              }
              else
              {
                  if ((vidBottom - vidTop) > 0.6)
                  {
                      _movieScreen.XSize *= (1.333f/aspect)* 1.75f;
                      _movieScreen.YSize *= (1.333f/aspect)* 1.75f;
                      float vidAspect= (float)_videoTexture.TextureWidth / (float)_videoTexture.TextureHeight;
                      if (vidAspect >= 1.6)
                      {
                          _movieScreen.XSize *= 1.3f;
                          _movieScreen.YSize *= 1.3f;
                      }
                  }
                  else
                  {
                      _movieScreen.XSize *= ((float)question.Rect.Height/(float)question.Video.Rect.Height) * (1.333f / aspect) * 0.72f;
                      _movieScreen.YSize *= ((float)question.Rect.Height/(float)question.Video.Rect.Height) * (1.333f / aspect) * 0.72f;
                      float vidAspect = (float)_videoTexture.TextureWidth / (float)_videoTexture.TextureHeight;
                      if (vidAspect >= 1.6) {
                          _movieScreen.XSize *= 1.25f;
                          _movieScreen.YSize *= 1.25f;
                      }

                      }
              }
             
              
          }

          // Z is set the same way in every branch.
          _movieScreen.Pos.Z = -0.03f;


          if (newMesh)
          {

              slide.AddChild(_movieScreen);

              _engine.InitObject(_movieScreen); 
          }

      }

    
      
      /// <summary>
      /// Exceptions from starting the texture or sound are logged, not thrown.
      /// </summary>
      public void Play(Question question)
      {
          try
          {
              if (_videoTexture != null)
              {
                  _videoTexture.Start();
              }
              if (question.Video != null && _videoSound != null)
              {
                  // The sound path is tried as given first. If no file exists there, it is taken
                  // as relative to the engine's external resource directory.
                  FileInfo fileInfo=new FileInfo(question.Video.TempDirPath);
                  if (fileInfo.Exists)
                  {
                      _videoSound.PlaySound(question.Video.TempDirPath, true);
                  }
                  else
                  {
                      string combinedPath=Path.Combine(QuizForm.Engine.ExternalResourceDir,question.Video.TempDirPath);
                      _videoSound.PlaySound(combinedPath, true);
                  }
              }

          }
          catch (Exception exc)
          {
              BrumeLog.error(this, exc.ToString());
          }
      }

      public void Continue()
      {
          if (_videoTexture != null)
          {
              _videoTexture.Start();
              // Restarting the texture with Start is also how it is resumed after Pause.
              _videoSound.ContinuePlay();
          }
      }

      public void CloseVideo()
      {
          if (_videoTexture != null)
          {
              // The texture is detached from the mesh and removed from the engine's texture list
              // before it is stopped and disposed. Nulling both fields makes Open false and turns
              // later control calls into no-ops.
              _movieScreen.RenderStates.Texture[0] = null;
              _engine.Textures.Remove(_videoTexture.Name);
              _videoTexture.Stop();
              _videoTexture.Dispose();
              _videoTexture = null;
              _videoSound.Stop();
              _videoSound.Dispose();
              _videoSound = null;
          }
      }

      public void Stop()
      {
          if (_videoTexture != null)
          {
              _videoTexture.Stop();
              _videoSound.Stop();
              
          }
      }

      public void Pause()
      {
          if (_videoTexture != null)
          {
              _videoTexture.Pause();
              _videoSound.Pause();
          }
      }


      public void Dispose()
      {
          // Only releases the video and sound. The mesh stays attached to the slide.
          CloseVideo();
      }


        #region IMovieScreen Members

        void IMovieScreen.Create(string filename, Question question, BrumeSquareTextured slide, VideoItem videoItem)
        {
            // The question is stored so that the parameterless IMovieScreen.Play can pass it on.
            // The videoItem argument is not used.
            _question = question;
            Create(filename, question, slide);
        }

        void IMovieScreen.Rewind()
        {
 	        if(_videoTexture!=null)
            {
                // Rewinds by reloading the texture. The sound is not touched.
                _videoTexture.Reload();
            }
        }

        bool IMovieScreen.IsPaused
        {
	        get 
	        { 
		        // Both IsPaused and IsStopped report false when no video is loaded.
		        return _videoTexture!=null && _videoTexture.Paused;  
	        }
        }

        bool IMovieScreen.IsStopped
        {
	        get 
	         { 
		        return _videoTexture!=null && _videoTexture.Started  == false;  
	         }
        }

        bool IMovieScreen.IsOpen
        {
	        get 
	        { 
		        return Open;  
	        }
        }

        bool IMovieScreen.Created
        {
	        get 
	        { 
		        return Created;  
	        }
        }

        void IMovieScreen.Play()
        {
	        Play(_question);
        }

        void IMovieScreen.Pause()
        {
	        Pause();
        }

        void IMovieScreen.Stop()
        {
	        Stop();
        }

        void IMovieScreen.Resume ()
        {
	        Continue();
        }

        void IMovieScreen.CloseVideo ()
        {
	        CloseVideo();
        }

        void IMovieScreen.Dispose()
        {
            Dispose();
        }

        float IMovieScreen.XPos
        {
	        get 
	        { 
		        return XPos;  
	        }
	        set 
	        {
                XPos = value;  
	        }
        }

        BrumeSquareTextured IMovieScreen.Mesh
        {
	        get 
	        { 
		        return Mesh;  
	        }
        }

        #endregion

        Question _question;
    }
}
