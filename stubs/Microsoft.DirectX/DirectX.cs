// Stands in for Managed DirectX 9 (Microsoft.DirectX.dll + Microsoft.DirectX.Direct3D.dll), which no
// registry serves. Headless: no GPU work is done. Only the members Brume and Quiz Show call.
using System;
using System.Collections.Generic;

namespace Microsoft.DirectX
{
    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        public static Matrix Identity
        {
            get { Matrix m = new Matrix(); m.M11 = m.M22 = m.M33 = m.M44 = 1f; return m; }
        }
    }

    public struct Vector3
    {
        public float X, Y, Z;
    }

    public struct Vector4
    {
        public float X, Y, Z, W;

        public Vector4(float x, float y, float z, float w)
        {
            X = x; Y = y; Z = z; W = w;
        }
    }
}

namespace Microsoft.DirectX.Direct3D
{
    /// <summary>The rendering device; headless, it holds no state.</summary>
    public class Device
    {
    }

    public class BaseTexture
    {
    }

    public class Macro
    {
    }

    public class Include
    {
    }

    public class EffectPool
    {
    }

    [Flags]
    public enum ShaderFlags
    {
        None = 0
    }

    [Flags]
    public enum FX
    {
        None = 0
    }

    public class Direct3DXException : Exception
    {
        public Direct3DXException(string message) : base(message)
        {
        }
    }

    public class EffectHandle
    {
        public readonly string Name;

        private EffectHandle(string name)
        {
            Name = name;
        }

        public static EffectHandle FromString(string name)
        {
            return new EffectHandle(name);
        }
    }

    /// <summary>
    /// A compiled effect. Nothing is compiled: the effect keeps the values set on it and counts
    /// its passes so Begin/End stay balanced.
    /// </summary>
    public class Effect : IDisposable
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public string Technique { get; set; }

        /// <summary>
        /// Never reads or compiles the file and always gives empty errors, whereas Managed DirectX
        /// compiles the effect and fails on bad source.
        /// </summary>
        public static Effect FromFile(Device device, string sourceDataFile, Macro[] preprocessorDefines, Include includeFile,
                                      ShaderFlags flags, EffectPool pool, out string compilationErrors)
        {
            compilationErrors = "";
            return new Effect();
        }

        /// <summary>
        /// Always 1 here, whereas Managed DirectX returns the pass count of the current technique.
        /// </summary>
        public int Begin(FX flags)
        {
            // One pass per technique.
            return 1;
        }

        public void End()
        {
        }

        public void BeginPass(int pass)
        {
        }

        public void EndPass()
        {
        }

        public void CommitChanges()
        {
        }

        public void OnLostDevice()
        {
        }

        public void OnResetDevice()
        {
        }

        public void SetValue(EffectHandle parameter, BaseTexture value) { values[parameter.Name] = value; }
        public void SetValue(EffectHandle parameter, Matrix value) { values[parameter.Name] = value; }
        public void SetValue(EffectHandle parameter, Vector4 value) { values[parameter.Name] = value; }
        public void SetValue(EffectHandle parameter, float[] value) { values[parameter.Name] = value; }
        public void SetValue(EffectHandle parameter, float value) { values[parameter.Name] = value; }
        public void SetValue(EffectHandle parameter, int value) { values[parameter.Name] = value; }
        public void SetValue(EffectHandle parameter, bool value) { values[parameter.Name] = value; }

        public void Dispose()
        {
            values.Clear();
        }
    }

    public struct DisplayMode
    {
        public int Width;
        public int Height;
    }

    public class AdapterInformation
    {
        /// <summary>
        /// A fixed list, whereas the real adapter reports the modes its hardware supports.
        /// </summary>
        private static readonly int[,] modes =
        {
            { 640, 480 }, { 800, 600 }, { 1024, 768 }, { 1152, 864 }, { 1280, 720 }, { 1280, 800 }, { 1280, 960 },
            { 1280, 1024 }, { 1366, 768 }, { 1440, 900 }, { 1600, 900 }, { 1600, 1200 }, { 1680, 1050 },
            { 1920, 1080 }, { 1920, 1200 }
        };

        /// <summary>The usual display modes of a desktop adapter.</summary>
        public IEnumerable<DisplayMode> SupportedDisplayModes
        {
            get
            {
                for (int i = 0; i < modes.GetLength(0); i++)
                {
                    yield return new DisplayMode { Width = modes[i, 0], Height = modes[i, 1] };
                }
            }
        }
    }

    public class AdapterListCollection
    {
        private readonly AdapterInformation[] adapters = { new AdapterInformation() };

        public int Count { get { return adapters.Length; } }

        public AdapterInformation this[int index] { get { return adapters[index]; } }
    }

    public static class Manager
    {
        /// <summary>One adapter.</summary>
        public static readonly AdapterListCollection Adapters = new AdapterListCollection();
    }
}
