// Stand-in for the effects of Pinta.ImageManipulation (Pinta.ImageManipulation.Effects): small
// pixel effects with the same names and settings, each doing its work in plain arithmetic.
using System;
using System.Linq;

namespace Pinta.ImageManipulation.Effects
{
    public class BlackAndWhiteEffect : BaseEffect
    {
        internal override int[] Apply(int[] src, int width, int height)
        {
            return Map(src, c => Argb(A(c), Grey(c), Grey(c), Grey(c)));
        }
    }

    public class SepiaEffect : BaseEffect
    {
        internal override int[] Apply(int[] src, int width, int height)
        {
            // The library's sepia desaturates the picture and then applies a level with a gamma
            // per channel; this stub only scales the grey by fixed factors per channel.
            return Map(src, c => Argb(A(c), Grey(c) * 1.07, Grey(c) * 0.74, Grey(c) * 0.43));
        }
    }

    public class InvertColorsEffect : BaseEffect
    {
        internal override int[] Apply(int[] src, int width, int height)
        {
            return Map(src, c => Argb(A(c), 255 - R(c), 255 - G(c), 255 - B(c)));
        }
    }

    /// <summary>Stretches each channel so its darkest and lightest values reach 0 and 255.</summary>
    public class AutoLevelEffect : BaseEffect
    {
        internal override int[] Apply(int[] src, int width, int height)
        {
            Func<Func<int, int>, Func<int, double>> stretch = channel =>
            {
                int low = src.Min(channel), high = src.Max(channel);
                return v => high > low ? (v - low) * 255.0 / (high - low) : v;
            };
            Func<int, double> r = stretch(R), g = stretch(G), b = stretch(B);
            return Map(src, c => Argb(A(c), r(R(c)), g(G(c)), b(B(c))));
        }
    }

    /// <summary>Adds the difference from the surrounding pixels, the more the larger the amount (1-20).</summary>
    public class SharpenEffect : BaseEffect
    {
        private readonly int _amount;

        public SharpenEffect(int amount)
        {
            _amount = amount;
        }

        internal override int[] Apply(int[] src, int width, int height)
        {
            double k = _amount / 4.0;
            return Convolve(src, width, height, new double[,] { { 0, -k, 0 }, { -k, 1 + 4 * k, -k }, { 0, -k, 0 } }, 0);
        }
    }

    /// <summary>The change in the direction of the angle on a middle grey: edges light or dark.</summary>
    public class EdgeDetectEffect : BaseEffect
    {
        private readonly double _angle;

        public EdgeDetectEffect(double angle)
        {
            _angle = angle;
        }

        internal override int[] Apply(int[] src, int width, int height)
        {
            return Convolve(src, width, height, DirectionalWeights(_angle), 128);
        }
    }

    /// <summary>Edge detection in grey: the picture looks pressed into metal.</summary>
    public class EmbossEffect : BaseEffect
    {
        private readonly double _angle;

        public EmbossEffect(double angle)
        {
            _angle = angle;
        }

        internal override int[] Apply(int[] src, int width, int height)
        {
            int[] edges = Convolve(src, width, height, DirectionalWeights(_angle), 128);
            return Map(edges, c => Argb(A(c), Grey(c), Grey(c), Grey(c)));
        }
    }

    /// <summary>The picture with its edges in the direction of the angle added.</summary>
    public class ReliefEffect : BaseEffect
    {
        private readonly double _angle;

        public ReliefEffect(double angle)
        {
            _angle = angle;
        }

        internal override int[] Apply(int[] src, int width, int height)
        {
            double[,] weights = DirectionalWeights(_angle);
            weights[1, 1] += 1;
            return Convolve(src, width, height, weights, 0);
        }
    }

    /// <summary>Each pixel taken from a random place within the amount, as through frosted glass.</summary>
    public class FrostedGlassEffect : BaseEffect
    {
        private readonly int _amount;

        public FrostedGlassEffect(int amount)
        {
            _amount = amount;
        }

