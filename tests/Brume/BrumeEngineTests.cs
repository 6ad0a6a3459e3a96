/*
 * Checks the Brume engine through a small game that records, on each scene move, the elapsed time
 * it is given and the engine's TotalTime, and that closes itself once twenty moves are recorded.
 * The first test plays the engine for real and reads the recorded times afterwards. The other two
 * tests never play: they push the scene forward with Frame, which hands a chosen number of
 * milliseconds to MoveSceneInternal, so animation positions can be checked at exact times. Each
 * test builds its own Game, so no camera, object or texture carries over from one test to the
 * next.
 */
using System.Collections.Generic;
using System.Drawing;
using Brume;
using Xunit;

namespace Quiz.Tests.Brume
{
    public class BrumeEngineTests
    {
        /// <summary>A small game: a camera and a square, closing itself after 20 frames.</summary>
        class Game : global::Brume.Brume
        {
            /// <summary>
            /// One entry per MoveScene call, holding the engine's TotalTime at that call; the first
            /// test needs each entry to be strictly greater than the one before.
            /// </summary>
            public readonly List<float> TotalTimes = new List<float>();
            public readonly List<float> ElapsedTimes = new List<float>();
            public BrumeSquareTextured Square;

            protected override void GameInit()
            {
                // The camera sits 5 units back on z, looks at the origin and has y as its up
                // direction; the square is then created and passed to InitObject, which the first
                // test confirms through IsInitDone.
                SetActiveCamera(new BrumeFPSCamera(this, "camera", new BrumeVector(0, 0, -5), new BrumeVector(0, 0, 0), new BrumeVector(0, 1, 0)));
                Square = new BrumeSquareTextured(this, "square");
                InitObject(Square);
            }

            protected override void MoveScene(float fElapsedTime)
            {
                ElapsedTimes.Add(fElapsedTime);
                TotalTimes.Add(TotalTime);
            }

            protected override void AfterRendering()
            {
                // The count is checked after rendering, so the twentieth move is recorded before
                // Close runs; the check is an exact equality, so Close is reached once.
                if (TotalTimes.Count == 20) Close();
            }

            /// <summary>
            /// The first test reads its results right after this call, so it relies on Play
            /// returning only once the game has closed.
            /// </summary>
            public void Run() { Play(false); }

            /// <summary>
            /// Advances the scene by elapsedMs outside the play loop, so the test alone decides how
            /// much time passes.
            /// </summary>
            public void Frame(float elapsedMs) { MoveSceneInternal(elapsedMs); }
        }

        [Fact]
        public void PlayedEngineRunsFramesWithGrowingTimeAndCloses()
        {
            Game game = new Game();
            game.Run();

            Assert.Equal(20, game.TotalTimes.Count);
            Assert.All(game.ElapsedTimes, elapsed => Assert.True(elapsed > 0));
            for (int i = 1; i < game.TotalTimes.Count; i++) Assert.True(game.TotalTimes[i] > game.TotalTimes[i - 1]);
            Assert.True(game.Square.IsInitDone);
            Assert.True(game.IsDisposed);
        }

        [Fact]
        public void AnimationEndsAtItsLastKeyAndRaisesAnimationEndOnce()
        {
            using (Game game = new Game())
            {
                BrumeSquareTextured panel = new BrumeSquareTextured(game, "panel");
                BrumeAnimation animation = new BrumeAnimation();
                animation.TotalTime = 0.5;
                animation.AnimatedElements = new BrumeAnimatedElement[1];
                animation.AnimatedElements[0].Name = panel.Name;
                animation.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[2];
                animation.AnimatedElements[0].TranslationKeys[1].Time = animation.TotalTime;
                animation.AnimatedElements[0].TranslationKeys[1].Translation = new BrumeVector(100, 50, 0);
                panel.Animation = animation;
                int ends = 0;
                panel.AnimationEnd += sender => ends++;

                // 250 ms is half of TotalTime 0.5 when time counts in seconds; between key 0
                // (default time 0, zero translation) and key 1 at (100, 50, 0), half way is (50,
                // 25, 0).
                game.Frame(250);
                Assert.Equal(new BrumeVector(50, 25, 0), panel.Pos);
                Assert.Equal(0, ends);
                // Five 100 ms frames bring the time to 750 ms, past the last key at 500 ms; the
                // panel has to stop at that key, and AnimationEnd has to fire once rather than on
                // every later frame.
                for (int i = 0; i < 5; i++) game.Frame(100);

                Assert.Equal(new BrumeVector(100, 50, 0), panel.Pos);
                // M41 holds the x translation of the world matrix, so the matrix must have been
                // rebuilt from the final position.
                Assert.Equal(100, panel.WorldTransformation.M41);
                Assert.Equal(1, ends);
            }
        }

        [Fact]
        public void DrawingOnATextureStaysAfterReleaseAndTexturesAreKeptByName()
        {
            using (Game game = new Game())
            {
                // A 16 by 8 dynamic texture, registered under the name "board".
                BrumeTexture texture = new BrumeTexture(game, "board", 16, 8, 1, BrumeTextureParams.BT_DYNAMIC);
                texture.GetGraphics().FillRectangle(Brushes.Red, 0, 0, 4, 4);
                texture.ReleaseGraphics();

                byte[] pixels = texture.GetByteBuffer();
                // Bytes are stored blue, green, red, alpha, so an opaque red pixel reads 0, 0,
                // 255, 255.
                Assert.Equal(new byte[] { 0, 0, 255, 255 }, new[] { pixels[0], pixels[1], pixels[2], pixels[3] });
                // Rows are 16 pixels of 4 bytes, so this is the alpha byte of the pixel at x 10, y
                // 6, outside the 4 by 4 square; 0 shows that the rest of the texture starts
                // transparent.
                Assert.Equal(0, pixels[(6 * 16 + 10) * 4 + 3]);
                // Construction alone registers the texture in the engine's table under its name.
                Assert.Same(texture, game.Textures["board"]);

                // A missing file gives a blank texture, loaded once.
                BrumeTexture missing = game.GetTexture("missing.png");
                // GetTexture gives a usable, undisposed texture even though no such file exists.
                Assert.False(missing.IsDisposed());
                Assert.Same(missing, game.GetTexture("missing.png"));
            }
        }
    }
}
