/*
 * Contract for objects that receive key-down events from Windows Forms.
 */
using System.Windows.Forms;

namespace torsaNix.Helpers
{
  interface IKeyboardListener
  {
    void OnKeyDown(KeyEventArgs  e);
  }
}
