using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Brume
{
    /// <summary>Writes the engine's log lines to the standard error stream.</summary>
    public static class BrumeLog
    {
        public static void error(object sender, string message) { Write("ERROR", sender, message); }
        public static void info(object sender, string message) { Write("INFO", sender, message); }
        public static void debug(object sender, string message) { Write("DEBUG", sender, message); }
        public static void log(string message) { Write("LOG", null, message); }

        private static void Write(string level, object sender, string message)
        {
            Console.Error.WriteLine("{0:HH:mm:ss.fff} {1} {2}{3}", DateTime.Now, level, sender == null ? "" : sender.GetType().Name + ": ", message);
        }
    }

    /// <summary>
    /// Finds media by name in the folders added for each kind, in the order they were added. A
    /// rooted or existing path is used as it is.
    /// </summary>
    public static class BrumeFileManager
    {
        private static readonly List<string> textureDirs = new List<string>(), soundDirs = new List<string>(),
            musicDirs = new List<string>(), dataDirs = new List<string>();

        public static void AddDirForTextures(string dir) { Add(textureDirs, dir); }
        public static void AddDirForSounds(string dir) { Add(soundDirs, dir); }
        public static void AddDirForMusics(string dir) { Add(musicDirs, dir); }
        public static void AddDirForData(string dir) { Add(dataDirs, dir); }
        public static void RemoveDirForTextures(string dir) { textureDirs.Remove(dir); }
        public static void RemoveDirForSounds(string dir) { soundDirs.Remove(dir); }
        public static void RemoveDirForMusics(string dir) { musicDirs.Remove(dir); }

        public static string GetFullPathForTexture(string name) { return Find(textureDirs, name); }
        public static string GetFullPathForSound(string name) { return Find(soundDirs, name); }
        public static string GetFullPathForMusic(string name) { return Find(musicDirs, name); }
        public static string GetFullPathForData(string name) { return Find(dataDirs, name); }

        /// <summary>Last write time of the file, or DateTime.MinValue when there is none.</summary>
        public static DateTime GetModificationDate(string name)
        {
            string path = GetFullPathForData(name);
            if (!File.Exists(path)) path = GetFullPathForTexture(name);
            return File.Exists(path) ? File.GetLastWriteTime(path) : DateTime.MinValue;
        }

        private static void Add(List<string> dirs, string dir)
        {
            if (!dirs.Contains(dir)) dirs.Add(dir);
        }

        private static string Find(List<string> dirs, string name)
        {
            if (String.IsNullOrEmpty(name) || Path.IsPathRooted(name) || File.Exists(name))
            {
                return name;
            }
            foreach (string dir in dirs)
            {
                string path = Path.Combine(dir, name);
                if (File.Exists(path)) return path;
            }
            return name;
        }
    }

    /// <summary>
    /// Key states from the engine form's key events. A key pressed and released between two
    /// frames still counts as pressed until it has been asked for once, for a second at most.
    /// </summary>
    public static class BrumeKeyboard
    {
        private static Brume brume;
        private static float repeatMs;
        private static readonly Dictionary<BrumeKey, float> down = new Dictionary<BrumeKey, float>();
        private static readonly Dictionary<BrumeKey, DateTime> released = new Dictionary<BrumeKey, DateTime>();

        public static void Init(Brume engine, int repeatDelayMs)
        {
            Free();
            brume = engine;
            repeatMs = repeatDelayMs;
            brume.KeyPreview = true;
            brume.KeyDown += OnKeyDown;
            brume.KeyUp += OnKeyUp;
        }

        public static void Free()
        {
            if (brume != null)
            {
                brume.KeyDown -= OnKeyDown;
                brume.KeyUp -= OnKeyUp;
                brume = null;
            }
            down.Clear();
            released.Clear();
        }

        private static void OnKeyDown(object sender, KeyEventArgs e)
        {
            BrumeKey key = (BrumeKey)(int)e.KeyCode;
            released.Remove(key);
            if (!down.ContainsKey(key)) down[key] = float.MaxValue;
        }

        private static void OnKeyUp(object sender, KeyEventArgs e)
        {
            BrumeKey key = (BrumeKey)(int)e.KeyCode;
            if (down.ContainsKey(key)) released[key] = DateTime.Now;
        }

        public static bool IsPressed(BrumeKey key)
        {
            Expire(key);
            bool pressed = down.ContainsKey(key);
            Forget(key);
            return pressed;
        }

        /// <summary>True when the key is pressed, then again each time the repeat delay has passed.</summary>
        public static bool IsPressedDelayed(BrumeKey key, float fElapsedTime)
        {
            float sinceLast;
            Expire(key);
            if (!down.TryGetValue(key, out sinceLast)) return false;
            if (sinceLast != float.MaxValue && sinceLast + fElapsedTime < repeatMs)
            {
                down[key] = sinceLast + fElapsedTime;
                Forget(key);
                return false;
            }
            down[key] = 0;
            Forget(key);
            return true;
        }

        private static void Forget(BrumeKey key)
        {
            if (released.Remove(key)) down.Remove(key);
        }

        private static void Expire(BrumeKey key)
        {
            DateTime at;
            if (released.TryGetValue(key, out at) && (DateTime.Now - at).TotalSeconds > 1) Forget(key);
        }
    }

    /// <summary>Mouse movement between two frames.</summary>
    public static class BrumeMouse
    {
        private static System.Drawing.Point last;

        public static void Init(Brume engine)
        {
            Acquire();
        }

        public static void Acquire()
        {
            last = Control.MousePosition;
        }

        public static void GetMouseDelta(out int x, out int y, out int z)
        {
            System.Drawing.Point now = Control.MousePosition;
            x = now.X - last.X;
            y = now.Y - last.Y;
            z = 0;
            last = now;
        }
    }

    /// <summary>Returned by PlayWav: the playing instance of a sound.</summary>
    public class BrumeSoundBuffer
    {
        public readonly string Name;
        public readonly bool Looping;

        public BrumeSoundBuffer(string name, bool looping)
        {
            Name = name;
            Looping = looping;
        }

        /// <summary>Stops this instance (e.g. a looping sound).</summary>
        public void Stop()
        {
            BrumeSound.Stop(this);
        }
    }

    /// <summary>
    /// Sounds (wav) and musics by name. No audio device is used: loading checks the file and each
    /// name keeps its state and volume, so the state asked for answers as the calls made it.
    /// Volumes run from GetMinVolume() to GetMaxVolume() (hundredths of a decibel).
    /// </summary>
    public static class BrumeSound
    {
        private class Music
        {
            public string File;
            public BrumeSoundState State;
            public int Volume;
        }

        private static readonly Dictionary<string, Music> musics = new Dictionary<string, Music>();
        private static readonly Dictionary<string, string> wavs = new Dictionary<string, string>();
        private static readonly List<BrumeSoundBuffer> playingWavs = new List<BrumeSoundBuffer>();
        private static int musicVolume;

        public static int GetMinVolume() { return -10000; }
        public static int GetMaxVolume() { return 0; }

        public static void Init(Brume engine)
        {
            musicVolume = WavVolume = GetMaxVolume();
        }

        public static void Destroy()
        {
            UnloadAllMusic();
            UnloadAllWav();
        }

        public static void LoadWav(string name, string file)
        {
            wavs[name] = Existing(BrumeFileManager.GetFullPathForSound(file));
        }

        public static BrumeSoundBuffer PlayWav(string name, BrumeSoundParams flags)
        {
            if (!wavs.ContainsKey(name))
            {
                BrumeLog.error(typeof(BrumeSound), "Sound not loaded: " + name);
                return null;
            }
            BrumeSoundBuffer buffer = new BrumeSoundBuffer(name, flags.IsLooping);
            playingWavs.Add(buffer);
            return buffer;
        }

        internal static void Stop(BrumeSoundBuffer buffer) { playingWavs.Remove(buffer); }
        public static void RewindWav(string name) { }
        public static void StopWavPool(string name) { playingWavs.RemoveAll(b => b.Name == name); }
        public static void StopAllWav() { playingWavs.Clear(); }
        public static void UnloadWav(string name) { StopWavPool(name); wavs.Remove(name); }
        public static void UnloadAllWav() { StopAllWav(); wavs.Clear(); }
        public static int WavVolume { get; private set; }
        public static void SetAllWavVolume(int volume) { WavVolume = volume; }

        public static void LoadMusic(string name, string file, bool autorun, BrumeSoundParams flags)
        {
            musics[name] = new Music { File = Existing(BrumeFileManager.GetFullPathForMusic(file)), State = BrumeSoundState.Initialized, Volume = musicVolume };
            if (autorun) PlayMusic(name);
        }

        public static void ReloadMusic(string name, string file, bool autorun, BrumeSoundParams flags)
        {
            Music music;
            if (musics.TryGetValue(name, out music) && Path.GetFileName(music.File) == Path.GetFileName(file)) file = music.File;
            UnloadMusic(name);
            LoadMusic(name, file, autorun, flags);
        }

        public static void PlayMusic(string name) { SetState(name, BrumeSoundState.Playing); }
        public static void PauseMusic(string name) { SetState(name, BrumeSoundState.Paused); }
        public static void StopMusic(string name) { SetState(name, BrumeSoundState.Stopped); }
        public static void UnloadMusic(string name) { musics.Remove(name); }
        public static void UnloadAllMusic() { musics.Clear(); }

        public static void StopAllMusic()
        {
            foreach (string name in musics.Keys) musics[name].State = BrumeSoundState.Stopped;
        }

        public static BrumeSoundState GetMusicState(string name)
        {
            Music music;
            return musics.TryGetValue(name, out music) ? music.State : BrumeSoundState.Unloaded;
        }

        public static int GetMusicVolume(string name)
        {
            Music music;
            return musics.TryGetValue(name, out music) ? music.Volume : musicVolume;
        }

        public static void SetMusicVolume(string name, int volume)
        {
            Music music;
            if (musics.TryGetValue(name, out music)) music.Volume = volume;
        }

        public static void SetAllMusicVolume(int volume)
        {
            musicVolume = volume;
            foreach (Music music in musics.Values) music.Volume = volume;
        }

        /// <summary>Guards the restart of the audio streams; there are none here.</summary>
        public static void LockRestart() { }
        public static void UnlockRestart() { }

        private static void SetState(string name, BrumeSoundState state)
        {
            Music music;
            if (musics.TryGetValue(name, out music)) music.State = state;
        }

        private static string Existing(string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException("Sound file not found: " + path, path);
            return path;
        }
    }

    /// <summary>Measures time from its last Start.</summary>
    public class BrumeTimer
    {
        private readonly Stopwatch watch = new Stopwatch();

        public void Start() { watch.Restart(); }
        public float ElapsedTimeMs { get { return (float)watch.Elapsed.TotalMilliseconds; } }
    }

    /// <summary>Each Start..Stop is a sample; ElapsedTimeMs is the mean of the last samples.</summary>
    public class BrumeAverageTimer
    {
        private readonly Stopwatch watch = new Stopwatch();
        private readonly Queue<float> samples = new Queue<float>();
        private readonly int size;
        private float sum;

        public BrumeAverageTimer(int samples)
        {
            size = Math.Max(1, samples);
        }

        public void Start() { watch.Restart(); }

        public void Stop()
        {
            float sample = (float)watch.Elapsed.TotalMilliseconds;
            watch.Stop();
            samples.Enqueue(sample);
            sum += sample;
            if (samples.Count > size) sum -= samples.Dequeue();
        }

        public float ElapsedTimeMs { get { return samples.Count == 0 ? 0 : sum / samples.Count; } }
    }

    /// <summary>Named timings; TimeMs is the clock in milliseconds.</summary>
    public static class AvgStatTimer
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static readonly Dictionary<string, double> started = new Dictionary<string, double>();
        public static readonly Dictionary<string, double> TotalMs = new Dictionary<string, double>();

        public static void Start(string name) { started[name] = TimeMs(); }

        public static void Stop(string name)
        {
            double start;
            if (started.TryGetValue(name, out start))
            {
                double total;
                TotalMs.TryGetValue(name, out total);
                TotalMs[name] = total + TimeMs() - start;
            }
        }

        public static float TimeMs() { return (float)clock.Elapsed.TotalMilliseconds; }
    }

    /// <summary>Markers for a GPU profiler; none runs here.</summary>
    public static class PIXProfiler
    {
        public static void BeginEvent(System.Drawing.Color color, string name) { }
        public static void EndEvent() { }
    }

    public class BrumeStatistics
    {
        public bool Enabled = true;
        public int NbrVertices, NbrFaces, NbrIndices;

        public void CopyTo(BrumeStatistics other)
        {
            other.NbrVertices = NbrVertices;
            other.NbrFaces = NbrFaces;
            other.NbrIndices = NbrIndices;
        }

        public void Reset()
        {
            NbrVertices = NbrFaces = NbrIndices = 0;
        }
    }

    /// <summary>
    /// The debug overlay: debugLevel 1 shows the frame rate, 2 also the statistics (written with
    /// the engine's debug font); screenshots.
    /// </summary>
    public class BrumeDebug
    {
        private readonly Brume brume;
        public int debugLevel;

        public BrumeDebug(Brume brume)
        {
            this.brume = brume;
        }

        public void InitDebugConsole() { }
        public void ResetDebugConsole() { }
        public void LostDebugConsole() { }

        public void Move(float fElapsedTime)
        {
            if (brume.DebugFont == null) return;
            brume.DebugFont.Reset();
            if (debugLevel >= 1) brume.DebugFont.AddMsg(0, 0, "FPS: " + brume.FPS);
            if (debugLevel >= 2)
            {
                brume.DebugFont.AddMsg(0, 16, "Objects: " + brume.GetNbrObjects() + " Vertices: " + brume.CurrentStatistics.NbrVertices
                                               + " Faces: " + brume.CurrentStatistics.NbrFaces);
            }
        }

        public void Render(float fElapsedTime) { }

        /// <summary>Saves the render window as filename + ".png".</summary>
        public void TakeScreenShot(string filename)
        {
            Control control = brume.ControlToRender;
            using (System.Drawing.Bitmap shot = new System.Drawing.Bitmap(Math.Max(1, control.Width), Math.Max(1, control.Height)))
            {
                control.DrawToBitmap(shot, new System.Drawing.Rectangle(0, 0, shot.Width, shot.Height));
                shot.Save(filename + ".png", System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        public void EvtActivated(EventArgs e) { }
        public void EvtDeactivate(EventArgs e) { }
        public void EvtMouseMove(int x, int y) { }
        public void EvtMouseDown(MouseButtons button, int x, int y) { }
        public void EvtMouseUp(MouseButtons button, int x, int y) { }
        public void EvtMouseDoubleClick(MouseButtons button, int x, int y) { }
        public void EvtMouseWheel(int delta, int x, int y) { }
        public void EvtKeyDown(KeyEventArgs e) { }
        public void EvtKeyUp(KeyEventArgs e) { }
    }
}
