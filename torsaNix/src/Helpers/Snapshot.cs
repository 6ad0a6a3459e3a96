/*
 * Saves and restores a recovery snapshot of the current slide, the slide order and the TeamTracker
 * data, written back to back into one binary file. SnapShotState owns the byte layout of the two
 * slide values. SnapShot is a shared instance that writes that state and then the team data in
 * Save, and reads them back in the same order in Load. HasFile checks a detected USB drive before
 * the application data folder, and each save passes the file name to a shipper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Brume;

using torsaNix.Helpers;
using torsaNix.Screens;

namespace torsaNix.Helpers
{
  #region class SnapShotState
  [Serializable]
  class SnapShotState
  {
    private int _currentSlide;
    private List<int> _slideSequence;

    #region Properties
    public int CurrentSlide { get { return _currentSlide; } set { _currentSlide = value; } }
    public List<int> SlideSequence { get { return _slideSequence; } set { _slideSequence = value; } }
    #endregion

    #region Methods
    /// <summary>
    /// Layout is an Int32 current slide, an Int32 count (-1 for a null sequence), then one Int32
    /// per slide; e.g. slide 3 with sequence [0,2,5] writes 3, 3, 0, 2, 5, twenty bytes in all.
    /// </summary>
    public void WriteTo(BinaryWriter writer)
    {
      writer.Write(_currentSlide);
      if (_slideSequence == null)
      {
        writer.Write(-1);
      }
      else
      {
        writer.Write(_slideSequence.Count);
        foreach (int slide in _slideSequence)
        {
          writer.Write(slide);
        }
      }
      // Flush pushes the buffered ints into the stream before the caller appends other data to the
      // same stream.
      writer.Flush();
    }

    public static SnapShotState ReadFrom(BinaryReader reader)
    {
      SnapShotState state = new SnapShotState();
      state.CurrentSlide = reader.ReadInt32();
      int count = reader.ReadInt32();
      // A count of -1 leaves SlideSequence null, while 0 gives an empty list, so null and empty
      // stay distinct across a round trip.
      if (count >= 0)
      {
        state.SlideSequence = new List<int>();
        for (int i = 0; i < count; i++)
        {
          state.SlideSequence.Add(reader.ReadInt32());
        }
      }

      return state;
    }
    #endregion
  }
  #endregion

  #region class SnapShot
  class SnapShot
  {
    #region Variables
    private static SnapShot _instance = new SnapShot();
    private SnapShotState _state = new SnapShotState();
    private bool _wasLoaded = false;
    private string _quizFile;
    private SnaphotShipper _shipper = null;
    private string _snapshotOnUSB;
    private static string _snapShotfile;
    #endregion

    #region Constructor
    public SnapShot()
    {
    }
    #endregion

    #region Properties
    public static SnapShot Instance { get { return _instance; } }
    public int CurrentSlide { get { return _state.CurrentSlide; } set { _state.CurrentSlide = value; } }
    public List<int> SlideSequence { get { return _state.SlideSequence; } set { _state.SlideSequence = value; } }
    public bool WasLoaded { get { return _wasLoaded; } }
    public string QuizFile { set { _quizFile = value; } }
    /// <summary>
    /// The path is cached in a static field the first time it is read, built from whatever
    /// _quizFile holds then, and every later read returns that same path.
    /// </summary>
    public string FileName { get {
      if (String.IsNullOrEmpty(_snapShotfile))
      {
        _snapShotfile = SnapshotFile(_quizFile);
      }
      return _snapShotfile;
    } }
    #endregion

    #region Methods
    public string TimeStamp(string snapshotFile)      
    {
      try { 
        return File.GetLastAccessTime(snapshotFile).ToShortDateString() + " " + File.GetLastAccessTime(snapshotFile).ToShortTimeString();
      }
      catch (Exception ex)
      { 
      }

      return "";
    }

    public static bool HasFile(string fileName, out string snapshotFile)      
    {
      snapshotFile = SnapshotFile(fileName);
      
      // A snapshot on the USB drive takes precedence; otherwise the application data copy is
      // checked, and the out value is cleared when that file is missing too.
      string usbDrive = SnaphotShipper.ScanForQuizXpressUsbDrive();
      if (!String.IsNullOrEmpty(usbDrive))
      {
        snapshotFile = Path.Combine(usbDrive, Path.GetFileName(snapshotFile));
        if (File.Exists(snapshotFile))
        {
          return true;
        }
      }

      snapshotFile = SnapshotFile(fileName);
      bool hasFile = File.Exists(snapshotFile);
      if (!hasFile)
      {
        snapshotFile = String.Empty;
      }

      return hasFile;
    }

    #region private static interface
    private static string SnapshotFile(string quizfile)
    {
      return Path.Combine(Globals.AppDataFolder, String.Format("{0}snapshot", quizfile));
    }
    #endregion
    #endregion

    #region Methods
    public void CleanExit()
    {
      try
      {
        if (_shipper != null)
        {
          _shipper.CleanExit();
        }

        File.Delete(FileName);
      }
      catch (Exception)
      { 
      }
    }

    public void Save(string quizFile)
    {
      try
      {
        if (_shipper == null)
        {
          _shipper = new SnaphotShipper();
        }

        // _quizFile is set before FileName is first read so the path can be built, and the team
        // data is written after the state because Load reads in that order.
        _quizFile = quizFile;
        using(FileStream fileStream = new FileStream(FileName, FileMode.Create, FileAccess.Write))
        {
          BinaryWriter writer = new BinaryWriter(fileStream);
          _state.WriteTo(writer);
          TeamTracker.Instance.Serialize(fileStream);
          fileStream.Close();
        }

        _shipper.Signal(FileName);
      }
      catch (Exception e)
      {
        BrumeLog.error(this, e.ToString());
      }
    }

    public void Load(string snapshotFile)
    {
      try
      {
        // _wasLoaded is cleared first and set only after both the state and the team data have
        // been read, so any failure leaves it false.
        _wasLoaded = false;
        using (FileStream fileStream = new FileStream(snapshotFile, FileMode.Open, FileAccess.Read))
        {
          BinaryReader reader = new BinaryReader(fileStream);
          _state = SnapShotState.ReadFrom(reader);
          TeamTracker.Instance.Deserialize(fileStream);

          _wasLoaded = true;
        }

        BrumeLog.info(this, String.Format("Recovery data loaded from snapshot file '{0}'", FileName));
      }
      catch (Exception e)
      {
        BrumeLog.error(this, e.ToString());
      }
    }
    #endregion
  }
  #endregion
}
