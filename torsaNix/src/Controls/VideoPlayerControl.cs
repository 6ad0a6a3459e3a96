/*
 * Hosts a media player inside a user control: the player is created on first load outside design
 * mode and docked to fill the control. The play, pause, resume, stop and position members forward
 * to it. Each one checks for the player first, so calls made before load do nothing, State reports
 * Unknown and Position reads 0.
 */
using System;
using System.IO;
using System.Windows.Forms;
using IQLib;
using VisioForge.Controls.WinForms;
using VisioForge.Types;

namespace torsaNix.Controls {
   public partial class VideoPlayerControl : UserControl {

      #region Declarations
      private MediaPlayer _player = null;
      #endregion

      #region Derived Properties
      /// <summary>
      /// Maps the player's status onto PlayerState; any other status, or no player yet, gives
      /// Unknown.
      /// </summary>
      public PlayerState State {
         get {
            if (_player != null) {
               if (_player.Status == VFMediaPlayerStatus.Stop)
                  return PlayerState.Stopped;
               if (_player.Status == VFMediaPlayerStatus.Playing)
                  return PlayerState.Playing;
               if (_player.Status == VFMediaPlayerStatus.Pause)
                  return PlayerState.Paused;
            }
            return PlayerState.Unknown;
         }
      }
      #endregion

      public VideoPlayerControl () {
         InitializeComponent();
      }

      #region Control Behavior
      private void VideoPlayerControl_Load (object sender, EventArgs e) {
         // Skipped in the designer so that no player is created at design time.
         if (this.DesignMode)
            return;
         // The null check keeps a repeated Load from adding a second player.
         if (_player == null) {
            _player = new MediaPlayer();
            _player.SetLicenseKey(QXEnvironment.MPLK, "A Licensee", "info@licensee.example");
            Controls.Add(_player);
            _player.Dock = DockStyle.Fill;
            _player.Visible = true;
            _player.Video_Renderer = VFVideoRenderer.VMR9;
         }
      }
      #endregion

      #region Interface
      public void Play (string filename) {
         if (_player != null && File.Exists(filename)) {
            // A file already in the list is played again without reloading; otherwise the list is
            // cleared and replaced, so only this file plays.
            if (_player.FilenamesOrURL.Contains(filename)) {
               _player.Play();
               return;
            }
            _player.Stop();
            _player.FilenamesOrURL.Clear();
            _player.FilenamesOrURL.Add(filename);
            _player.Play();
         }
      }

      public void Pause () {
         if (_player != null)
            _player.Pause();
      }

      public void Resume () {
         if (_player != null)
            _player.Resume();
      }

      public void Stop () {
         if (_player != null)
            _player.Stop();
      }

      /// <summary>
      /// Reads and sets the player's time position; before load, reads give 0 and sets are ignored.
      /// </summary>
      public int Position {
         get {
            if (_player != null)
               return _player.Position_Get_Time();
            return 0;
         }set {
            if (_player != null)
               _player.Position_Set_Time(value);
         }
      }

      public enum PlayerState {
         Unknown = 0,
         Playing = 1,
         Paused = 2,
         Stopped = 3
      }
      #endregion
   }
}
