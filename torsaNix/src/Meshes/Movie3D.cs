/*
 * Declares the contract for a video shown on a textured Brume slide: creation from a file,
 * playback control, state flags and a stop event carrying a position.
 */
using Brume;
using System.Windows.Forms;
using IQLib;

namespace torsaNix.Meshes
{
  public delegate void VideoStopHandler(int position);
  interface IMovieScreen
  {
    void Create(string filename, Question question, BrumeSquareTextured slide, VideoItem videoItem);
    bool IsPaused { get; }
    bool IsStopped { get; }
    bool IsOpen { get; }
    bool Created { get; }
    void Play();
    void Pause();
    void Stop();
    void Rewind();
    void Resume();
    void CloseVideo();
    void Dispose();
    float XPos { get; set; }
    BrumeSquareTextured Mesh { get; }
    event VideoStopHandler OnStop;
  }
}
