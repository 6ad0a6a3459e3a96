/*
 * A dialog that lets the user check which players take part in a draw, with optional settings for
 * filling the wheel with extra slots. The list is rebuilt whenever a column header is clicked, and
 * the checked players are saved before the rebuild and restored after it. Each change in the
 * checks runs UpdateUI, which enables OK only for an allowed count and keeps the fill-up controls
 * in step with the draw mode in _settings. When OK is clicked, the results are copied into
 * SelectedPlayers, FillUpWheel and NumberOfSlots for the caller to read after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TORVORIO.QX.Plugin;
using System.Resources;

namespace WheelOfFortune
{
    public partial class SelectPlayerForm : Form
    {
        /// <summary>
        /// Filled only by HandleOK, so the list stays empty until OK is clicked.
        /// </summary>
        public List<IPlayer> SelectedPlayers
        {
            get
            {
                return _allPlayers;
            }
        }

        /// <summary>
        /// Source list for every rebuild. OrderBy builds new lists, so the sorts leave this list
        /// unchanged.
        /// </summary>
        List<IPlayer> _players;
        IPluginSink _sink;
        IPlugin _plugin;
        Settings _settings;
        List<IPlayer> _allPlayers = new List<IPlayer>();
        /// <summary>
        /// Scratch list that holds checked players across a rebuild of listViewPlayers.
        /// </summary>
        List<IPlayer> _selected = new List<IPlayer>();
        /// <summary>
        /// Sort direction for the next click on the current column. It is flipped after each load.
        /// </summary>
        bool _sortDesc;
        enum SortBy
        {
            SortbyName,
            SortbyKeypad,
            SortbyScore
        }
        /// <summary>
        /// Starts as score, which matches the order that Load shows.
        /// </summary>
        SortBy _sortBy = SortBy.SortbyScore;

        public bool FillUpWheel { get; set; }
        /// <summary>
        /// Set by HandleOK. It is 0 when fill-up is off.
        /// </summary>
        public int NumberOfSlots { get; set; }


        /// <summary>
        /// Stores its dependencies before InitializeComponent, because the Load handler reads them.
        /// </summary>
        internal SelectPlayerForm( List<IPlayer> players, Settings settings, IPlugin plugin, IPluginSink sink)
        {
            _players = players;
            _sink = sink;
            _plugin = plugin;
            _settings = settings;
            InitializeComponent();
        }

        private void SelectPlayerForm_Load(object sender, EventArgs e)
        {
            try
            {
                // false means highest score first, so SelectItems(10) below checks the ten best
                // players.
                LoadByScores( false);
                // Starts disabled. Checking items in SelectItems raises ItemChecked, and UpdateUI
                // then enables OK if the count is allowed.
                buttonOK.Enabled = false;
                CenterToParent();
                // A width of -2 asks the ListView to autosize the column to its header.
                listViewPlayers.Columns[0].Width = -2;
                listViewPlayers.Columns[1].Width = -2;
                listViewPlayers.Columns[2].Width = -2;
                SelectItems(10);
                LoadExplanation();
                listViewPlayers.Focus();
                // Runs after SelectItems, so prize mode ends with the fill-up controls off.
                // UpdateUI never touches them in that mode.
                if (_settings.Mode == Settings.DrawMode.ModeDrawPrize)
                {
                    checkBoxFillup.Enabled = false;
                    checkBoxFillup.Checked = false;
                    labelNumberOfSlots.Enabled = false;
                    comboBoxSlots.Enabled = false;
                }
            }
            catch ( Exception ex )
            {
                // Any failure during setup is reported through the plugin sink instead of escaping
                // the Load event.
                _sink.Utils.ReportException(ex, _plugin);
            }
        }

        private void LoadExplanation()
        {
            // A mode not listed here keeps the label text from the designer.
            switch(_settings.Mode)
            {
                case Settings.DrawMode.ModeDrawPrize:
                    labelExplanation.Text = Properties.Resources.SelectTeamsForPrize;
                    break;
                case Settings.DrawMode.ModeDrawTeam:
                    labelExplanation.Text = Properties.Resources.SelectTeams;
                    break;
                case Settings.DrawMode.ModeDrawPoints:
                    labelExplanation.Text = Properties.Resources.SelectTeamsForPoints;
                    break;
            }
        }

        /// <summary>
        /// Sorts alphabetically, and in reverse when desc is true.
        /// </summary>
        private void LoadByName(bool desc)
        {
            PushSelected();
            listViewPlayers.Items.Clear();
            List<IPlayer> sorted = null;
            if (desc) sorted = _players.OrderByDescending(player => player.Name).ToList();
            else sorted = _players.OrderBy(player => player.Name).ToList();
            foreach (IPlayer player in sorted)
            {
                AddPlayer(player);
            }
            PopSelected();
        }

        /// <summary>
        /// Re-checks each rebuilt row whose Tag is in _selected. Every check raises ItemChecked and
        /// so runs UpdateUI.
        /// </summary>
        private void PopSelected()
        {
            foreach (var item in listViewPlayers.Items)
            {
                if ( _selected.Contains((item as ListViewItem).Tag as IPlayer))
                {
                    (item as ListViewItem).Checked = true;
                }
            }
        }

        /// <summary>
        /// Must run before Items.Clear, because clearing the rows would lose the checks.
        /// </summary>
        private void PushSelected()
        {
            _selected.Clear();
            foreach (var item in listViewPlayers.CheckedItems)
            {
                _selected.Add((item as ListViewItem).Tag as IPlayer);
            }
        }

        private void LoadByScores(bool desc)
        {
            PushSelected();
            listViewPlayers.Items.Clear();
            List<IPlayer> sorted = null;
            // Unlike the other loads, desc false puts the highest score first, and true puts the
            // lowest first. Ties are ordered by name.
            if (desc) sorted = _players.OrderBy(player => player.Score).ThenBy(p => p.Name).ToList();
            else sorted = _players.OrderByDescending(player => player.Score).ThenBy(p => p.Name).ToList();
            foreach (IPlayer player in sorted)
            {
                AddPlayer(player);
            }
            PopSelected();
        }

        private void AddPlayer(IPlayer player)
        {
            // Tag keeps the player object so checked rows can be mapped back to players.
            var item = listViewPlayers.Items.Add(player.Name);
            // A negative keypad number is shown as "-".
            item.SubItems.Add(player.Keypad >= 0 ? player.Keypad.ToString() : "-");
            item.SubItems.Add(player.Score.ToString());
            item.Tag = player;
        }

        private void LoadByKeypad(bool desc)
        {
            PushSelected();
            listViewPlayers.Items.Clear();
            List<IPlayer> sorted = null;
            // No tie-breaker is used. OrderBy is stable, so players with the same keypad number
            // keep their order from _players.
            if (desc) sorted = _players.OrderByDescending(player => player.Keypad).ToList();
            else sorted = _players.OrderBy(player => player.Keypad).ToList();
            foreach (IPlayer player in sorted)
            {
                AddPlayer(player);
            }
            PopSelected();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            HandleOK();
        }

        private void HandleOK()
        {
            // Appends the checked players in their current display order.
            foreach (var item in listViewPlayers.CheckedItems)
            {
                _allPlayers.Add((item as ListViewItem).Tag as IPlayer);
            }
            FillUpWheel = checkBoxFillup.Checked;
            if (FillUpWheel)
            {
                // When fill-up is checked, the combo box has been filled by LoadSlots, which
                // selects its last item.
                NumberOfSlots = (comboBoxSlots.SelectedItem as ComboboxItem).Value;
            }
            else
            {
                NumberOfSlots = 0;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void listViewPlayers_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void listViewPlayers_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking a new column starts with desc false, and clicking the same column again
            // reverses it. For example, the first click on Score reloads the same highest-first
            // order, and the second click shows lowest first.
            if (e.Column == 0)
            {
                if (_sortBy != SortBy.SortbyName) _sortDesc = false;
                LoadByName(_sortDesc);
                _sortDesc = !_sortDesc;
                _sortBy = SortBy.SortbyName;
            }

            if (e.Column == 1)
            {
                if (_sortBy != SortBy.SortbyKeypad) _sortDesc = false;
                LoadByKeypad(_sortDesc);
                _sortDesc = !_sortDesc;
                _sortBy = SortBy.SortbyKeypad;
            }

            if (e.Column == 2)
            {
                if ( _sortBy != SortBy.SortbyScore)
                    _sortDesc = false;
                LoadByScores(_sortDesc);
                _sortDesc = !_sortDesc;
                _sortBy = SortBy.SortbyScore;
            }
        }

        private void listViewPlayers_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            // OK needs at least 2 checked players in team mode, or 1 in the other modes, and no
            // more than Globals.MaxSegments.
            int n = listViewPlayers.CheckedItems.Count;
            int minimum = _settings.Mode == Settings.DrawMode.ModeDrawTeam ? 2 : 1;
            if (n >= minimum && n <= Globals.MaxSegments)
            {
                buttonOK.Enabled = true;
            }
            else
            {
                buttonOK.Enabled = false;
            }
            // In prize mode the fill-up controls stay as Load left them.
            if (_settings.Mode != Settings.DrawMode.ModeDrawPrize)
            {
                if (_settings.Mode == Settings.DrawMode.ModeDrawTeam)
                {
                    // Fill-up is offered in team mode only while fewer than half of MaxSegments
                    // are checked. Integer division applies.
                    checkBoxFillup.Enabled = (n < Globals.MaxSegments / 2);
                }
                else
                {
                    checkBoxFillup.Enabled = true;
                }
                comboBoxSlots.Enabled = checkBoxFillup.Enabled && checkBoxFillup.Checked;
                if (!checkBoxFillup.Enabled)
                {
                    // Unchecking raises CheckedChanged, which runs UpdateUI again with the box now
                    // off.
                    checkBoxFillup.Checked = false;
                }
                else
                {
                    if (comboBoxSlots.Enabled)
                    {
                        // Rebuilt on each change, because in team mode the choices depend on the
                        // checked count.
                        LoadSlots();
                    }
                    else
                    {
                        comboBoxSlots.Items.Clear();
                    }
                }
            }
        }

        private void buttonFirst5_Click(object sender, EventArgs e)
        {
            SelectItems(5);
        }

        private void buttonFirst10_Click(object sender, EventArgs e)
        {
            SelectItems(10);
        }

        private void buttonFirst20_Click(object sender, EventArgs e)
        {
            SelectItems(20);
        }

        private void buttonFirst30_Click(object sender, EventArgs e)
        {
            SelectItems(30);
        }

        private void buttonSelectNone_Click(object sender, EventArgs e)
        {
            SelectItems(0);
        }

        /// <summary>
        /// Checks the first howmany rows in the current display order, or all rows if there are
        /// fewer. A value of 0 only clears the checks.
        /// </summary>
        private void SelectItems( int howmany)
        {
            ClearSelection();
            if (howmany > 0)
            {
                int n = 0;
                foreach (var item in listViewPlayers.Items)
                {
                    (item as ListViewItem).Checked = true;
                    n++;
                    if (n == howmany)
                    {
                        break;
                    }
                }
            }
        }

        private void ClearSelection()
        {
            foreach (ListViewItem item in listViewPlayers.CheckedItems)
            {
                item.Checked = false;
            }
        }

        private void LoadSlots()
        {
            comboBoxSlots.Items.Clear();
            int div = 0;
            // Slot choices are multiples of div: the checked team count in team mode, or 10 in
            // points mode. For example, with 5 teams and MaxSegments of 24, max is 4, so the
            // choices are 5, 10, 15 and 20.
            if (_settings.Mode == Settings.DrawMode.ModeDrawTeam) div = listViewPlayers.CheckedItems.Count;
            if (_settings.Mode == Settings.DrawMode.ModeDrawPoints) div = 10;
            if (div > 0)
            {
                int max = Globals.MaxSegments / div;
                for (int i = 1; i <= max; i++)
                {
                    comboBoxSlots.Items.Add(new ComboboxItem
                    {
                        Text = string.Format(Properties.Resources.SlotsCombo, (i*div)),
                        Value = i*div
                    });
                }
                // Preselects the largest choice.
                comboBoxSlots.SelectedIndex = comboBoxSlots.Items.Count - 1;
            }
        }

        private void checkBoxFillup_CheckedChanged(object sender, EventArgs e)
        {
            // The fill-up box changes whether the slot combo is enabled and filled, so the whole
            // UI state is recomputed.
            UpdateUI();
        }
    }
}
