using System;
using System.Collections.Generic;

namespace IQLib
{
  /// <summary>The media bytes of a quiz (pictures, shapes, embedded sounds and videos), by key.</summary>
  [Serializable]
  public class Storage
  {
    private readonly Dictionary<string, byte[]> _blobs = new Dictionary<string, byte[]>();

    public string Add(byte[] data)
    {
      var id = Guid.NewGuid().ToString("N");
      _blobs[id] = data;
      return id;
    }

    public void Put(string id, byte[] data)
    {
      _blobs[id] = data;
    }

    public byte[] Get(string id)
    {
      byte[] data;
      return id != null && _blobs.TryGetValue(id, out data) ? data : null;
    }

    public bool Contains(string id)
    {
      return id != null && _blobs.ContainsKey(id);
    }

    public void Remove(string id)
    {
      _blobs.Remove(id);
    }

    public IEnumerable<string> Ids
    {
      get { return _blobs.Keys; }
    }
  }

  /// <summary>Slides on the clipboard together with the media they use.</summary>
  [Serializable]
  public class CopyStorage
  {
    private readonly List<Slide> _slides;

    public CopyStorage(IEnumerable<Slide> slides, Storage from)
    {
      _slides = new List<Slide>(slides);
      Storage = new Storage();
      foreach (var slide in _slides)
      {
        foreach (var id in slide.BlobIds)
        {
          if (from.Contains(id))
          {
            Storage.Put(id, from.Get(id));
          }
        }
      }
    }

    public IEnumerable<Slide> slides
    {
      get { return _slides; }
    }

    public Storage Storage { get; private set; }
  }

  /// <summary>Reports that progress is made on a long task (export).</summary>
  public interface IProgressNotify
  {
    void OnBegin(string sText, int nSteps);
    void OnStep();
    void OnEnd();
  }

  /// <summary>One problem found with a slide's media: the slide (numbered from 1) and what is wrong.</summary>
  public class BlobValidatorResult
  {
    public BlobValidatorResult(int slide, string message)
    {
      Slide = slide;
      Message = message;
    }

    public int Slide { get; private set; }
    public string Message { get; private set; }
  }

  /// <summary>
  /// Visits the items of a store (SlideStore.visit) and lists media whose bytes are missing from the
  /// storage and, when asked, linked files that are not found.
  /// </summary>
  public class BlobValidator
  {
    public BlobValidator(Storage storage, IProgressNotify progress, bool checkLinks)
    {
      Storage = storage;
      CheckLinks = checkLinks;
      Results = new List<BlobValidatorResult>();
    }

    public Storage Storage { get; private set; }
    public bool CheckLinks { get; private set; }
    public List<BlobValidatorResult> Results { get; private set; }

    internal void Report(Slide slide, string message)
    {
      Results.Add(new BlobValidatorResult(slide == null ? 0 : slide.SlideNumber + 1, message));
    }
  }
}
