/*
 * Lists the given players sorted by keypad, each row's Tag holding its IPlayer, and lets the
 * presenter select several rows. OK stays disabled until at least one row is selected; clicking it
 * copies the selected players into SelectedPlayers and ends with DialogResult.OK. Cancel leaves
 * SelectedPlayers empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TORVORIO.QX.Plugin;

namespace CupsAndBalls
{
    /// <summary>
    /// Lets the presenter pick the players who take part: every player with his keypad, several
    /// rows selectable. OK is possible once a row is selected.
    /// </summary>
    public class SelectPlayerForm : Form
    {
        private readonly ListView listViewPlayers = new ListView();
        private readonly Button buttonOK = new Button();
        /// <summary>
        /// Filled only by the OK handler, so it stays empty after Cancel.
        /// </summary>
        private readonly List<IPlayer> _selected = new List<IPlayer>();

        /// <summary>
        /// Returns the form's own list instance.
        /// </summary>
        public List<IPlayer> SelectedPlayers
        {
            get { return _selected; }
        }

        public SelectPlayerForm(List<IPlayer> players, CupsAndBallsPlugin plugin, IPluginSink sink)
        {
            Text = plugin.Name;
            // Used with CenterParent so the dialog opens over the director form.
            Owner = sink.DirectorForm;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 360);

            listViewPlayers.View = View.Details;
            listViewPlayers.FullRowSelect = true;
            listViewPlayers.HideSelection = false;
            listViewPlayers.Bounds = new Rectangle(12, 12, 296, 300);
            listViewPlayers.Columns.Add("Player", 200);
            listViewPlayers.Columns.Add("Keypad", 80);
            // Rows run in ascending keypad order, so keypads 3, 1, 2 show as 1, 2, 3.
            foreach (var player in players.OrderBy(p => p.Keypad))
            {
                var item = listViewPlayers.Items.Add(player.Name);
                item.SubItems.Add(player.Keypad.ToString());
                // The OK handler reads the player back from Tag instead of matching names.
                item.Tag = player;
            }
            // Recomputed on every selection change, so deselecting all rows disables OK again.
            listViewPlayers.SelectedIndexChanged += (s, e) => buttonOK.Enabled = listViewPlayers.SelectedItems.Count > 0;

            buttonOK.Text = "OK";
            buttonOK.Enabled = false;
            buttonOK.Bounds = new Rectangle(152, 324, 75, 26);
            buttonOK.Click += buttonOK_Click;
            // Its DialogResult closes the dialog without a click handler.
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(233, 324, 75, 26) };

            Controls.AddRange(new Control[] { listViewPlayers, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Players are added in the list's keypad order.
            foreach (ListViewItem item in listViewPlayers.SelectedItems)
            {
                _selected.Add((IPlayer)item.Tag);
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
