/*
 * Tells whether the window holding system focus belongs to this form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace IQ
{
    public partial class MainForm
    {
        internal bool IsForegroundWindow
        {
            get
            {
                IntPtr foregroundWindows = GetForegroundWindow();
                // The form's own handle, its MDI children and its owned forms all count, so a
                // focused owned dialog still gives true.
                IEnumerable<IntPtr> formHandles = this.MdiChildren.Select(f => f.Handle)
                    .Union(this.OwnedForms.Select(f => f.Handle))
                    .Union(new IntPtr[] { this.Handle });
                return formHandles.Contains(foregroundWindows);
            }
        }
    }
}
