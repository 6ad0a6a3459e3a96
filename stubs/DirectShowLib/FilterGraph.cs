// Stand-in for DirectShowLib (the DirectShow interop): a filter graph that renders one file and
// plays it when run. WAV files are played with the system sound player; other files are only
// kept, as there is no decoder here.
using System.IO;
using System.Media;

namespace DirectShowLib
{
    public interface IGraphBuilder
    {
        /// <summary>Builds the graph that plays the file; fails when the file cannot be found.</summary>
        int RenderFile(string lpcwstrFile, string lpcwstrPlayList);
    }

    public interface IMediaControl
    {
        /// <summary>Starts playing the rendered file.</summary>
        int Run();
    }

    public class FilterGraph : IGraphBuilder, IMediaControl
    {
        private string _file;
        private SoundPlayer _player;

        public int RenderFile(string lpcwstrFile, string lpcwstrPlayList)
        {
            if (string.IsNullOrEmpty(lpcwstrFile) || !File.Exists(lpcwstrFile))
                throw new FileNotFoundException("The file to render was not found.", lpcwstrFile);
            _file = lpcwstrFile;
            return 0;
        }

        public int Run()
        {
            if (_file == null)
                throw new System.InvalidOperationException("No file was rendered.");
            if (Path.GetExtension(_file).ToLowerInvariant() == ".wav")
            {
                _player = new SoundPlayer(_file);
                _player.Play();
            }
            return 0;
        }
    }
}
