/*
 * Draws a confirmation dialog panel over the engine view and reports which action the user
 * clicked. Drawing, hit testing and layout are delegated to a ConfirmControl placed inside the
 * panel with a margin. Mouse movement swaps the fill and font colors of the boxes under the
 * pointer, and tracks them so they can be restored when the pointer leaves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using QXPF;
using torsaNix.Controls;

namespace torsaNix.Meshes
{
    class ConfirmPanel : HUDPanel
    {
        private ConfirmControl _control;

        public delegate void ConfirmEventHandler(ConfirmControl.Action action);
        public event ConfirmEventHandler OnConfirm;

        /// <summary>
        /// Boxes currently shown in hover colors, kept between MouseMove calls so they can be reset
        /// later.
        /// </summary>
        private List<Visual> _hoverList = new List<Visual>();
        private Rectangle _controlRect = Rectangle.Empty;

        public ConfirmPanel(QuizForm engine)
            : base(engine)
        {
            // The panel takes a fixed share of the engine size. For a 1000x800 engine it is
            // 400x200, and the control rectangle, inset 20 pixels on each side, becomes (20, 20,
            // 360, 160).
            Width = engine.BrumeWidth / 2.5f;
            Height = engine.BrumeHeight / 4f;
            DropShadow = true;
            _controlRect = new Rectangle(0, 0, (int)Width, (int)Height);
            _controlRect.Inflate(-20, -20);
            _control = new ConfirmControl();
        }

        protected override void Draw(System.Drawing.Graphics graphics)
        {
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // Layout runs on every Draw, before drawing, using the graphics object of that paint.
            _control.Layout(graphics, _controlRect);
            _control.Draw(graphics);
        }

        protected override void MouseDown(System.Drawing.Point pt)
        {
            List<Visual> visuals = new List<Visual>();
            _control.HitTest(pt, visuals);
            foreach (Visual visual in visuals)
            {
                // Only visuals with a Tag raise the event, and the Tag is cast to an action. If
                // several tagged visuals are hit, the event is raised once for each of them.
                if (visual.Tag != null && OnConfirm != null)
                {

                    OnConfirm((ConfirmControl.Action)visual.Tag);

                }
            }
        }

        protected override void MouseMove(System.Drawing.Point pt)
        {
            List<Visual> visuals = new List<Visual>();


            _control.HitTest(pt, visuals);

            // Boxes that were highlighted but are no longer under the pointer get their normal
            // colors back. Dirty is set so the panel is redrawn.
            foreach (Visual visual in _hoverList)
            {
                if (!visuals.Contains(visual))
                {
                    ((visual as ImageTextBox)).GradientColor1 = _control.TextboxFillColor1;
                    ((visual as ImageTextBox)).GradientColor2 = _control.TextboxFillColor2;
                    ((visual as TextBox)).FontColor = _control.FontColor;
                    Dirty = true;
                }
            }
            _hoverList.Clear();


            // Only ImageTextBox hits are highlighted and recorded. Other visuals under the pointer
            // are ignored.
            foreach (Visual visual in visuals)
            {
                if (visual is ImageTextBox)
                {
                    ((visual as ImageTextBox)).GradientColor1 = _control.TextboxHighColor1;
                    ((visual as ImageTextBox)).GradientColor2 = _control.TextboxHighColor2;
                    ((visual as TextBox)).FontColor = _control.FontHighColor;
                    _hoverList.Add(visual);
                    Dirty = true;
                }
            }


        }
    }
}
