/*
 * A tool strip that focuses itself when a mouse-activate message (0x21) arrives while it can take
 * focus, then lets normal message handling run.
 */
using System.Windows.Forms;


namespace torsaNix.Dialogs
{
  // ToolStripEx
  class ToolStripEx: ToolStrip
  {
    protected override void WndProc(ref Message m)
    {
      // WM_MOUSEACTIVATE==0x21
      if (m.Msg == 0X21 && this.CanFocus && !this.Focused)
        this.Focus();

      base.WndProc(ref m);
    }
  }
}
