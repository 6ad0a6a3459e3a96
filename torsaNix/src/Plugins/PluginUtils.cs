/*
 * Implements the plugin utility interface by forwarding to the host application's own helpers.
 * This gives plugins access to the host's button color scheme, text and rounded-rectangle drawing,
 * color shading, logging, error reporting, file-dialog filters and the host assembly version. No
 * state is kept, and each member only passes its arguments through to one host call.
 */
using System;
using TORVORIO.QX.Plugin;
using IQLib;
using System.Windows.Forms;
using Brume;
using System.Drawing;
using System.Reflection;

namespace torsaNix.Plugins
{
    class PluginUtils : IPluginUtils
    {
        #region IPluginUtils implementation

        public Color[] ColorScheme
        {
            get
            {
                return ColorHelper.GetQxButtonColorScheme();
            }
        }

        public void DrawText(
            Graphics gp,
            Rectangle rect,
            string text,
            Font font,
            Color shadowColor,
            Color textColor,
            int textAlpha,
            StringAlignment alignment
            )
        {
            // The plugin cannot choose the two fixed arguments, 0 and true. The other arguments
            // are passed through in order.
            DrawHelper.DrawText(gp, rect, text, font, 0, true, shadowColor, textColor, textAlpha, alignment);

        }

        public void FillRoundRect(
            Graphics gp,
            Brush brush,
            float radius,
            Rectangle rect
            )
        {
            // The transparent pen means only the brush fill is visible, with no outline.
            DrawHelper.DrawRoundRect(gp, Pens.Transparent, brush, rect.Left, rect.Top, rect.Width, rect.Height, radius);

        }

        public Color DarkerColor(Color baseColor, float percentage)
        {
            return ColorHelper.Darker(baseColor, percentage);
        }

        public Color LighterColor(Color baseColor, float percentage)
        {
            return ColorHelper.Lighter(baseColor, percentage);
        }

        public Version Version
        {
            get
            {
                // Returns the version of the assembly that contains this class, which is the host,
                // not the calling plugin.
                return Assembly.GetExecutingAssembly().GetName().Version;
            }
        }

        public void LogException(Exception exc, IPlugin plugin)
        {
            // The plugin object is passed as the log source, so entries are attributed to it.
            BrumeLog.error(plugin, exc.ToString());
        }

        public void ReportException(Exception exc, IPlugin plugin)
        {
            // Logs the full exception text first, then shows only its message in a modal error box
            // captioned with the plugin's name.
            LogException(exc, plugin);
            MessageBox.Show(exc.Message, plugin.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void LogMessage(String message, IPlugin plugin)
        {
            BrumeLog.info(plugin, message);
        }

        public string ImageFileFilter
        {
            get
            { 
                return FileTypes.ImageFileFilter;
            }
        }

        public string SoundFileFilter
        {
            get
            {
                return FileTypes.AudioFileFilter;
            }
        }

        public string Mp3FileFilter
        {
            get
            {
                return FileTypes.Mp3FileFilter;
            }
        }

        public string VideoFileFilter
        {
            get
            {
                return FileTypes.VideoFileFilter;
            }
        }


        #endregion
    }
}
