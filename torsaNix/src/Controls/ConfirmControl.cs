/*
 * Builds a confirmation dialog from a framed box, a question text box and two image buttons, then
 * positions them whenever Layout is called. The constructor sets the color properties first,
 * because the box, the question text and both buttons copy those colors while they are built. Each
 * button carries its Action value in Tag. Layout shrinks the given bounds, puts the question
 * across the upper part, and places Yes at the lower left and No at the lower right.
 */
using System;
using QXPF;
using System.Drawing;
using torsaNix.Properties;

namespace torsaNix.Controls
{
    class ConfirmControl : Composite
    {
        /// <summary>
        /// Values stored in each button's Tag to tell the Yes button from the No button.
        /// </summary>
        public enum Action
        {
            ConfirmYes,
            ConfirmNo
        }

        /// <summary>
        /// The color properties are read only while the constructor builds the children, so
        /// assigning them later leaves the existing box, text and buttons unchanged.
        /// </summary>
        public Color TextboxFillColor1
        {
            get;
            set;
        }

        public Color TextboxFillColor2
        {
            get;
            set;
        }

        public Color TextboxHighColor1
        {
            get;
            set;
        }

        public Color TextboxHighColor2
        {
            get;
            set;
        }

        public Color FontColor
        {
            get;
            set;
        }

        public Color FontHighColor
        {
            get;
            set;
        }

        public Color DialogboxFillColor1
        {
            get;
            set;
        }

        public Color DialogboxFillColor2
        {
            get;
            set;
        }

        public ConfirmControl()
        {
            // Each second color of a pair is derived from the first through ColorHelper.Darker, so
            // the first color must already be assigned.
            TextboxFillColor1 = Color.FromArgb(23, 82, 158);
            TextboxFillColor2 = IQLib.ColorHelper.Darker(TextboxFillColor1, 50);
            TextboxHighColor1 = Color.Gold;
            TextboxHighColor2 = IQLib.ColorHelper.Darker(TextboxHighColor1, 30);
            FontColor = Color.White;
            FontHighColor = Color.Black;
            DialogboxFillColor1 = Color.FromArgb(23, 82, 158);
            DialogboxFillColor2 = IQLib.ColorHelper.Darker(DialogboxFillColor1, 50);

            _dialogBox = new Box();
            _dialogBox.Radius = 5;
            _dialogBox.LineWidth = 4;
            _dialogBox.GradientColor1 = DialogboxFillColor1;
            _dialogBox.GradientColor2 = DialogboxFillColor2;
            _dialogBox.LineColor = Color.White;
            AddChild(_dialogBox);

            // NewTextBox reads TextboxFillColor1/2 and FontColor, so it must run after those
            // properties are set above.
            _itbYes = NewTextBox(Properties.Resources.ConfirmYes, Properties.Resources.checksmall, Action.ConfirmYes);
            AddChild(_itbYes);

            _itbNo = NewTextBox(Properties.Resources.ConfirmNo, Properties.Resources.wrongsmall, Action.ConfirmNo);
            AddChild(_itbNo);

            _text = new TextBox(Properties.Resources.ConfirmQuestion);
            _text.FontColor = Color.White;
            _text.FillColor = DialogboxFillColor2;
            _text.LineColor = Color.White;
            _text.Radius = 4;
            AddChild(_text);
        }

        ImageTextBox _itbYes;
        ImageTextBox _itbNo;
        TextBox _text;
        Box _dialogBox;

        ImageTextBox NewTextBox(string text, Image image, Action action)
        {
            // The button starts with a zero-sized rectangle and gets its real Box only in Layout.
            ImageTextBox itb = new ImageTextBox(text, image, new Rectangle(0, 0, 0, 0));
            itb.VTextAlign = TextBox.VTextAlignType.Center;
            itb.Radius = 4;
            itb.LineWidth = 2;
            itb.GradientColor1 = TextboxFillColor1;
            itb.GradientColor2 = TextboxFillColor2;
            itb.LineColor = Color.Silver;
            itb.FontColor = FontColor;
            itb.Active = true;
            // The Action value is kept in Tag so whoever reads a button can tell which choice it
            // stands for.
            itb.Tag = action;
            return itb;
        }


        public override void Layout(Graphics gp, Rectangle bounds)
        {
            // Shrinks the area by the frame's LineWidth on every side: with LineWidth 4, bounds of
            // 400x300 become 392x292, and every later position uses this smaller area.
            bounds.Inflate(-(int)_dialogBox.LineWidth, -(int)_dialogBox.LineWidth);
            _dialogBox.Box = bounds;
            _dialogBox.Layout(gp);

            // For a height of 292 the question gets (int)(292 / 2.5) = 116 pixels, and border
            // keeps a 10-pixel gap around it and the buttons.
            int textHeight = (int)(bounds.Height / 2.5);
            int border = 10;

            _text.Box = new Rectangle(bounds.Left + border, bounds.Top + border, bounds.Width - 2 * border, textHeight);
            // Font size follows the text box height, so 116 / 3.5 gives about 33.1.
            _text.Font = torsaNix.Helpers.FontHelper.CreateBoldFont("Arial", _text.Box.Height / 3.5f);

            // For a width of 392 each button is (int)(392 / 3.5) = 112 wide.
            int buttonWidth = (int)(bounds.Width / 3.5);
            // The buttons fill what remains below the question, less one border above and one
            // below: 292 - 10 - 116 - 20 = 146 for the example.
            int buttonHeight = bounds.Bottom - _text.Box.Bottom - 2 * border;

            _itbYes.Box = new Rectangle(bounds.Left + border, _text.Box.Bottom + border, buttonWidth, buttonHeight);
            _itbYes.Layout(gp);

            // No mirrors Yes: it is aligned to the right edge minus border, at the same top and
            // size.
            _itbNo.Box = new Rectangle(bounds.Right - border - buttonWidth, _text.Box.Bottom + border, buttonWidth, buttonHeight);
            _itbNo.Layout(gp);
        }
    }
}
