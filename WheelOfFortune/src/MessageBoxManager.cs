/*
 * Declares an internal class with no members, importing the Windows Forms namespace.
 */
namespace WheelOfFortune {
    using System.Windows.Forms;
    
    
    internal class MessageBoxManager {
    }
}
