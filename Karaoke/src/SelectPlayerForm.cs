/*
 * Shows a dialog listing players with their name and keypad, and returns the ones the user picks.
 * The list is filled on load, sorted by name ascending, and OK starts disabled. Selecting rows
 * turns OK on and clearing the selection turns it off. OK or a double-click copies each selected
 * row's attached player into SelectedPlayers, sets DialogResult to OK and closes. A column-header
 * click does not use the ListView's own sorting: it rebuilds the rows through LoadByName or
 * LoadByKeypad, using two flags to track the active column and the direction for the next click.
 */
using TORVORIO.QX.Plugin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Karaoke
{
    public partial class SelectPlayerForm : Form
    {
        List<IPlayer> _players;
        /// <summary>
        /// Filled only by HandleOK, so it stays empty if the dialog is cancelled or closed another
        /// way.
        /// </summary>
        List<IPlayer> _selected = new List<IPlayer>();
        /// <summary>
        /// True when the last header click sorted by keypad; ColumnClick uses it to see that the
        /// clicked column has changed.
        /// </summary>
        bool _sortByKeypad = false;
        /// <summary>
        /// Direction for the next click on the same column; each click flips it after sorting.
        /// </summary>
        bool _sortDesc = false;

        public List<IPlayer> SelectedPlayers
        {
            get { return _selected; }
        }
        public SelectPlayerForm(List<IPlayer> players)
        {
            this._players = players;

            InitializeComponent();
        }

        private void SelectPlayerForm_Load(object sender, EventArgs e)
        {
            LoadByName(false);
            buttonOK.Enabled = false;
            CenterToParent();
        }

        /// <summary>
        /// Clears and rebuilds every row in the given name order; the list passed to the
        /// constructor is not reordered.
        /// </summary>
        void LoadByName(bool desc)
        {
            listViewPlayers.Items.Clear();

            List<IPlayer> players = null;
            if (desc)
            {
                players = _players.OrderByDescending(player => player.Name).ToList();
            }
            else
            {
                players = _players.OrderBy(player => player.Name).ToList();
            }

            foreach (var player in players)
            {
                ListViewItem item;
                item = listViewPlayers.Items.Add(player.Name);
                item.SubItems.Add(player.Keypad.ToString());
                // The row keeps its player in Tag, so HandleOK can get the player back whatever
                // the current sort order is.
                item.Tag = player;
            }
        }

        /// <summary>
        /// Same rebuild as LoadByName but ordered by Keypad; the displayed keypad text still comes
        /// from ToString.
        /// </summary>
        void LoadByKeypad(bool desc)
        {
            listViewPlayers.Items.Clear();

            List<IPlayer> players = null;
            if (desc)
            {
                players = _players.OrderByDescending(player => player.Keypad).ToList();
            }
            else
            {
                players = _players.OrderBy(player => player.Keypad).ToList();
            }

            foreach (var player in players)
            {
                ListViewItem item;
                item = listViewPlayers.Items.Add(player.Name);
                item.SubItems.Add(player.Keypad.ToString());
                item.Tag = player;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            HandleOK();
        }

        /// <summary>
        /// Shared by the OK button and the double-click so both return the selection the same way.
        /// </summary>
        void HandleOK()
        {
            foreach (ListViewItem item in listViewPlayers.SelectedItems)
            {
                _selected.Add(item.Tag as IPlayer);
            }
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void listViewPlayers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewPlayers.SelectedItems.Count > 0)
            {
                buttonOK.Enabled = true;
            }
            else
            {
                buttonOK.Enabled = false;
            }
        }

        private void listViewPlayers_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Example: after a keypad sort, a click on Name resets _sortDesc to false and sorts
            // ascending, then sets it to true, so a second Name click sorts descending.
            if (e.Column == 0)
            {
                if (_sortByKeypad == true)
                {
                    _sortDesc = false;
                }

                LoadByName(_sortDesc);
                _sortDesc = !_sortDesc;
                _sortByKeypad = false;
            }

            if (e.Column == 1)
            {
                if (_sortByKeypad == false)
                {
                    _sortDesc = false;
                }

                LoadByKeypad(_sortDesc);
                _sortDesc = !_sortDesc;
                _sortByKeypad = true;
            }
        }

        /// <summary>
        /// Checking the OK button's state means a double-click with nothing selected does nothing.
        /// </summary>
        private void listViewPlayers_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (buttonOK.Enabled)
            {
                HandleOK();
            }
        }
    }
}
