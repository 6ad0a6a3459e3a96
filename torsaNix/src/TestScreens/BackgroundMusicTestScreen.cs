using torsaNix.Screens;
using torsaNix.Helpers;

using BuzzerHAL;

namespace torsaNix.TestScreens
{
	class BackgroundMusicTestScreen : torsaNix.Screens.IScreen, torsaNix.Helpers.IKeyboardListener
	{
		private QuizForm _engine;

		private BackgroundMusicPlayer _player;
		public BackgroundMusicTestScreen()
		{
			_engine = QuizForm.Engine;

			_engine.GlobalAmbientLight = System.Drawing.Color.White;

			// Registers this screen as a keyboard listener so the engine can pass key presses to
			// OnKeyDown.
			_engine.RegisterListener(this);


			_player = new BackgroundMusicPlayer("iqtheme.mp3");
			AddScreenComponent(_player);
		}

		public void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.I: _player.FadeIn(); break;
				case System.Windows.Forms.Keys.O: _player.FadeOut(); break;
			}
		}
	}
}