        internal override int[] Apply(int[] src, int width, int height)
        {
            Random random = new Random(width * 31 + height);
            int[] dst = new int[src.Length];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int sx = Math.Min(width - 1, Math.Max(0, x + random.Next(-_amount, _amount + 1)));
                    int sy = Math.Min(height - 1, Math.Max(0, y + random.Next(-_amount, _amount + 1)));
                    dst[y * width + x] = src[sy * width + sx];
                }
            return dst;
        }
    }

    /// <summary>Each pixel becomes the mean colour of the most common brightness around it.</summary>
    public class OilPaintingEffect : BaseEffect
    {
        private readonly int _brushSize;
        private readonly int _coarseness;

        public OilPaintingEffect(int brushSize, int coarseness)
        {
            _brushSize = brushSize;
            _coarseness = coarseness;
        }

        internal override int[] Apply(int[] src, int width, int height)
        {
            int levels = Math.Max(2, Math.Min(255, _coarseness));
            int[] dst = new int[src.Length];
            int[] count = new int[levels];
            long[] r = new long[levels], g = new long[levels], b = new long[levels];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Array.Clear(count, 0, levels); Array.Clear(r, 0, levels); Array.Clear(g, 0, levels); Array.Clear(b, 0, levels);
                    for (int yy = Math.Max(0, y - _brushSize); yy <= Math.Min(height - 1, y + _brushSize); yy++)
                        for (int xx = Math.Max(0, x - _brushSize); xx <= Math.Min(width - 1, x + _brushSize); xx++)
                        {
                            int c = src[yy * width + xx];
                            int level = Grey(c) * (levels - 1) / 255;
                            count[level]++; r[level] += R(c); g[level] += G(c); b[level] += B(c);
                        }
                    int best = Array.IndexOf(count, count.Max());
                    dst[y * width + x] = Argb(A(src[y * width + x]), r[best] / (double)count[best], g[best] / (double)count[best], b[best] / (double)count[best]);
                }
            return dst;
        }
    }

    /// <summary>Dark lines of the given thickness where the picture changes, on white.</summary>
    public class OutlineEffect : BaseEffect
    {
        private readonly int _thickness;
        private readonly int _intensity;

        public OutlineEffect(int thickness, int intensity)
        {
            _thickness = thickness;
            _intensity = intensity;
        }

        internal override int[] Apply(int[] src, int width, int height)
        {
            int[] blurred = BoxBlur(src, width, height, Math.Max(0, _thickness / 2));
            int[] dx = Convolve(blurred, width, height, DirectionalWeights(0), 0);
            int[] dy = Convolve(blurred, width, height, DirectionalWeights(90), 0);
            int[] dst = new int[src.Length];
            for (int i = 0; i < src.Length; i++)
            {
                double edge = Math.Min(255, (Grey(dx[i]) + Grey(dy[i])) * _intensity / 25.0);
                dst[i] = Argb(A(src[i]), 255 - edge, 255 - edge, 255 - edge);
            }
            return dst;
        }
    }

    /// <summary>A grey pencil drawing: the grey picture colour-dodged with its blurred negative.</summary>
    public class PencilSketchEffect : BaseEffect
    {
        private readonly int _pencilTipSize;
        private readonly int _colorRange;

        public PencilSketchEffect(int pencilTipSize, int colorRange)
        {
            _pencilTipSize = pencilTipSize;
            _colorRange = colorRange;
        }

        internal override int[] Apply(int[] src, int width, int height)
        {
            int[] negative = BoxBlur(Map(src, c => Argb(A(c), 255 - Grey(c), 255 - Grey(c), 255 - Grey(c))), width, height, _pencilTipSize);
            int[] dst = new int[src.Length];
            for (int i = 0; i < src.Length; i++)
            {
                double grey = Grey(src[i]), blur = R(negative[i]);
                double dodge = blur >= 255 ? 255 : Math.Min(255, grey * 255 / (255 - blur)) + _colorRange;
                dst[i] = Argb(A(src[i]), dodge, dodge, dodge);
            }
            return dst;
        }
    }

    /// <summary>The picture screened with a blur of itself, then brightness and contrast changed.</summary>
    public class GlowEffect : BaseEffect
    {
        private readonly int _radius;
        private readonly int _brightness;
        private readonly int _contrast;

        public GlowEffect(int radius, int brightness, int contrast)
        {
            _radius = radius;
            _brightness = brightness;
            _contrast = contrast;
        }

        internal override int[] Apply(int[] src, int width, int height)
        {
            int[] blurred = BoxBlur(src, width, height, _radius);
            double factor = (100 + _contrast) / 100.0;
            Func<int, int, double> glow = (s, b) => ((255 - (255 - s) * (255 - b) / 255.0) - 128) * factor + 128 + _brightness;
            int[] dst = new int[src.Length];
            for (int i = 0; i < src.Length; i++)
                dst[i] = Argb(A(src[i]), glow(R(src[i]), R(blurred[i])), glow(G(src[i]), G(blurred[i])), glow(B(src[i]), B(blurred[i])));
            return dst;
        }
    }

    /// <summary>The picture half blended with a blur of itself, lit and warmed.</summary>
    public class SoftenPortraitEffect : BaseEffect
    {
        private readonly int _softness;
        private readonly int _lighting;
        private readonly int _warmth;

        public SoftenPortraitEffect(int softness, int lighting, int warmth)
        {
            _softness = softness;
            _lighting = lighting;
            _warmth = warmth;
        }

        internal override int[] Apply(int[] src, int width, int height)
        {
            int[] blurred = BoxBlur(src, width, height, _softness);
            int[] dst = new int[src.Length];
            for (int i = 0; i < src.Length; i++)
            {
                int s = src[i], b = blurred[i];
                dst[i] = Argb(A(s), (R(s) + R(b)) / 2.0 + _lighting + _warmth, (G(s) + G(b)) / 2.0 + _lighting, (B(s) + B(b)) / 2.0 + _lighting - _warmth);
            }
            return dst;
        }
    }
}
