using System.Drawing;

namespace torsaNix.Screens
{
    using torsaNix.Helpers;
    using Brume;
    /// <summary>
    /// Tests whether the correct background texture is being shown using the appropriate skin.
    /// </summary>
    class BackgroundTestScreen : IScreen
    {
        private QuizForm _engine = QuizForm.Engine;
        private BrumeLightedObject _backGround;

        /// <summary>
        /// Fills the screen with the background image of the buzzer sign-on skin under white
        /// ambient light. Nothing else is drawn or handled here.
        /// </summary>
        public BackgroundTestScreen()
        {
            _engine.GlobalAmbientLight = System.Drawing.Color.White;
            _backGround = ScreenHelpers.CreateFullScreenBackground(_engine, SkinManager.Instance.SignonScreenSkinBuzz.BackgroundImage);
        }
    }
}
