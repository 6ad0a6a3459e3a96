/*
 * Runs a modal settings dialog for the horse race. The constructor keeps a Settings object,
 * ConfigForm_Load copies its values into the controls, and buttonOK_Click writes them back before
 * closing with DialogResult.OK, while Cancel closes without touching Settings. The horse count
 * decides whether the fifth and sixth lane title and points fields are shown, both at load and
 * whenever the numeric control changes. Browse loads an image file into the background picture box
 * or one of four billboard picture boxes and remembers the folder for next time. Exceptions during
 * load, save, colour picking and browsing go to the sink's ReportException along with the plugin
 * instead of propagating.
 */
using System;
using System.Windows.Forms;

using TORVORIO.QX.Plugin;
using System.Drawing;

namespace Horserace
{
    public partial class ConfigForm : Form
    {
        /// <summary>
        /// Read in ConfigForm_Load and written only in buttonOK_Click.
        /// </summary>
        private Settings _settings;
        /// <summary>
        /// When false, ConfigForm_Load shows the evaluation message and disables most editing
        /// controls.
        /// </summary>
        private bool _qxl;
        /// <summary>
        /// Static, so custom colours picked in one ConfigForm are offered again in later instances
        /// during the process; it starts as an empty array.
        /// </summary>
        static private int[] _customColors = new int[0];
        private IPluginSink _sink;
        private IPlugin _plugin;

        /// <summary>
        /// Only stores references here; the controls are filled from settings later, in
        /// ConfigForm_Load.
        /// </summary>
        public ConfigForm(Settings settings, bool QXL, IPluginSink sink, IPlugin plugin)
        {
            InitializeComponent();
            _settings = settings;
            _qxl = QXL;
            _sink = sink;
            _plugin = plugin;
        }

