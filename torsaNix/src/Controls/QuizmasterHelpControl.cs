/*
 * Builds the quizmaster's help overlay from three children: a centred image, a silver ellipse and
 * a vertical flow panel of eight image-and-text shortcut boxes, each tagged with an Action. The
 * constructor creates the boxes once through NewTextBox, which copies the current colour
 * properties into each box. Layout resizes the boxes and re-centres the image and ellipse on each
 * pass. Callers find a box by Action through SetItemText, Enable and Disable, or switch every box
 * at once with EnableAll and DisableAll.
 */
using System;
using System.Drawing;
using QXPF;
using IQLib;
using torsaNix.Properties;
using Resources = torsaNix.Properties.Resources;
using torsaNix.Helpers;

namespace torsaNix.Controls
{
    /// <summary>
    /// The control that presents the help shortcuts to the quizmaster
    /// </summary>
    internal class QuizmasterHelpControl : Composite
    {
        /// <summary>
        /// Each value is stored in one shortcut box's Tag and matched by name; the constructor
        /// creates a box for all eight members.
        /// </summary>
        public enum Action { ScoreBoard, TeamControl, Chart, GroupChart, ExitApplication, NextSlide, HardwareConnect, SkipToEnd }
        
        private FlowPanel _flowLayout = new FlowPanel();
        private ImageBox centerImage = new ImageBox();
        private Ellipse _ellipse = new Ellipse();

        public Color TextboxFillColor1 { get; set; }
        public Color TextboxFillColor2 { get; set; }
        public Color TextboxHighColor1 { get; set; }
        public Color TextboxHighColor2 { get; set; }
        public Color FontColor { get; set; }
        public Color FontHighColor { get; set; }

        public QuizmasterHelpControl()
        {
            // NewTextBox reads these values when each box is created, so they are set before the
            // boxes are built; changing them later does not restyle boxes that already exist.
            TextboxFillColor1 = Color.FromArgb(23, 82, 158);
            TextboxFillColor2 = ColorHelper.Darker(TextboxFillColor1, 50);
            TextboxHighColor1 = Color.Gold;
            TextboxHighColor2 = ColorHelper.Darker(TextboxHighColor1, 30);
            FontColor = Color.White;
            FontHighColor = Color.Black;

            _flowLayout.Orientation = FlowPanel.OrientationType.Vertical;
            centerImage.Image = Resources.buzzee;
            centerImage.ImageScale = ImageBox.ImageScaleType.Scale;
            centerImage.SizeToImage();
            


            _ellipse.LineWidth = 5;
            _ellipse.LineColor = Color.Silver;
            AddChild((Visual)centerImage);
            AddChild((Visual)_ellipse);


            AddChild((Visual)_flowLayout);
            
            // The order of these calls is the order of the boxes in the vertical flow panel.
            _flowLayout.AddChild(NewTextBox(Resources.MenuExit, Resources.close, Action.ExitApplication));
            _flowLayout.AddChild(NewTextBox(Resources.MenuDisconnectHardware, Resources.usb, Action.HardwareConnect));
            _flowLayout.AddChild(NewTextBox(Resources.MenuChart, Resources.barchart, Action.Chart));
            _flowLayout.AddChild(NewTextBox(Resources.MenuGroupChart, Resources.barchart, Action.GroupChart));
            _flowLayout.AddChild(NewTextBox(Resources.MenuScores, Resources.coins, Action.ScoreBoard));
            _flowLayout.AddChild(NewTextBox(Resources.MenuAdvance, Resources.run, Action.NextSlide));
            _flowLayout.AddChild(NewTextBox(Resources.MenuSkipToEnd, Resources.fforward, Action.SkipToEnd));
            _flowLayout.AddChild(NewTextBox(Resources.MenuTeamControl, Resources.userssmall, Action.TeamControl));
        }

        private ImageTextBox NewTextBox(string text, Image image, QuizmasterHelpControl.Action action)
        {
            // The rectangle is empty because Layout assigns each box its real width and height.
            Rectangle rect8 = new Rectangle(0, 0, 0, 0);
            ImageTextBox textBox = new ImageTextBox(text, image, rect8);
            textBox.VTextAlign = TextBox.VTextAlignType.Center;
            textBox.Radius = 5;
            textBox.GradientColor1 = TextboxFillColor1;
            textBox.GradientColor2 = TextboxFillColor2;            
            textBox.LineColor = Color.Silver;
            textBox.FontColor = this.FontColor;            
            textBox.LineWidth = 4;
            textBox.Active = true;
            // SetItemText, Enable and Disable compare this Tag with the requested Action to find
            // the box.
            textBox.Tag = action;
            return textBox;
        }

        public override void Draw(Graphics gp)
        { 
            base.Draw(gp);
        }

        public override void Layout(Graphics gp, Rectangle bounds)
        {
            // Sizes are set before base.Layout so this pass lays the boxes out with them; for
            // example, bounds of 1000x600 give 200x100 boxes with font size 100 / 8 = 12.
            foreach (Visual child in _flowLayout.Children)
            {
                ImageTextBox box = child as ImageTextBox;
                if (box != null)
                {
                    box.Width = (int)(bounds.Width / 5f);
                    box.Height = (int)(bounds.Height / 6f);
                    box.Font = FontHelper.CreateFont("Tahoma", box.Height / 8);
                }
            }            

            base.Layout(gp, bounds);
            // caluclate the middle of the box
            float centerX = bounds.Left + bounds.Width / 2;
            // The division here and on the line above is integer division before the float
            // conversion, so Top 0 and Height 601 give 300, not 300.5.
            float centerY = bounds.Top + bounds.Height / 2;
            
            this.centerImage.Center = new Point((int)centerX, (int)centerY);

            // CenterIn centres the MakeSquare rectangle in the bounds, then Inflate(-50, -50)
            // removes 50 pixels from each side, leaving it 100 smaller in each dimension with the
            // same centre.
            Rectangle ellipseShape = Visual.MakeSquare(bounds);
            ellipseShape = Visual.CenterIn(bounds, ellipseShape);
            ellipseShape.Inflate(-50, -50);
            _ellipse.Box = ellipseShape;
        }

        /// <summary>
        /// Change the text of item that performs the requested Action
        /// </summary>
        internal void SetItemText(Action action, string text)
        {
            foreach (Visual child in _flowLayout.Children)
            {
                // Children with a null Tag are skipped, the loop stops at the first matching
                // ImageTextBox, and an Action with no box changes nothing.
                if (child.Tag != null && child.Tag.ToString() == action.ToString())
                {
                    ImageTextBox box = child as ImageTextBox;
                    if (box != null)
                    {
                        box.Text = text;
                        break;
                    }
                }
            }
        }

        internal void Disable(Action action)
        {
            foreach (Visual child in _flowLayout.Children)
            {
                if (child.Tag != null && child.Tag.ToString() == action.ToString())
                {
                    // Unlike SetItemText, this disables any child type whose tag matches.
                    child.Disabled = true;
                    break;
                }
            }
        }

        internal void DisableAll()
        {
            foreach (Visual child in _flowLayout.Children)
            {
                child.Disabled = true;
            }
        }
        

        internal void Enable(Action action)
        {
            foreach (Visual child in _flowLayout.Children)
            {
                if (child.Tag != null && child.Tag.ToString() == action.ToString())
                {
                    child.Disabled = false;
                    break;
                }
            }
        }

        internal void EnableAll()
        {
            foreach (Visual child in _flowLayout.Children)
            {
                child.Disabled = false;
            }
        }
    }
}
