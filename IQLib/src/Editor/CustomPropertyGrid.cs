using System.Windows.Forms;

namespace IQLib
{
  /// <summary>The property grid beside the slide editor, showing the selected slide or items.</summary>
  public class CustomPropertyGrid : PropertyGrid
  {
    public CustomPropertyGrid()
    {
      ToolbarVisible = false;
      HelpVisible = false;
      PropertySort = PropertySort.Categorized;
    }
  }
}
