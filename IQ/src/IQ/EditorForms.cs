/*
 * Holds the editor's small windows: an about box, a quiz properties dialog, a yes/no question
 * about linking large videos, a slide preview, an options dialog and a startup splash. The dialogs
 * lay out their controls through DialogLayout.Build and DialogLayout.Row. Each dialog takes its
 * starting values from its constructor, its properties or the saved settings. Callers read
 * PropertiesForm's results through its properties and SizeFromResult. PreferencesForm writes its
 * own changes to the settings as it closes. The splash screen keeps its single instance in a
 * static field, so ShowForm must run before CloseForm can close it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using IQ.Dialogs;
using IQ.Properties;
using IQLib;
using Resources = IQ.Properties.Resources;

namespace IQ
{
    /// <summary>Name and version of the editor.</summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            Text = Resources.iQStudio;
            DialogLayout.Build(this, 320, 100);
            Controls.Add(new Label
            {
                Text = Resources.iQStudio + Environment.NewLine + "Version " + Assembly.GetExecutingAssembly().GetName().Version,
                Location = new Point(12, 12),
                Size = new Size(296, 44)
            });
        }
    }

    /// <summary>
    /// Quiz properties: the page size and the protection of the quiz (licence key and expiry date).
    /// </summary>
    public class PropertiesForm : Form
    {
        /// <summary>
        /// The order must match the combo items added below, because the selected index is used
        /// directly as an index into this array; for example, the 16:9 item at index 1 gives 1365 x
        /// 768.
        /// </summary>
        private static readonly Size[] PageSizes = { new Size(1330, 1000), new Size(1365, 768), new Size(1440, 900) };
        private readonly ComboBox _comboPageSize = new ComboBox();
        private readonly TextBox _textBoxLicenseKey = new TextBox();
        private readonly DateTimePicker _dateExpiration = new DateTimePicker();

        public PropertiesForm(SlideStore store)
        {
            Text = "Quiz properties";
            DialogLayout.Build(this, 360, 136);
            _comboPageSize.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboPageSize.Items.AddRange(new object[] { "4:3 (1330 x 1000)", "16:9 (1365 x 768)", "16:10 (1440 x 900)" });
            // Array.IndexOf compares sizes by value. A page size not in the list, such as 1024 x
            // 768, gives -1, which Math.Max turns into 0, so the 4:3 entry is selected.
            _comboPageSize.SelectedIndex = Math.Max(0, Array.IndexOf(PageSizes, store.SourceDeviceRect.Size));
            DialogLayout.Row(this, 0, "Page size", _comboPageSize);
            DialogLayout.Row(this, 1, "Licence key", _textBoxLicenseKey);
            // An unticked box means the quiz has no expiry date, and the getter then reports
            // DateTime.MinValue.
            _dateExpiration.ShowCheckBox = true;
            _dateExpiration.Checked = false;
            DialogLayout.Row(this, 2, "Expires on", _dateExpiration);
        }

        public string LicenseKey
        {
            get { return _textBoxLicenseKey.Text; }
            // A null key is stored as an empty string.
            set { _textBoxLicenseKey.Text = value ?? string.Empty; }
        }

        /// <summary>The last day the quiz may be played; DateTime.MinValue (box unticked) for none.</summary>
        public DateTime ExpirationDate
        {
            // .Date drops the time of day, so the result is midnight of the chosen day.
            get { return _dateExpiration.Checked ? _dateExpiration.Value.Date : DateTime.MinValue; }
            set
            {
                // Any value not after the picker's MinDate, DateTime.MinValue included, leaves the
                // box unticked and the picker's value untouched. The value is only assigned when
                // the box is ticked, because DateTimePicker rejects a value below MinDate.
                _dateExpiration.Checked = value > _dateExpiration.MinDate;
                if (_dateExpiration.Checked)
                {
                    _dateExpiration.Value = value;
                }
            }
        }

        public Size SizeFromResult()
        {
            // The list is a DropDownList whose index is always set in the constructor, so the
            // index stays within PageSizes.
            return PageSizes[_comboPageSize.SelectedIndex];
        }
    }

    /// <summary>Asks whether a big video is linked (Yes) or embedded in the quiz (No).</summary>
    public class LinkVideoDialog : IQLib.Forms.YesNoDialog
    {
        public LinkVideoDialog()
            : base("Video", "This video is large. Link to the file instead of embedding it in the quiz?", "Link", "Embed")
        {
        }
    }

    /// <summary>Shows a slide as it looks in the show.</summary>
    public class PreviewForm : Form
    {
        private readonly PictureBox _pictureBox = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.Black };

        public PreviewForm(Point location)
        {
            Text = "Preview";
            StartPosition = FormStartPosition.Manual;
            Location = location;
            ClientSize = new Size(800, 600);
            // KeyPreview lets Escape reach the form even when the picture box has focus; a click
            // on the picture also closes the window.
            KeyPreview = true;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            _pictureBox.Click += (s, e) => Close();
            Controls.Add(_pictureBox);
        }

        public Image Image
        {
            get { return _pictureBox.Image; }
            set { _pictureBox.Image = value; }
        }
    }

    /// <summary>Editor options: the look of the ribbon and the details shown under thumbnails.</summary>
    public class PreferencesForm : Form
    {
        /// <summary>
        /// The member names are saved as text in Settings.GuiStyle, so renaming a member stops
        /// earlier saved values from matching any item.
        /// </summary>
        public enum GuiStyle
        {
            GuiMetro,
            GuiOfficeSilver,
            GuiStudioLight
        }

        private readonly ComboBox _comboStyle = new ComboBox();
        private readonly CheckBox _checkBoxDetails = new CheckBox();

        public PreferencesForm()
        {
            Text = "Options";
            DialogLayout.Build(this, 320, 108);
            _comboStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (GuiStyle style in Enum.GetValues(typeof(GuiStyle)))
            {
                _comboStyle.Items.Add(style.ToString());
            }
            // If the saved text matches no item, the list stays without a selection, and the null
            // check on closing keeps the saved style unchanged.
            _comboStyle.SelectedItem = Settings.Default.GuiStyle;
            _checkBoxDetails.Checked = Settings.Default.ShowThumbnailDetails;
            DialogLayout.Row(this, 0, "Style", _comboStyle);
            DialogLayout.Row(this, 1, "Thumbnail details", _checkBoxDetails);
            // Settings are written only when the dialog closes with OK; any other way of closing
            // discards the changes.
            FormClosing += (s, e) =>
            {
                if (DialogResult == DialogResult.OK)
                {
                    if (_comboStyle.SelectedItem != null)
                    {
                        Settings.Default.GuiStyle = (string)_comboStyle.SelectedItem;
                    }
                    Settings.Default.ShowThumbnailDetails = _checkBoxDetails.Checked;
                    Settings.Default.Save();
                }
            };
        }
    }

    /// <summary>The embedded web browser of the View tab.</summary>
    public class NavigatingBrowser : WebBrowser
    {
    }

    /// <summary>Splash window shown while the editor starts; the main form closes it once active.</summary>
    public class SplashScreen : Form
    {
        private static SplashScreen _splash;

        /// <summary>
        /// The constructor is private, so only ShowForm creates a splash screen.
        /// </summary>
        private SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 120);
            ShowInTaskbar = false;
            Controls.Add(new Label { Text = Resources.iQStudio, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericSansSerif, 20f) });
        }

        public static void ShowForm()
        {
            _splash = new SplashScreen();
            _splash.Show();
            // Refresh paints the window at once, because Program calls ShowForm before
            // Application.Run starts the message loop that would otherwise paint it.
            _splash.Refresh();
        }

        /// <summary>
        /// Calling this again, or before ShowForm, does nothing because the field is null.
        /// </summary>
        public static void CloseForm()
        {
            if (_splash != null)
            {
                _splash.Close();
                _splash = null;
            }
        }
    }
}