        private void ConfigForm_Load(object sender, EventArgs e)
        {
            try
            {
                pictureBoxClose.Image = Resources.closefinish;
                pictureBoxDistant.Image = Resources.distantfinish;

                // if not in the right version of QxL, we disable all functionality as it is only available in the QXL version
                if (!_qxl)
                {
                    MessageBox.Show(Resources.EvaluationMessage, Resources.HorseRacing,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    textBoxTitleA.Enabled = false;
                    textBoxTitleB.Enabled = false;
                    textBoxTitleC.Enabled = false;
                    textBoxTitleD.Enabled = false;
                    textBoxTitleE.Enabled = false;
                    textBoxTitleF.Enabled = false;
                    textBox1st.Enabled = false;
                    textBox2nd.Enabled = false;
                    textBox3rd.Enabled = false;
                    textBox4th.Enabled = false;
                    textBox5th.Enabled = false;
                    textBox6th.Enabled = false;
                    numericNumHorses.Enabled = false;
                    checkBoxMiniMap.Enabled = false;
                    trackBarDistribution.Enabled = false;
                    textBoxHeader.Enabled = false;
                    radioButton30.Enabled = false;
                    radioButton50.Enabled = false;
                    radioButton90.Enabled = false;
                    // buttonClearBackground.Enabled is assigned again below, so in this mode it
                    // becomes enabled again when a background image exists; the billboard browse
                    // and clear buttons are not disabled here.
                    buttonClearBackground.Enabled = false;
                    buttonBrowseBackground.Enabled = false;
                }

                textBoxHeader.Text = _settings.Header;
                textBoxTitleA.Text = _settings.Title1;
                textBoxTitleB.Text = _settings.Title2;
                textBoxTitleC.Text = _settings.Title3;
                textBoxTitleD.Text = _settings.Title4;
                textBoxTitleE.Text = _settings.Title5;
                textBoxTitleF.Text = _settings.Title6;
                textBox1st.Text = _settings.Points1.ToString();
                textBox2nd.Text = _settings.Points2.ToString();
                textBox3rd.Text = _settings.Points3.ToString();
                textBox4th.Text = _settings.Points4.ToString();
                textBox5th.Text = _settings.Points5.ToString();
                textBox6th.Text = _settings.Points6.ToString();

                // Assigning Value raises ValueChanged when it differs, which runs
                // numericNumHorses_ValueChanged; a NumberOfHorses outside the control's Minimum
                // and Maximum throws ArgumentOutOfRangeException, which the catch below reports.
                // Example: 5 shows the fifth lane fields and hides the sixth.
                numericNumHorses.Value = _settings.NumberOfHorses;
                textBox5th.Visible = _settings.NumberOfHorses > 4;
                label5th.Visible = _settings.NumberOfHorses > 4;
                textBoxTitleE.Visible = _settings.NumberOfHorses > 4;
                labelLane5.Visible = _settings.NumberOfHorses > 4;
                textBox6th.Visible = _settings.NumberOfHorses > 5;
                label6th.Visible = _settings.NumberOfHorses > 5;
                textBoxTitleF.Visible = _settings.NumberOfHorses > 5;
                labelLane6.Visible = _settings.NumberOfHorses > 5;

                // ShowMiniMap is stored as an int, and only exactly 1 checks the box.
                checkBoxMiniMap.Checked = (_settings.ShowMiniMap == 1);
                // A value outside the track bar's range throws ArgumentOutOfRangeException, which
                // lands in the catch below.
                trackBarDistribution.Value = _settings.FinishDistribution;
                // If Track matches none of the three strings, all three buttons stay unchecked.
                radioButton30.Checked = _settings.Track == "30";
                radioButton50.Checked = _settings.Track == "50";
                radioButton90.Checked = _settings.Track == "90";

                if (_settings.BackgroundImage != null)
                {
                    pictureBoxBackground.Image = _settings.BackgroundImage;
                }
                // Keeps the clear button in step with whether a background image exists.
                buttonClearBackground.Enabled = (!(_settings.BackgroundImage == null));

                pictureBoxBillboard1.Image = _settings.BillBoard1;
                pictureBoxBillboard2.Image = _settings.BillBoard2;
                pictureBoxBillboard3.Image = _settings.BillBoard3;
                pictureBoxBillboard4.Image = _settings.BillBoard4;

                // Runs last so the form is positioned after its contents are set.
                CenterToParent();
            }
            catch (Exception ex)
            {
                _sink.Utils.ReportException(ex, _plugin);
            }
        }

        /// <summary>
        /// Settings are left as they were; only the dialog result tells the caller the edit was
        /// abandoned.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Copies every control back into Settings. If a points box does not hold an integer,
        /// int.Parse throws FormatException: the fields assigned before it keep their new values,
        /// the dialog stays open because DialogResult and Close are skipped, and the error goes to
        /// ReportException. Points5 and Points6 are parsed even when their boxes are hidden.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                _settings.BackgroundImage = pictureBoxBackground.Image;
                _settings.Header = textBoxHeader.Text;
                _settings.Title1 = textBoxTitleA.Text;
                _settings.Title2 = textBoxTitleB.Text;
                _settings.Title3 = textBoxTitleC.Text;
                _settings.Title4 = textBoxTitleD.Text;
                _settings.Title5 = textBoxTitleE.Text;
                _settings.Title6 = textBoxTitleF.Text;
                _settings.Points1 = int.Parse(textBox1st.Text);
                _settings.Points2 = int.Parse(textBox2nd.Text);
                _settings.Points3 = int.Parse(textBox3rd.Text);
                _settings.Points4 = int.Parse(textBox4th.Text);
                _settings.Points5 = int.Parse(textBox5th.Text);
                _settings.Points6 = int.Parse(textBox6th.Text);

                _settings.NumberOfHorses = (int)numericNumHorses.Value;
                _settings.ShowMiniMap = checkBoxMiniMap.Checked ? 1 : 0;
                _settings.FinishDistribution = trackBarDistribution.Value;
                // The three buttons share a container and so exclude one another; if none is
                // checked, Track keeps its earlier value.
                if (radioButton30.Checked)
                {
                    _settings.Track = "30";
                }
                if (radioButton50.Checked)
                {
                    _settings.Track = "50";
                }
                if (radioButton90.Checked)
                {
                    _settings.Track = "90";
                }

                _settings.BackgroundImage = pictureBoxBackground.Image;

                _settings.BillBoard1 = pictureBoxBillboard1.Image;
                _settings.BillBoard2 = pictureBoxBillboard2.Image;
                _settings.BillBoard3 = pictureBoxBillboard3.Image;
                _settings.BillBoard4 = pictureBoxBillboard4.Image;

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                _sink.Utils.ReportException(ex, _plugin);
            }
        }

        /// <summary>
        /// Each colour button handler passes its own button to BrowseColor; if sender is not a
        /// Button, the cast yields null and the resulting exception is reported inside BrowseColor.
        /// </summary>
        private void buttonPickColorD_Click(object sender, EventArgs e)
        {
            BrowseColor(sender as Button);
        }

        private void buttonPickColorA_Click(object sender, EventArgs e)
        {
            BrowseColor(sender as Button);
        }

        private void buttonPickColorB_Click(object sender, EventArgs e)
        {
            BrowseColor(sender as Button);
        }

        private void buttonPickColorC_Click(object sender, EventArgs e)
        {
            BrowseColor(sender as Button);
        }

        private void buttonPickColorE_Click(object sender, EventArgs e)
        {
            BrowseColor(sender as Button);
        }

