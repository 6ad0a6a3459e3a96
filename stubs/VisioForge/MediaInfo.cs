// Stand-in for VisioForge's MediaInfo reader (VisioForge.Tools.MediaInfo): reads duration, size and
// bitrate from the headers of RIFF files (AVI video, WAV audio); other formats read as empty.
using System;
using System.IO;
using System.Text;

namespace VisioForge.Tools.MediaInfo
{
    public class MediaInfoNV
    {
        private MediaFile _file = new MediaFile();

        public string Filename { get; set; }

        /// <summary>Reads the headers of Filename; a file that cannot be read gives no streams.</summary>
        public void ReadFileInfo(bool fullInfo, string password, bool fastMode)
        {
            _file = MediaFile.Read(Filename);
        }

        /// <summary>
        /// The index argument is ignored in this stub, so every index gives the one RIFF header's
        /// values, unlike the library, which reads the stream with that index.
        /// </summary>
        public string Video_Duration(int index)
        {
            return _file.IsVideo ? FormatDuration(_file.DurationMs) : string.Empty;
        }

        public int Video_Width(int index)
        {
            return _file.Width;
        }

        public int Video_Height(int index)
        {
            return _file.Height;
        }

        public int Video_Bitrate(int index)
        {
            return _file.IsVideo ? _file.Bitrate : 0;
        }

        public string Audio_Duration(int index)
        {
            return _file.IsAudio ? FormatDuration(_file.DurationMs) : string.Empty;
        }

        public int Audio_Bitrate(int index)
        {
            return _file.IsAudio ? _file.Bitrate : 0;
        }

        private static string FormatDuration(long ms)
        {
            return TimeSpan.FromMilliseconds(ms).ToString(@"hh\:mm\:ss");
        }
    }

    /// <summary>The facts of a media file read from its RIFF header.</summary>
    internal class MediaFile
    {
        public bool IsVideo;
        public bool IsAudio;
        public long DurationMs;
        public int Width;
        public int Height;
        public int Bitrate;

        public static MediaFile Read(string fileName)
        {
            MediaFile file = new MediaFile();
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return file;
            byte[] head;
            long length;
            using (FileStream stream = File.OpenRead(fileName))
            {
                length = stream.Length;
                head = new byte[Math.Min(length, 65536)];
                stream.Read(head, 0, head.Length);
            }
            if (head.Length < 12 || Encoding.ASCII.GetString(head, 0, 4) != "RIFF")
                return file;
            string form = Encoding.ASCII.GetString(head, 8, 4);
            if (form == "AVI ")
            {
                int at = IndexOf(head, "avih");
                if (at < 0 || at + 48 > head.Length)
                    return file;
                int microSecondsPerFrame = BitConverter.ToInt32(head, at + 8);
                int frames = BitConverter.ToInt32(head, at + 24);
                file.IsVideo = true;
                file.DurationMs = (long)frames * microSecondsPerFrame / 1000;
                file.Width = BitConverter.ToInt32(head, at + 40);
                file.Height = BitConverter.ToInt32(head, at + 44);
                if (file.DurationMs > 0)
                    file.Bitrate = (int)(length * 8000 / file.DurationMs);
            }
            else if (form == "WAVE")
            {
                int fmt = IndexOf(head, "fmt ");
                int data = IndexOf(head, "data");
                if (fmt < 0 || fmt + 20 > head.Length || data < 0 || data + 8 > head.Length)
                    return file;
                int byteRate = BitConverter.ToInt32(head, fmt + 16);
                uint dataSize = BitConverter.ToUInt32(head, data + 4);
                file.IsAudio = true;
                file.Bitrate = byteRate * 8;
                if (byteRate > 0)
                    file.DurationMs = dataSize * 1000L / byteRate;
            }
            return file;
        }

        private static int IndexOf(byte[] data, string tag)
        {
            byte[] pattern = Encoding.ASCII.GetBytes(tag);
            for (int i = 0; i + pattern.Length <= data.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                    j++;
                if (j == pattern.Length)
                    return i;
            }
            return -1;
        }
    }
}
