/*
 * A hand-driven test screen that shows an InfoPanel and a ScorePanel styled from the buzzer panel
 * skin and maps keyboard keys to panel actions. The constructor builds and configures both panels,
 * registers four teams in the shared TeamTracker, sets starting vote and question values, and
 * registers the screen to receive keys. OnKeyDown then changes one panel per key. The toggles
 * decide between show and hide using either _scorePanelShown or a null check on the panel
 * property.
 */
using Brume;
using torsaNix.Helpers;
using torsaNix.Meshes;
using System.Drawing;

namespace torsaNix.Screens
{
    class InfopanelTestScreen : IScreen, IKeyboardListener
    {
        QuizForm _engine = QuizForm.Engine;
        InfoPanel _infoPanel;
        ScorePanel _scorePanel;
        /// <summary>
        /// Tracks score panel visibility for the C key. It starts false, so the first press shows
        /// the panel.
        /// </summary>
        bool _scorePanelShown = false;

        public InfopanelTestScreen()
        {
            _engine.GlobalAmbientLight = System.Drawing.Color.White;
            _infoPanel = new InfoPanel(_engine, 255);
            // The fonts scale with this height: the text font gets 100 / 2 = 50 and the score font
            // gets 100 / 1.3, about 76.9.
            int iHeight = 100;

            _scorePanel = new ScorePanel(_engine, 0, 200, _engine.Width - 10,iHeight, 200);
            _scorePanel.Font = FontHelper.CreateGeneric(iHeight / 2); 
            _scorePanel.FontColor = SkinManager.Instance.BuzzerPanelSkin.FontColor;
            _scorePanel.InsetColor1 = SkinManager.Instance.BuzzerPanelSkin.FillColor1;
            _scorePanel.InsetColor2 = SkinManager.Instance.BuzzerPanelSkin.FillColor2;
            _scorePanel.ScoreFontColor = SkinManager.Instance.BuzzerPanelSkin.ScoreFontColor;
            _scorePanel.ScoreFont = FontHelper.CreateDigital(iHeight / 1.3f);
            _scorePanel.Text = "Hello, world";

         
            // Without this registration OnKeyDown receives no keys.
            _engine.RegisterListener(this);

            this.AddScreenComponent(_infoPanel);
            this.AddScreenComponent(_scorePanel);

            // Adds teams with ids 1 to 4 to the shared TeamTracker.Instance, not to state owned by
            // this screen.
            TeamTracker.Instance.AddTeam(1, "Team 1");
            TeamTracker.Instance.AddTeam(2, "Team 2");
            TeamTracker.Instance.AddTeam(3, "Team 3");
            TeamTracker.Instance.AddTeam(4, "Team 4");
            // Starting values: 80 votes, question 1 of 10, with points shown.
            _infoPanel.Votes = 80;
            _infoPanel.CurrentQuestion = 1;
            _infoPanel.MaxQuestions = 10;
            _infoPanel.ShowPoints = true;
        }

        public void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.S:
                    _infoPanel.ShowAndStart();
                    break;
                case System.Windows.Forms.Keys.H:
                    _infoPanel.Hide();
                    break;
                case System.Windows.Forms.Keys.V:
                    _infoPanel.ShowVoteStats(20, 15, 3);
                    break;
                case System.Windows.Forms.Keys.B:
                    // Adds buzz times for indices 0 to 3, with times 0, 1000, 2000 and 3000.
                    for (int i = 0; i < 4; i++)
                    {
                        _infoPanel.AddBuzzTime(i, i*1000);
                    }
                    break;
                case System.Windows.Forms.Keys.Add:
                    _infoPanel.Votes++;
                    break;
                case System.Windows.Forms.Keys.Subtract:
                    _infoPanel.Votes--;
                    break;
                case System.Windows.Forms.Keys.PageUp:
                    // The panel is stopped before the starting points change by 10.
                    _infoPanel.Stop();
                    _infoPanel.PointsAtStart += 10;
                    break;
                case System.Windows.Forms.Keys.PageDown:
                    _infoPanel.Stop();
                    _infoPanel.PointsAtStart -= 10;
                    break;
                case System.Windows.Forms.Keys.P:
                    if (_infoPanel.ShowPoints)
                    {
                        _infoPanel.ShowPoints = false;
                    }
                    else
                    {
                        _infoPanel.ShowPoints = true;
                    }
                    break;
                case System.Windows.Forms.Keys.C:
                    if (_scorePanelShown)
                    {
                        _scorePanel.Hide();
                        _scorePanelShown = false;
                    }
                    else
                    {
                        _scorePanel.Show();
                        _scorePanelShown = true;
                    }
                    break;
                case System.Windows.Forms.Keys.Left:
                    // Declared in the Left case but scoped to the whole switch, so the Right case
                    // reuses it.
                    int score;

                    // TryParse leaves score at 0 when the text is not a number. From an empty
                    // Score, Right gives "100". From "100", pressing Left twice gives "000" and
                    // then "-100".
                    int.TryParse(_scorePanel.Score, out score);
                    score -= 100;
                    _scorePanel.Score = score.ToString("000");
                    break;

                case System.Windows.Forms.Keys.Right:
                    int.TryParse(_scorePanel.Score, out score);
                    score += 100;
                    _scorePanel.Score = score.ToString("000"); 
                    break;
                case System.Windows.Forms.Keys.M:
                    // The image is loaded from A.PNG through BrumeFileManager each time it is
                    // turned on. It is set to null when turned off.
                    if (_scorePanel.MultipleChoiceAnswer == null)
                    {
                        _scorePanel.MultipleChoiceAnswer = System.Drawing.Image.FromFile(BrumeFileManager.GetFullPathForTexture("A.PNG")) as Bitmap;
                    }
                    else
                    {
                        _scorePanel.MultipleChoiceAnswer = null;
                    }
                    break;
                case System.Windows.Forms.Keys.A:
                    if (_scorePanel.Avatar == null)
                    {
                        // Toggles between the linkgone resource image and no avatar.
                        _scorePanel.Avatar = Properties.Resources.linkgone;
                    }
                    else
                    {
                        _scorePanel.Avatar = null;
                    }
                    break;
            }
        }
    }
}
