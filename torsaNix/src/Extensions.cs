/*
 * Logs the full exception text through BrumeLog, then shows only its message in a modal error box
 * whose caption comes from the resources.
 */
namespace torsaNix
{
    using System;
    using System.Windows.Forms;

    using torsaNix.Helpers;
    using torsaNix.Meshes;
    using torsaNix.Properties;
    using Resources = torsaNix.Properties.Resources;
    using IQLib;
    using Brume;


    internal static class Extensions
    {
        public static void ReportDirector(this Exception exc) {
            BrumeLog.error(null, exc.ToString());
            MessageBox.Show(exc.Message, Resources.DirectorErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        
        }
    }
}
