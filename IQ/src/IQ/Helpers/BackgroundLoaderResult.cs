/*
 * Carries data between a background gallery load and the code that applies it, which is mostly the
 * target UI objects and string-keyed collections.
 */
using System.Collections.Generic;
using System.Drawing;
using DevComponents.DotNetBar;
using Size = System.Drawing.Size;

namespace IQ.Helpers
{
    /// <summary>
    /// Holds the results of loading a gallery in the background.
    /// </summary>
    class BackgroundLoaderResult
    {
        internal GalleryContainer TargetContainer = null;
       
        internal ButtonItem ButtonContainer=null;
        internal RibbonPanel ParentPanel=null;
        internal Command CommandToSet=null;
        
        /// <summary>
        /// Both dictionaries start empty rather than null, so the loader can add entries directly.
        /// </summary>
        internal Dictionary<string, Bitmap> Images = new Dictionary<string, Bitmap>();
        internal Dictionary<string, string> Groups = new Dictionary<string, string>();
    }
}
