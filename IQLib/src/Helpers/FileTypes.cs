/*
 * Holds the open-dialog filter strings and tells by extension whether a path names an audio, video
 * or AVI file. Each filter is a list of description|patterns pairs that ends with an All files
 * choice.
 */
using System;
using System.IO;
using System.Linq;

namespace IQLib
{
  /// <summary>File-dialog filters and file kinds by extension.</summary>
  public static class FileTypes
  {
    private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };
    private static readonly string[] AudioExtensions = { ".mp3", ".wav", ".wma", ".ogg" };
    private static readonly string[] VideoExtensions = { ".avi", ".mpg", ".mpeg", ".mp4", ".wmv", ".mov", ".flv" };

    public static string ImageFileFilter { get { return "Image files (*.jpg;*.jpeg;*.png;*.gif;*.bmp)|*.jpg;*.jpeg;*.png;*.gif;*.bmp|All files (*.*)|*.*"; } }
    /// <summary>
    /// Lists jpg, jpeg, png and bmp only, unlike the general image filter, which also offers gif.
    /// </summary>
    public static string TextureImageFileFilter { get { return "Texture images (*.jpg;*.jpeg;*.png;*.bmp)|*.jpg;*.jpeg;*.png;*.bmp|All files (*.*)|*.*"; } }
    public static string AudioFileFilter { get { return "Audio files (*.mp3;*.wav;*.wma;*.ogg)|*.mp3;*.wav;*.wma;*.ogg|All files (*.*)|*.*"; } }
    public static string Mp3FileFilter { get { return "MP3 files (*.mp3)|*.mp3|All files (*.*)|*.*"; } }
    public static string VideoFileFilter { get { return "Video files (*.avi;*.mpg;*.mpeg;*.mp4;*.wmv;*.mov;*.flv)|*.avi;*.mpg;*.mpeg;*.mp4;*.wmv;*.mov;*.flv|All files (*.*)|*.*"; } }
    public static string MediaFileFilter { get { return "Media files|*.mp3;*.wav;*.wma;*.ogg;*.avi;*.mpg;*.mpeg;*.mp4;*.wmv;*.mov;*.flv|All files (*.*)|*.*"; } }

    /// <summary>
    /// The checks and the filters name the same extensions, so a new format has to be added to both
    /// the array and the filter string.
    /// </summary>
    public static bool IsAudioFile(string file) { return HasExtension(file, AudioExtensions); }
    public static bool IsVideoFile(string file) { return HasExtension(file, VideoExtensions); }
    public static bool IsAvi(string file) { return HasExtension(file, new[] { ".avi" }); }

    private static bool HasExtension(string file, string[] extensions)
    {
      // Null or empty gives false. Backslashes become slashes and the extension is lowercased, so
      // "C:\Music\Song.MP3" gives ".mp3" and counts as audio; a name with no extension gives "",
      // which no list holds.
      return !string.IsNullOrEmpty(file) && extensions.Contains(Path.GetExtension(file.Replace('\\', '/')).ToLowerInvariant());
    }
  }
}
