/*
 * Test screen for the quiz-master help panel. It uses the shared engine and builds a room, a help
 * panel with the exit and scoreboard actions disabled, and a confirm panel. It also registers
 * itself for key presses: S shows the help panel, C shows the confirm panel, and Escape or H hides
 * both.
 */
using System;
using System.Windows.Forms;

using System.Drawing;
using Brume;
using System.Drawing.Text;

using torsaNix.Helpers;
using torsaNix.Controls;
using torsaNix.Screens;
using torsaNix.Meshes;

namespace torsaNix.TestScreens
{
    partial class QuizmasterHelpPanelTestScreen : IScreen, IKeyboardListener
    {
        private QuizForm _engine;
        private QuizmasterHelpPanel _panel;
        private BrumeSphereTextured _room;
        private ConfirmPanel _confirm;

        public QuizmasterHelpPanelTestScreen()
        {
            _engine = QuizForm.Engine;
            _engine.GlobalAmbientLight = Color.White;

            _engine.RegisterListener(this);

            _room = ScreenHelpers.CreateRoom();
            _panel = new QuizmasterHelpPanel(_engine);
            _panel.Disable(QuizmasterHelpControl.Action.ExitApplication);
            _panel.Disable(QuizmasterHelpControl.Action.ScoreBoard);
            _confirm = new ConfirmPanel(_engine);

            AddScreenComponent(_panel);
            AddScreenComponent(_confirm);
        }

        #region IKeyboardListener members
        public void OnKeyDown(KeyEventArgs e)
        {
            // Set again on every key press, before the key is handled, even for keys that do
            // nothing below.
            _engine.GlobalAmbientLight = Color.White;

            switch (e.KeyCode)
            {
                case Keys.S: _panel.Show(); break;
                case Keys.C: _confirm.Show(); break;
                case Keys.Escape:
                // Escape falls through to H, so either key hides both panels at once; any other
                // key is ignored.
                case Keys.H: _panel.Hide(); _confirm.Hide(); break;
            }
        }

        #endregion
    }
}
