using System;
using System.Windows.Forms;

namespace iQSetup
{
    /// <summary>
    /// SourceGrid editor that picks a cell's value from an ImageCombo: the avatars of the teams
    /// grid, each shown with its picture. The cell value is the text of the chosen item.
    /// </summary>
    public class ImageComboGrid : SourceGrid.Cells.Editors.EditorControlBase
    {
        public ImageComboGrid()
            : base(typeof(string))
        {
        }

        protected override Control CreateControl()
        {
            ImageCombo combo = new ImageCombo();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            return combo;
        }

        public new ImageCombo Control
        {
            get { return (ImageCombo)base.Control; }
        }

        public override void SetEditValue(object editValue)
        {
            string text = editValue == null ? string.Empty : editValue.ToString();
            Control.SelectedIndex = -1;
            for (int i = 0; i < Control.Items.Count; i++)
            {
                if (Control.Items[i].ToString() == text)
                {
                    Control.SelectedIndex = i;
                    break;
                }
            }
        }

        public override object GetEditedValue()
        {
            return Control.SelectedItem == null ? null : Control.SelectedItem.ToString();
        }
    }
}
