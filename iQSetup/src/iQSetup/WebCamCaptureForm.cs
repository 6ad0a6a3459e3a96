/*
 * Lets the user choose a camera and keep a still picture for the avatar. The constructor builds
 * the layout in code. OnLoad fills the camera list from DirectShow's video input devices, or shows
 * a message and disables the controls when there are none. Capture copies the preview image into
 * Bitmap and closes with OK. Cancel or Esc closes with Cancel and leaves Bitmap null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DirectShowLib;

namespace iQSetup
{
    /// <summary>
    /// Takes an avatar picture with a camera. The cameras are the video capture devices that
    /// DirectShow lists; without one the form says so and only Cancel is possible. Capture keeps
    /// the picture shown in the preview as Bitmap and closes with OK.
    /// </summary>
    public class WebCamCaptureForm : Form
    {
        private PictureBox pictureBoxPreview = new PictureBox();
        private ComboBox comboBoxCameras = new ComboBox();
        private Label labelStatus = new Label();
        private Button buttonCapture = new Button();
        private Button buttonCancel = new Button();

        public WebCamCaptureForm()
        {
            Text = Resource1.Avatar;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 340);
            comboBoxCameras.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxCameras.SetBounds(12, 12, 336, 21);
            pictureBoxPreview.SetBounds(12, 42, 336, 252);
            pictureBoxPreview.BorderStyle = BorderStyle.FixedSingle;
            pictureBoxPreview.SizeMode = PictureBoxSizeMode.Zoom;
            // The status label sits inside the preview's area (x 20 to 340, y 150 to 180, within a
            // box spanning 12 to 348 and 42 to 294), so its message reads over the empty preview.
            labelStatus.SetBounds(20, 150, 320, 30);
            labelStatus.TextAlign = ContentAlignment.MiddleCenter;
            buttonCapture.Text = "Capture";
            buttonCapture.SetBounds(192, 305, 75, 25);
            buttonCapture.Click += buttonCapture_Click;
            buttonCancel.Text = "Cancel";
            // On a modal dialog this button's DialogResult closes the form, and CancelButton below
            // makes Esc do the same.
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(273, 305, 75, 25);
            Controls.AddRange(new Control[] { comboBoxCameras, labelStatus, pictureBoxPreview, buttonCapture, buttonCancel });
            // Puts the label at the front of the z-order so the preview box cannot paint over the
            // message.
            labelStatus.BringToFront();
            CancelButton = buttonCancel;
        }

        /// <summary>The captured picture; null until Capture was pressed.</summary>
        public Bitmap Bitmap { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Devices are listed at load rather than in the constructor, so the list shows the
            // cameras present when the dialog opens, by name and in DirectShow's order.
            foreach (DsDevice camera in DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice))
            {
                comboBoxCameras.Items.Add(camera.Name);
            }
            // With no camera, the list and Capture are disabled and the label stays visible, so
            // Cancel is the only way out.
            if (comboBoxCameras.Items.Count == 0)
            {
                labelStatus.Text = "No camera found.";
                comboBoxCameras.Enabled = false;
                buttonCapture.Enabled = false;
            }
            else
            {
                labelStatus.Visible = false;
                comboBoxCameras.SelectedIndex = 0;
            }
        }

        private void buttonCapture_Click(object sender, EventArgs e)
        {
            // Without a preview image the click does nothing and the dialog stays open.
            if (pictureBoxPreview.Image != null)
            {
                // The Bitmap constructor draws a new copy, so the result does not depend on the
                // preview's image, and setting DialogResult ends ShowDialog with OK.
                Bitmap = new Bitmap(pictureBoxPreview.Image);
                DialogResult = DialogResult.OK;
            }
        }
    }
}
