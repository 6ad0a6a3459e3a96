/*
 * Contract for receiving mouse up, down and move events from Windows Forms.
 */
using System.Windows.Forms;

namespace torsaNix.Helpers
{
  public interface IMouseListener
  {
    void OnMouseUp(MouseEventArgs e);
    void OnMouseDown(MouseEventArgs e);
    void OnMouseMove(MouseEventArgs e);
  }
}
