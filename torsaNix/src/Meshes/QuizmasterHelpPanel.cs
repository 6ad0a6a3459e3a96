/*
 * A help panel two thirds the size of the engine area, with the control laid out in a rectangle
 * inset 20 pixels on each side. Each change forwarded to the control sets Dirty, so HUDPanel
 * repaints on the next frame, and each repaint lays out the control again before drawing it.
 * MouseMove keeps a list of highlighted visuals. It restores normal colours to those the mouse has
 * left and highlights enabled ImageTextBoxes under the pointer.
 */
using System.Collections.Generic;
using System.Drawing;
using QXPF;
using torsaNix.Controls;

namespace torsaNix.Meshes
{
    /// <summary>
    /// The quiz master's F1 menu: a HUD panel hosting a QuizmasterHelpControl. A click on an
    /// enabled item raises OnAction with the action stored in the item's Tag.
    /// </summary>
    class QuizmasterHelpPanel : HUDPanel
    {
        private QuizmasterHelpControl _control;

        public delegate void ActionEventHandler(QuizmasterHelpControl.Action action);
        public event ActionEventHandler OnAction;

        /// <summary>
        /// The visuals currently highlighted, kept so their colours can be restored once the mouse
        /// leaves them.
        /// </summary>
        private List<Visual> _hoverList = new List<Visual>();
        private Rectangle _controlRect = Rectangle.Empty;

        public QuizmasterHelpPanel(QuizForm engine)
            : base(engine)
        {
            // On 1024 by 768 this gives 682.67 by 512, and the inset control rectangle is (20, 20,
            // 642, 472).
            Width = engine.BrumeWidth / 1.5f;
            Height = engine.BrumeHeight / 1.5f;
            DropShadow = true;
            _controlRect = new Rectangle(0, 0, (int)Width, (int)Height);
            _controlRect.Inflate(-20, -20);
            _control = new QuizmasterHelpControl();
        }

        public void SetItemText(QuizmasterHelpControl.Action action, string text)
        {
            _control.SetItemText(action, text);
            Dirty = true;
        }

        public void Enable(QuizmasterHelpControl.Action action)
        {
            _control.Enable(action);
            Dirty = true;
        }

        public void Disable(QuizmasterHelpControl.Action action)
        {
            _control.Disable(action);
            Dirty = true;
        }

        public void EnableAll()
        {
            _control.EnableAll();
            Dirty = true;
        }

        public void DisableAll()
        {
            _control.DisableAll();
            Dirty = true;
        }

        protected override void Draw(Graphics graphics)
        {
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // Layout runs on every repaint, so changed item texts are measured again.
            _control.Layout(graphics, _controlRect);
            _control.Draw(graphics);
        }

        protected override void MouseDown(Point pt)
        {
            List<Visual> visuals = new List<Visual>();
            _control.HitTest(pt, visuals);
            foreach (Visual visual in visuals)
            {
                // One OnAction for each visual that has a Tag and is enabled, in HitTest order, so
                // more than one action can be raised if several such visuals are hit.
                if (visual.Tag != null && !visual.Disabled && OnAction != null)
                {
                    OnAction((QuizmasterHelpControl.Action)visual.Tag);
                }
            }
        }

        protected override void MouseMove(Point pt)
        {
            List<Visual> visuals = new List<Visual>();
            _control.HitTest(pt, visuals);

            foreach (Visual visual in _hoverList)
            {
                // Visuals still under the mouse keep their highlight and are added again below.
                if (!visuals.Contains(visual))
                {
                    ((visual as ImageTextBox)).GradientColor1 = _control.TextboxFillColor1;
                    ((visual as ImageTextBox)).GradientColor2 = _control.TextboxFillColor2;
                    ((visual as TextBox)).FontColor = _control.FontColor;
                    Dirty = true;
                }
            }
            // The list is rebuilt on each move from the current hits.
            _hoverList.Clear();

            foreach (Visual visual in visuals)
            {
                // Only enabled ImageTextBox visuals are highlighted and tracked.
                if (visual is ImageTextBox && !visual.Disabled)
                {
                    ((visual as ImageTextBox)).GradientColor1 = _control.TextboxHighColor1;
                    ((visual as ImageTextBox)).GradientColor2 = _control.TextboxHighColor2;
                    ((visual as TextBox)).FontColor = _control.FontHighColor;
                    _hoverList.Add(visual);
                    // A repaint is requested only when colours actually change.
                    Dirty = true;
                }
            }
        }
    }
}