        private void buttonPickColorF_Click(object sender, EventArgs e)
        {
            BrowseColor(sender as Button);
        }

        /// <summary>
        /// Opens a ColorDialog preset to the button's current BackColor. On OK it recolours the
        /// button and saves the dialog's custom colours into the shared static array; on cancel
        /// nothing changes.
        /// </summary>
        private void BrowseColor(Button sender)
        {
            try
            {
                ColorDialog dialog = new ColorDialog();
                dialog.Color = sender.BackColor;
                dialog.CustomColors = _customColors;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    sender.BackColor = dialog.Color;
                    _customColors = dialog.CustomColors;
                }
            }
            catch (Exception ex)
            {
                _sink.Utils.ReportException(ex, _plugin);
            }
        }

        /// <summary>
        /// With the designer's Minimum of 4 and Maximum of 6 the value normally stays in range.
        /// Otherwise the user is warned and the value is forced to 6, which raises this handler
        /// again with a valid value. Lane fields are then shown as in ConfigForm_Load: for example,
        /// 4 hides both the fifth and sixth fields.
        /// </summary>
        private void numericNumHorses_ValueChanged(object sender, EventArgs e)
        {
            int value = (int)numericNumHorses.Value;
            if (value < 4 || value > 6)
            {
                MessageBox.Show(Resources.InvalidNumber);
                value = 6;
                numericNumHorses.Value = 6;
            }
            textBox5th.Visible = value > 4;
            label5th.Visible = value > 4;
            textBoxTitleE.Visible = value > 4;
            labelLane5.Visible = value > 4;
            textBox6th.Visible = value > 5;
            label6th.Visible = value > 5;
            textBoxTitleF.Visible = value > 5;
            labelLane6.Visible = value > 5;
        }

        /// <summary>
        /// The cleared image (null) is stored into Settings.BackgroundImage only if OK is pressed.
        /// </summary>
        private void buttonClearBackground_Click(object sender, EventArgs e)
        {
            pictureBoxBackground.Image = null;
            buttonClearBackground.Enabled = false;
        }

        /// <summary>
        /// Null until the first successful Browse; it is shared by the background and billboard
        /// pickers.
        /// </summary>
        private string _lastFolder;    // this stores the last folder 

        // Function to browse for an image file
        private void Browse(PictureBox pictureBox)
        {

            try
            {

                OpenFileDialog folderDlg = new OpenFileDialog();

                // Set the filter to all supported file types
                folderDlg.Filter = _sink.Utils.ImageFileFilter;

                // If this is not the first time, seet default folder to the last folder
                if (_lastFolder != null) folderDlg.InitialDirectory = _lastFolder;

                // Otherwise set the default to the My Pictures folder
                else folderDlg.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);

                if (folderDlg.ShowDialog() == DialogResult.OK)
                {
                    pictureBox.Image = Image.FromFile(folderDlg.FileName);
                    _lastFolder = System.IO.Path.GetDirectoryName(folderDlg.FileName);
                }
            }
            catch (Exception ex)
            {
                _sink.Utils.ReportException(ex, _plugin);
            }
        }

        /// <summary>
        /// Enables Clear after Browse returns, whether or not an image was chosen.
        /// </summary>
        private void buttonBrowseBackground_Click(object sender, EventArgs e)
        {
            this.Browse(pictureBoxBackground);
            buttonClearBackground.Enabled = true;
        }

        /// <summary>
        /// The billboard browse and clear handlers change only the picture box; the images reach
        /// Settings through buttonOK_Click.
        /// </summary>
        private void buttonBrowseBillboard1_Click(object sender, EventArgs e)
        {
            this.Browse(pictureBoxBillboard1);
        }

        private void buttonClearBillboard1_Click(object sender, EventArgs e)
        {
            pictureBoxBillboard1.Image = null;
        }

        private void buttonBrowseBillboard2_Click(object sender, EventArgs e)
        {
            this.Browse(pictureBoxBillboard2);
        }

        private void buttonClearBillboard2_Click(object sender, EventArgs e)
        {
            pictureBoxBillboard2.Image = null;
        }

        private void buttonBrowseBillboard3_Click(object sender, EventArgs e)
        {
            this.Browse(pictureBoxBillboard3);
        }

        private void buttonClearBillboard3_Click(object sender, EventArgs e)
        {
            pictureBoxBillboard3.Image = null;
        }

        private void buttonBrowseBillboard4_Click(object sender, EventArgs e)
        {
            this.Browse(pictureBoxBillboard4);
        }

        private void buttonClearBillboard4_Click(object sender, EventArgs e)
        {
            pictureBoxBillboard4.Image = null;
        }
    }
}
