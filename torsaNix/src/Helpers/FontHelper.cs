/*
 * Static factory methods that build System.Drawing fonts in pixel units from a point size. Each
 * one converts the requested size through PointToPixels, so all fonts from this class share the
 * same scaling. The overloads differ only in the family (fixed names, the generic sans-serif
 * family, or one supplied by the caller) and in the style (plain, bold, or bold italic).
 */
using System;
using System.Linq;
using System.Drawing;

namespace torsaNix.Helpers
{
    class FontHelper
    {
        public static Font CreateDigital(float pointSize)
        {
            return new Font("DS-DIGITAL", PointToPixels(pointSize), FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Pixel);
        }

        public static Font CreateArialBold(float pointSize)
        {
            return new Font("Arial", PointToPixels(pointSize), FontStyle.Bold, GraphicsUnit.Pixel);
        }

        public static Font CreateArial(float pointSize)
        {
            return new Font("Arial", PointToPixels(pointSize), GraphicsUnit.Pixel);
        }

        public static Font CreateGeneric(float pointSize)
        {
            return new Font(FontFamily.GenericSansSerif, PointToPixels(pointSize), GraphicsUnit.Pixel);
        }
        public static Font CreateFont(string family, float pointSize)
        {
            // The family is passed as a name, so how an unknown name is handled is left to the
            // Font constructor.
            return new Font(family, PointToPixels(pointSize), GraphicsUnit.Pixel);
        }
        public static Font CreateBoldFont(string family, float pointSize)
        {
            return new Font(family, PointToPixels(pointSize), FontStyle.Bold ,GraphicsUnit.Pixel);
        }

        public static Font CreateFont(FontFamily family, float pointSize)
        {
            return new Font(family, PointToPixels(pointSize), GraphicsUnit.Pixel);
        }

        public static Font CreateBoldFont(FontFamily family, float pointSize)
        {
            return new Font(family, PointToPixels(pointSize), FontStyle.Bold, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Multiplies by 1.314 and clamps to at least one pixel, so zero or negative sizes still
        /// give a valid font size. For example, 10 points gives 13.14 pixels and 0.5 points gives 1
        /// pixel.
        /// </summary>
        public static float PointToPixels(float pointSize)
        {
            return Math.Max(pointSize * 1.314f, 1.0f);
        }
    }
}
