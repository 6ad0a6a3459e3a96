/*
 * Drives a quiz from an operator window that sits beside the quiz form. Load subscribes to the
 * ScreenManager's screen-change events and then replays the current screen. OnScreenChanged clears
 * every screen reference, keeps the one that matches the new screen and shows only the command
 * buttons that screen supports. While a quiz screen is hooked, its state and question events
 * narrow the buttons further and move the highlight in the question grid. Click handlers send each
 * command to whichever screen reference is set. PreFilterMessage turns single-key shortcuts into
 * clicks on visible buttons. Running a plugin hides the command strip, and ending it restores the
 * strip from a saved snapshot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Brume;

using IQLib;

using TORVORIO.QX.Plugin;

namespace torsaNix.Dialogs
{
    public partial class DirectorForm : Form, IMessageFilter
    {
        /// <summary>
        /// Each value equals the index of its tab page in tabControl1. The media player tab at
        /// index 4 has no member, so selecting it leaves ActiveTab at its previous value.
        /// </summary>
        private enum ActiveTabType
        {
            /// <summary>
            /// With this tab active, the teams grid and the plugin buttons are not refreshed by
            /// screen or question events.
            /// </summary>
            TabQuestions = 0,
            /// <summary>
            /// Only while this tab is active does RefreshTeamsView rebind the teams grid.
            /// </summary>
            TabTeams = 1,
            /// <summary>
            /// Only while this tab is active is responseControl enabled.
            /// </summary>
            TabResponseGrid = 2,
            /// <summary>
            /// While this tab is active, screen and state changes also re-evaluate the plugin
            /// toolbar.
            /// </summary>
            TabPlugins = 3,
        }

        /// <summary>
        /// OnScreenChanged sets all of these screen references to null and then assigns the one
        /// that matches the new screen. Button handlers test them for null to decide which screen
        /// receives a command.
        /// </summary>
        private torsaNix.Screens.QuizScreen _quizScreen;
        private torsaNix.Screens.WelcomeScreen _welcomeScreen;
        private torsaNix.Screens.BuzzerAssignmentScreen _buzzerAssignmentScreen;
        private torsaNix.Screens.BuzzerSignOnScreen _buzzerSignonScreen;
        private torsaNix.Screens.BuzzerSignOnCounterScreen _buzzerSignonCounterScreen;
        /// <summary>
        /// Typed as an interface, so whatever the gsEndScore screen is, it only needs to support
        /// HasNext, Next, Close and RestartQuiz here.
        /// </summary>
        private torsaNix.Interfaces.IScoreScreen _scoreScreen;
        private torsaNix.Screens.CountdownScreen _countdownScreen;
        private ScreenManager _screenManager;
        /// <summary>
        /// Slide source for the question grid. It is indexed from zero, while the grid shows
        /// 1-based question numbers.
        /// </summary>
        private SlideStore _store;
        private QuizForm _quizForm;
        /// <summary>
        /// Taken from the parent form's PluginManager in the constructor. It is used for lookups by
        /// plugin id, for running, ending and configuring plugins, and for the exclusive-plugin
        /// checks.
        /// </summary>
        private torsaNix.Plugins.PluginManager _manager;
        /// <summary>
        /// The last game state seen by _quizScreen_OnStateChanged. The resume button and the Space
        /// shortcut read it to choose between resuming a paused countdown and forwarding a
        /// space-bar press.
        /// </summary>
        private torsaNix.Screens.QuizScreen.GameState _currentState;

        /// <summary>
        /// Background of the picture box beside the correct answer letter. ResetAnswerLabels puts
        /// SystemColors.Window back.
        /// </summary>
        private Color _correctAnswerColor = Color.FromArgb(0, 119, 62);
        /// <summary>
        /// Row colour for a question the quiz has moved past. The current-question colour is
        /// yellow.
        /// </summary>
        private Color _questionDoneColor = Color.LightGreen;
        private Color _questionCurrentColor = Color.Yellow;

        /// <summary>
        /// Set only by the constructor and tabControl1_SelectedIndexChanged. It lets expensive grid
        /// refreshes be skipped while their tab is hidden.
        /// </summary>
        private ActiveTabType ActiveTab { get; set; }

        /// <summary>
        /// Snapshot of Visible for every item in the general command strip, keyed by item.
        /// PushCommandButtonState fills it and PopCommandButtonState empties it.
        /// </summary>
        private Dictionary<ToolStripItem, bool> _commandButtonState = new Dictionary<ToolStripItem, bool>();

        /// <summary>
        /// Keeps the collaborators before InitializeComponent builds the controls. Any exception is
        /// logged and not rethrown. With a null parent, for example, the read of PluginManager
        /// throws, InitializeComponent is skipped, and the form is still returned without its
        /// controls.
        /// </summary>
        internal DirectorForm(SlideStore store, ScreenManager screenManager, QuizForm parent)
        {
            try
            {
                _store = store;
                _screenManager = screenManager;
                _quizForm = parent;
                _manager = _quizForm.PluginManager;
                ActiveTab = ActiveTabType.TabQuestions;

                InitializeComponent();
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }

        /// <summary>
        /// Runs before the ScreenManager switches screens. It refreshes the teams grid when buzzer
        /// screens are next, or before countdown and quiz screens when keypads register on the fly.
        /// It also unhooks the old quiz screen before a new one comes up, so that OnScreenChanged
        /// can hook it again without the handlers being attached twice.
        /// </summary>
        private void screenManager_OnBeforeScreenChange(torsaNix.ScreenManager.Screens screenType, torsaNix.Screens.IScreen currentScreen)
        {
            try
            {
                // Refresh team list if new buzzer screen
                if (screenType == torsaNix.ScreenManager.Screens.qsBuzzer)
                {
                    RefreshTeamsView();
                }
                // Refresh team list if next screen is a quiz/count-down and adding teams on the fly
                if (iQSettings.Settings.AutoRegisterKeypads && (screenType == torsaNix.ScreenManager.Screens.gsCountDown || screenType == torsaNix.ScreenManager.Screens.gsQuiz))
                {
                    RefreshTeamsView();
                }
                // Unhook from quiz screen before switching to a quiz screen. Rehook at screen change
                if (screenType == torsaNix.ScreenManager.Screens.gsQuiz && _quizScreen != null)
                {
                    UnhookQuizScreen();
                }
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the button set from nothing on each screen change. Question buttons are
        /// disabled and command buttons hidden first, outside the try, and all screen references
        /// are cleared. Only the branch for the new screen type then sets its reference and shows
        /// the buttons that screen accepts. A screen type with no case leaves every command button
        /// hidden.
        /// </summary>
        private void screenManager_OnScreenChanged(torsaNix.ScreenManager.Screens screenType, torsaNix.Screens.IScreen newScreen)
        {
            DisableQuestionButtons();
            DisableCommandButtons();

            _quizScreen = null;
            _welcomeScreen = null;
            _buzzerAssignmentScreen = null;
            _buzzerSignonScreen = null;
            _buzzerSignonCounterScreen = null;
            _scoreScreen = null;
            _countdownScreen = null;

            try
            {
                switch (screenType)
                {
                    // Welcome and setup both start a fresh run, so the grids and labels are
                    // cleared and the question grid is reloaded from the store.
                    case torsaNix.ScreenManager.Screens.gsWelcome:
                    case torsaNix.ScreenManager.Screens.gsSetup:
                        _welcomeScreen = newScreen as torsaNix.Screens.WelcomeScreen;
                        ResetAll();
                        EnableCommandButton(toolStripButtonNext);
                        break;

                    case torsaNix.ScreenManager.Screens.gsCountDown:
                        _countdownScreen = newScreen as torsaNix.Screens.CountdownScreen;
                        EnableCommandButton(toolStripButtonNext);
                        break;

                    // Hooking must happen before the two calls below, because they read
                    // _quizScreen. The current question and game state are then applied by hand,
                    // because the screen raises no event for the state it is already in.
                    case torsaNix.ScreenManager.Screens.gsQuiz:
                        HookQuizScreen(newScreen);
                        EnableCommandButton(toolStripButtonNext);

                        RefreshQuestionView(null, _quizScreen.CurrentQuestion);
                        // This replay can hide the Next button shown just above, because the state
                        // handler starts by hiding all command buttons.
                        _quizScreen_OnStateChanged(newScreen as torsaNix.Screens.QuizScreen, (newScreen as torsaNix.Screens.QuizScreen).QuizGameState);
                        break;
                    case torsaNix.ScreenManager.Screens.gsEndScore:
                        _scoreScreen = newScreen as torsaNix.Interfaces.IScoreScreen;
                        // Next is shown only when the score screen reports another page. Restart
                        // and Close are always offered here.
                        if (_scoreScreen.HasNext())
                        {
                            EnableCommandButton(toolStripButtonNext);
                        }
                        EnableCommandButton(toolStripButtonRestartQuiz);
                        EnableCommandButton(toolStripButtonClose);
                        break;

                    // A buzzer screen can be one of three classes. Register-all is offered only on
                    // the two sign-on variants, while Next is offered for all three.
                    case torsaNix.ScreenManager.Screens.qsBuzzer:
                        // Which one?
                        if (newScreen is torsaNix.Screens.BuzzerAssignmentScreen)
                        {
                            _buzzerAssignmentScreen = newScreen as torsaNix.Screens.BuzzerAssignmentScreen;
                        }
                        if (newScreen is torsaNix.Screens.BuzzerSignOnScreen)
                        {
                            _buzzerSignonScreen = newScreen as torsaNix.Screens.BuzzerSignOnScreen;
                            EnableCommandButton(toolStripButtonRegisterAll);
                        }
                        if (newScreen is torsaNix.Screens.BuzzerSignOnCounterScreen)
                        {
                            _buzzerSignonCounterScreen = newScreen as torsaNix.Screens.BuzzerSignOnCounterScreen;
                            EnableCommandButton(toolStripButtonRegisterAll);
                        }
                        EnableCommandButton(toolStripButtonNext);
                        break;
                }

                // Screen changes can start or stop plugin activity, so the plugin toolbar is
                // re-evaluated, but only when its tab is showing.
                if (ActiveTab == ActiveTabType.TabPlugins)
                {
                    UpdatePluginCommandButtons();
                }
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }

        /// <summary>
        /// Maps each quiz game state to the command buttons that make sense in it. Everything is
        /// hidden first and then only the listed buttons are shown. The state is stored in
        /// _currentState for the resume and Space handling.
        /// </summary>
        private void _quizScreen_OnStateChanged(torsaNix.Screens.QuizScreen quizScreen, torsaNix.Screens.QuizScreen.GameState newState)
        {
            try
            {
                DisableQuestionButtons();
                DisableCommandButtons();

                _currentState = newState;
                // Read before the switch because the idle and time-out branch needs the question's
                // Voting flag.
                var question = quizScreen.CurrentQuestion;

                switch (newState)
                {
                    case torsaNix.Screens.QuizScreen.GameState.gsCountDown:
                        EnableCommandButton(toolStripButtonPauseCountdown);
                        break;

                    case torsaNix.Screens.QuizScreen.GameState.gsWaitForAnswer:
                        EnableCommandButton(toolStripButtonRight);
                        EnableCommandButton(toolStripButtonWrong);
                        break;

                    case torsaNix.Screens.QuizScreen.GameState.gsIdle:
                    case torsaNix.Screens.QuizScreen.GameState.gsTimeOut:
                        // Goto and EndQuiz sit on the question toolbar and are only enabled here,
                        // not made visible. In the paused branch they go through
                        // EnableCommandButton, which also sets Visible.
                        toolStripButtonGoto.Enabled = true;
                        toolStripButtonEndQuiz.Enabled = true;
                        EnableCommandButton(toolStripButtonNext);
                        EnableCommandButton(toolStripButtonShowScores);
                        // Charts are shown only for voting questions. The group chart also needs
                        // demographic data in the team tracker.
                        if (question.Voting)
                        {
                            EnableCommandButton(toolStripButtonShowChart);
                            if (torsaNix.Helpers.TeamTracker.Instance.HasDemographics)
                            {
                                EnableCommandButton(toolStripButtonGroupChart);
                            }
                        }
                        break;
                    case torsaNix.Screens.QuizScreen.GameState.gsCollectVotes:
                        EnableCommandButton(toolStripButtonNext);
                        break;
                    case torsaNix.Screens.QuizScreen.GameState.gsPaused:
                        EnableCommandButton(toolStripButtonResumeCountdown);
                        EnableCommandButton(toolStripButtonNext);
                        EnableCommandButton(toolStripButtonGoto);
                        EnableCommandButton(toolStripButtonEndQuiz);
                        EnableCommandButton(toolStripButtonEndQuestion);
                        break;
                    case torsaNix.Screens.QuizScreen.GameState.gsWaitForCountdown:
                        EnableCommandButton(toolStripButtonResumeCountdown);
                        break;
                    // No command buttons are shown while waiting for confirmation.
                    case torsaNix.Screens.QuizScreen.GameState.gsWaitForConfirm:
                        break;
                }

                // Plugin buttons follow the game state as well, but only while their tab is
                // showing.
                if (ActiveTab == ActiveTabType.TabPlugins)
                {
                    UpdatePluginCommandButtons();
                }
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }

        /// <summary>
        /// Returns the window to its start-of-quiz state. The teams grid loses its data source and
        /// is only filled again by RefreshTeamsView while the teams tab is active. The question
        /// grid is reloaded straight away.
        /// </summary>
        private void ResetAll()
        {
            dataGridViewQuestions.DataSource = null;
            dataGridViewTeams.DataSource = null;
            labelQuestion.ResetText();
            labelNotes.ResetText();
            ResetAnswerLabels();
            LoadQuestionGrid();
        }

        /// <summary>
        /// Uses an as cast. If the screen passed in is not a QuizScreen, _quizScreen becomes null
        /// and the subscription throws, which the caller's try block catches. UnhookQuizScreen
        /// reverses these two subscriptions.
        /// </summary>
        private void HookQuizScreen(torsaNix.Screens.IScreen quizScreen)
        {
            _quizScreen = quizScreen as torsaNix.Screens.QuizScreen;
            _quizScreen.OnStateChanged += new torsaNix.Screens.QuizScreen.StateChangedHandler(_quizScreen_OnStateChanged);
            _quizScreen.OnQuestionChanged += new torsaNix.Screens.QuizScreen.QuestionChangedHandler(_quizScreen_OnQuestionChanged);
        }

        /// <summary>
        /// Moves the grid highlight from the old question to the new one and refreshes the teams
        /// grid.
        /// </summary>
        private void _quizScreen_OnQuestionChanged(Question currentQuestion, Question newQuestion)
        {
            try
            {
                RefreshQuestionView(currentQuestion, newQuestion);
                RefreshTeamsView();
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the grid from a new table on each call, so earlier selection and scroll
        /// position are lost. EditTeam restores them itself. The column names below must match the
        /// table built by AsExtendedDataTable. The ID column is hidden because it is only used to
        /// look teams up.
        /// </summary>
        private void RefreshTeamsView()
        {
            if (ActiveTab == ActiveTabType.TabTeams)
            {
                dataGridViewTeams.DataSource = torsaNix.Helpers.TeamTracker.Instance.AsExtendedDataTable();
                dataGridViewTeams.Columns["ID"].Visible = false;
                dataGridViewTeams.Columns["Name"].HeaderText = Properties.Resources.TeamGridHeaderName;
                dataGridViewTeams.Columns["Group"].HeaderText = Properties.Resources.TeamGridHeaderGroup;
                dataGridViewTeams.Columns["Keypad"].HeaderText = Properties.Resources.TeamGridHeaderKeypad;
                dataGridViewTeams.Columns["Score"].HeaderText = Properties.Resources.TeamGridHeaderScore;
                dataGridViewTeams.Columns["Last Answer"].HeaderText = Properties.Resources.TeamGridHeaderLastAnswer;
                dataGridViewTeams.Columns["Time"].HeaderText = Properties.Resources.TeamGridHeaderTime;
                dataGridViewTeams.Columns["Enabled"].HeaderText = Properties.Resources.TeamGridHeaderEnabled;

                UpdateTeamGridsUI();
            }
        }

        /// <summary>
        /// Allows deleting teams only while at least two teams
        /// would be left afterwards.
        /// </summary>
        private void UpdateTeamGridsUI()
        {
            // Worked example: 5 rows with 3 selected gives 3 <= 3, so delete is enabled. With 4
            // selected it gives 4 <= 3, so delete is disabled. With only 2 rows, delete is enabled
            // only when nothing is selected.
            int count = dataGridViewTeams.RowCount;
            int selectedCount = dataGridViewTeams.SelectedRows.Count;

            toolStripButtonDeleteTeam.Enabled = selectedCount <= count - 2;
        }

        /// <summary>
        /// Uses SlideNumber directly as a grid row index, so row n must be slide n. That is why
        /// LoadQuestionGrid turns sorting off. Setting CurrentCell scrolls the new row into view
        /// and moves the selection.
        /// </summary>
        private void RefreshQuestionView(Question currentQuestion, Question newQuestion)
        {
            if (currentQuestion != null)
            {
                // A null currentQuestion means there is no previous row to mark, as when Load or a
                // screen change shows the first question.
                dataGridViewQuestions.Rows[currentQuestion.SlideNumber].DefaultCellStyle.BackColor = _questionDoneColor;
            }

            dataGridViewQuestions.Rows[newQuestion.SlideNumber].DefaultCellStyle.BackColor = _questionCurrentColor;
            dataGridViewQuestions.CurrentCell = dataGridViewQuestions.Rows[newQuestion.SlideNumber].Cells[0];

            ShowQuestion(newQuestion);
        }

        /// <summary>
        /// Fills the question, notes and answer labels for any question. It is used both for the
        /// live question and for rows the operator only browses. A hidden question text shows as
        /// blank.
        /// </summary>
        private void ShowQuestion(Question newQuestion)
        {
            if (newQuestion.Question.Visible)
            {
                labelQuestion.Text = newQuestion.Question.Text;
            }
            else
            {
                labelQuestion.ResetText();
            }
            labelNotes.Text = newQuestion.Notes;
            // Compared with single upper-case letters below. For example, a CorrectAnswer of "c"
            // becomes "C" and colours pictureBox3. A value with more than one letter matches no
            // case and colours nothing.
            string correctAnswer = newQuestion.CorrectAnswer.ToUpper();
            // When the question hides its correct answer, the empty string matches no letter, so
            // no picture box is coloured.
            if (newQuestion.IsHiddenCorrectAnswer)
            {
                correctAnswer = string.Empty;
            }
            // Clears all eight labels and seven highlights first, so a question with fewer answers
            // does not keep text or colour from the one shown before.
            ResetAnswerLabels();
            // Answer index 0 maps to A through index 7 to H. Any answers beyond the eighth have no
            // case and are not shown.
            for (int i = 0; i < newQuestion.AnswerCount; i++)
            {
                switch (i)
                {
                    case 0:
                        labelAnswerA.Text = newQuestion.Answer(i).Text.Trim();
                        if (correctAnswer == "A")
                        {
                            pictureBox1.BackColor = _correctAnswerColor;
                        }
                        break;
                    case 1:
                        labelAnswerB.Text = newQuestion.Answer(i).Text.Trim();
                        if (correctAnswer == "B")
                        {
                            pictureBox2.BackColor = _correctAnswerColor;
                        }
                        break;
                    case 2:
                        labelAnswerC.Text = newQuestion.Answer(i).Text.Trim();
                        if (correctAnswer == "C")
                        {
                            pictureBox3.BackColor = _correctAnswerColor;
                        }
                        break;
                    case 3:
                        labelAnswerD.Text = newQuestion.Answer(i).Text.Trim();
                        if (correctAnswer == "D")
                        {
                            pictureBox4.BackColor = _correctAnswerColor;
                        }
                        break;
                    case 4:
                        labelAnswerE.Text = newQuestion.Answer(i).Text.Trim();
                        if (correctAnswer == "E")
                        {
                            pictureBox5.BackColor = _correctAnswerColor;
                        }
                        break;
                    case 5:
                        labelAnswerF.Text = newQuestion.Answer(i).Text.Trim();
                        if (correctAnswer == "F")
                        {
                            pictureBox6.BackColor = _correctAnswerColor;
                        }
                        break;
                    case 6:
                        labelAnswerG.Text = newQuestion.Answer(i).Text.Trim();
                        if (correctAnswer == "G")
                        {
                            pictureBox7.BackColor = _correctAnswerColor;
                        }
                        break;
                    case 7:
                        // H has a label but no picture box in the layout, so a correct "H" gets no
                        // highlight.
                        labelAnswerH.Text = newQuestion.Answer(i).Text.Trim();
                        break;
                }
            }
        }

        /// <summary>
        /// Clears the text of all eight answer labels and restores the window background on the
        /// seven letter picture boxes, removing any correct-answer highlight.
        /// </summary>
        private void ResetAnswerLabels()
        {
            labelAnswerA.ResetText();
            pictureBox1.BackColor = SystemColors.Window;
            labelAnswerB.ResetText();
            pictureBox2.BackColor = SystemColors.Window;
            labelAnswerC.ResetText();
            pictureBox3.BackColor = SystemColors.Window;
            labelAnswerD.ResetText();
            pictureBox4.BackColor = SystemColors.Window;
            labelAnswerE.ResetText();
            pictureBox5.BackColor = SystemColors.Window;
            labelAnswerF.ResetText();
            pictureBox6.BackColor = SystemColors.Window;
            labelAnswerG.ResetText();
            pictureBox7.BackColor = SystemColors.Window;
            labelAnswerH.ResetText();
        }

        /// <summary>
        /// Sets up the window in a fixed order: the key filter, the screen position and the
        /// question grid come first. Then, with every button hidden, it subscribes to the
        /// ScreenManager and calls the change handler by hand so the buttons match a screen that
        /// was already showing before this form opened.
        /// </summary>
        private void DirectorForm_Load(object sender, EventArgs e)
        {
            try
            {
                using (new WaitCursor())
                {
                    // Registers this form as an application-wide message filter, so
                    // PreFilterMessage sees key presses meant for any window of the process.
                    // DirectorForm_FormClosed removes it.
                    Application.AddMessageFilter(this);
                    PositionOnOtherScreen();
                    LoadQuestionGrid();
                    PerformLayout();
                    RefreshTeamsView();
                    ResetAnswerLabels();
                    labelQuestion.ResetText();
                    labelNotes.ResetText();

                    DisableQuestionButtons();
                    DisableCommandButtons();

                    _screenManager.OnBeforeScreenChange += new torsaNix.ScreenManager.ScreenChangedHandler(screenManager_OnBeforeScreenChange);
                    _screenManager.OnScreenChanged += new torsaNix.ScreenManager.ScreenChangedHandler(screenManager_OnScreenChanged);
                    screenManager_OnScreenChanged(_screenManager.State, _screenManager.CurrentScreen);

                    // _quizScreen is only set at this point if the replayed screen was the quiz
                    // screen.
                    if (_quizScreen != null)
                    {
                        RefreshQuestionView(null, _quizScreen.CurrentQuestion);
                        _quizScreen_OnStateChanged(_quizScreen, _quizScreen.QuizGameState);
                    }

                    // Hands the screen manager to the media player control.
                    mediaPlayerControl1.ScreenManager = _screenManager;
                }
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }

        /// <summary>
        /// On a single monitor the position set by the designer is kept. Otherwise the form is
        /// centred on the first monitor whose device name differs from the quiz form's. For
        /// example, bounds with Left 1920 and Width 1920 and a form 800 wide give Left = 1920 +
        /// (1920 - 800) / 2 = 2480.
        /// </summary>
        private void PositionOnOtherScreen()
        {
            if (Screen.AllScreens.Length == 1)
            {
                return;
            }
            var quizScreen = Screen.FromControl(_quizForm);
            foreach (var screen in Screen.AllScreens)
            {
                if (screen.DeviceName != quizScreen.DeviceName)
                {
                    var bounds = screen.Bounds;
                    this.Left = bounds.Left + (bounds.Width - this.Width) / 2;
                    this.Top = bounds.Top + (bounds.Height - this.Height) / 2;
                    break;
                }
            }
        }

        /// <summary>
        /// Binds the slide table and relabels its columns from resources. The store reports through
        /// the ref flag whether a Thumbnail column exists, and that column is only touched when the
        /// flag is set.
        /// </summary>
        private void LoadQuestionGrid()
        {
            bool thumbnailsAvailable = false;

            dataGridViewQuestions.DataSource = _store.AsDataTable(ref thumbnailsAvailable);

            dataGridViewQuestions.Columns["Type"].HeaderText = Properties.Resources.SlidesGridHeaderQuestionType;
            dataGridViewQuestions.Columns["Question"].HeaderText = Properties.Resources.SlidesGridHeaderQuestionText;
            dataGridViewQuestions.Columns["Question"].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            dataGridViewQuestions.Columns["Correct"].HeaderText = Properties.Resources.SlidesGridHeaderCorrect;
            dataGridViewQuestions.Columns["Notes"].HeaderText = Properties.Resources.SlidesGridHeaderNotes;
            if (thumbnailsAvailable)
            {
                dataGridViewQuestions.RowTemplate.DefaultCellStyle.Padding = new Padding(5, 5, 5, 5);
                dataGridViewQuestions.Columns["Thumbnail"].HeaderText = Properties.Resources.SlidesGridHeaderThumbnail;
            }

            // Doesn't work and sort button looks strange
            foreach (DataGridViewColumn col in dataGridViewQuestions.Columns)
            {
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        /// <summary>
        /// Question toolbar buttons are only disabled and stay visible, unlike command buttons,
        /// which are hidden as well.
        /// </summary>
        private void DisableQuestionButtons()
        {
            toolStripButtonGoto.Enabled = false;
            toolStripButtonEndQuiz.Enabled = false;
        }

        /// <summary>
        /// Hides every fixed command button except Full Screen, which therefore stays available in
        /// every state. Buttons added through AddCommand are not touched. Layout is suspended so
        /// the strip lays out once rather than once per button.
        /// </summary>
        private void DisableCommandButtons()
        {
            toolStripGeneralCommandItems.SuspendLayout();

            DisableCommandButton(toolStripButtonPauseCountdown);
            DisableCommandButton(toolStripButtonResumeCountdown);
            DisableCommandButton(toolStripButtonShowChart);
            DisableCommandButton(toolStripButtonGroupChart);
            DisableCommandButton(toolStripButtonNext);
            DisableCommandButton(toolStripButtonShowScores);
            DisableCommandButton(toolStripButtonRight);
            DisableCommandButton(toolStripButtonWrong);
            DisableCommandButton(toolStripButtonEndQuestion);
            DisableCommandButton(toolStripButtonRestartQuiz);
            DisableCommandButton(toolStripButtonRegisterAll);
            DisableCommandButton(toolStripButtonClose);

            toolStripGeneralCommandItems.ResumeLayout();
        }

        /// <summary>
        /// Passes mouse movement over this window on to the quiz form's ShowCursor.
        /// </summary>
        private void DirectorForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (_quizForm != null) _quizForm.ShowCursor();
        }

        /// <summary>
        /// Closing is refused while CanClose reports an exclusive plugin running. Otherwise the
        /// form detaches from the quiz screen and the ScreenManager, so their events no longer
        /// reach a closed form.
        /// </summary>
        private void DirectorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (CanClose())
                {
                    UnhookQuizScreen();
                    UnhookScreenManager();
                }
                else
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }

        /// <summary>
        /// Returns false, after telling the operator which plugin it is, when the manager reports
        /// an exclusive plugin still running.
        /// </summary>
        private bool CanClose()
        {
            IPlugin runningException = null;
            if (_manager.FindRunningExclusive(out runningException))
            {
                MessageBox.Show(string.Format(Properties.Resources.ExclusivePluginRunning, runningException.Name), Properties.Resources.DirectorName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
   
            return true;
        }

        /// <summary>
        /// Removing a new delegate instance works because delegate removal matches on target and
        /// method, not on the instance.
        /// </summary>
        private void UnhookScreenManager()
        {
            if (_screenManager != null)
            {
                _screenManager.OnBeforeScreenChange -= new torsaNix.ScreenManager.ScreenChangedHandler(screenManager_OnBeforeScreenChange);
                _screenManager.OnScreenChanged -= new torsaNix.ScreenManager.ScreenChangedHandler(screenManager_OnScreenChanged);
            }
        }

        /// <summary>
        /// Safe to call when nothing is hooked, because a null quiz screen is skipped.
        /// </summary>
        private void UnhookQuizScreen()
        {
            if (_quizScreen != null)
            {
                _quizScreen.OnStateChanged -= _quizScreen_OnStateChanged;
                _quizScreen.OnQuestionChanged -= new torsaNix.Screens.QuizScreen.QuestionChangedHandler(_quizScreen_OnQuestionChanged);
            }
        }

        /// <summary>
        /// Tracks the visible tab and does each tab's own refresh. The response control is enabled
        /// only on its own tab and disabled when the questions or teams tab is chosen. Index 4, the
        /// media player, has no branch, so ActiveTab and the response control keep their previous
        /// state.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (tabControl1.SelectedIndex == 0)
                {
                    ActiveTab = ActiveTabType.TabQuestions;
                    responseControl.Disable();
                }

                if (tabControl1.SelectedIndex == 1)
                {
                    ActiveTab = ActiveTabType.TabTeams;
                    responseControl.Disable();
                    RefreshTeamsView();
                }
                else if (tabControl1.SelectedIndex == 2)
                {
                    ActiveTab = ActiveTabType.TabResponseGrid;
                    responseControl.Enable();
                }
                else if (tabControl1.SelectedIndex == 3)
                {
                    ActiveTab = ActiveTabType.TabPlugins;
                    // The plugin list is rebuilt each time the tab is shown, so plugins added to
                    // the manager since the last visit appear.
                    LoadPluginList();
                    UpdatePluginCommandButtons();
                }
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }

        /// <summary>
        /// Builds a fresh table from the manager's plugin list, in the manager's order. The hidden
        /// ID column is what SelectedPluginId and the row painter read to find each row's plugin.
        /// </summary>
        private void LoadPluginList()
        {
            List<IPlugin> plugins = _quizForm.PluginManager.Plugins;

            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(Guid));
            dt.Columns.Add("Icon", typeof(Image));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Description", typeof(string));

            DataRow dr;

            foreach (IPlugin p in plugins)
            {
                dr = dt.NewRow();
                dr["ID"] = p.Id;
                dr["Icon"] = p.PluginIcon;
                dr["Name"] = p.Name;
                dr["Description"] = p.Description;
                dt.Rows.Add(dr);
            }

            dataGridViewPlugins.DataSource = dt;
            dataGridViewPlugins.Columns["ID"].Visible = false;
            dataGridViewPlugins.Columns["Icon"].HeaderText = string.Empty;
            dataGridViewPlugins.Columns["Name"].HeaderText = Properties.Resources.PluginGridHeaderName;
            dataGridViewPlugins.Columns["Description"].HeaderText = Properties.Resources.PluginGridHeaderDescription;
            dataGridViewPlugins.AutoResizeColumns();
            dataGridViewPlugins.AutoResizeRows();
        }
        
        private void dataGridViewPlugins_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                UpdatePluginCommandButtons();
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// With no single row selected, the buttons keep whatever state they had. Example: a
        /// running plugin that is not ActivateOnLoad gives Run off, Configure off, End on and Reset
        /// off. A plugin with ActivateOnLoad can never be ended from here. The grid is repainted so
        /// the running indicator follows the plugin's state.
        /// </summary>
        public void UpdatePluginCommandButtons()
        {

            Guid selectedPluginId = SelectedPluginId;

            if (selectedPluginId != Guid.Empty)
            {
                var plugin = _manager[selectedPluginId];
                toolStripButtonRunPlugin.Enabled = !plugin.Running && plugin.CanExecute;
                toolStripButtonConfigurePlugin.Enabled = plugin.CanConfigure && !plugin.Running;
                toolStripButtonEndPlugin.Enabled = plugin.Running && !plugin.ActivateOnLoad;
                toolStripButtonResetPluginSettings.Enabled = !plugin.Running && plugin.CanConfigure;
                dataGridViewPlugins.Refresh();
            }
        }

        private void toolStripButtonRefreshTeams_Click(object sender, EventArgs e)
        {
            try
            {
                RefreshTeamsView();
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// The splitter is reset to half the height after the orientation change so neither pane
        /// starts out collapsed.
        /// </summary>
        private void toolStripButtonSplitHorizontal_Click(object sender, EventArgs e)
        {
            try
            {
                splitContainer1.Orientation = Orientation.Horizontal;
                splitContainer1.SplitterDistance = splitContainer1.Height / 2;
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        private void toolStripButtonVertical_Click(object sender, EventArgs e)
        {
            try
            {
                splitContainer1.Orientation = Orientation.Vertical;
                splitContainer1.SplitterDistance = splitContainer1.Width / 2;
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Previews the selected slide in the labels without changing what the quiz shows. Cells[0]
        /// is read by column index, so it still finds the number column after the user drags
        /// columns to new positions.
        /// </summary>
        private void dataGridViewQuestions_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (dataGridViewQuestions.SelectedRows.Count == 1)
                {
                    DataGridViewRow row = dataGridViewQuestions.SelectedRows[0];
                    var questionNumber = (int)row.Cells[0].Value;
                    // The grid number is 1-based and the store is 0-based, so a row showing 3
                    // loads _store[2].
                    var question = _store[questionNumber - 1] as Question;
                    ShowQuestion(question);
                }
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Scores the pending answer as correct and then gives focus back to the quiz form.
        /// </summary>
        private void toolStripButtonRight_Click(object sender, EventArgs e)
        {
            try
            {
                if (_quizScreen != null)
                {
                    _quizScreen.HandleCorrectResponse();
                    _quizForm.Focus();
                }
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Scores the pending answer as wrong and then gives focus back to the quiz form.
        /// </summary>
        private void toolStripButtonWrong_Click(object sender, EventArgs e)
        {
            try
            {
                if (_quizScreen != null)
                {
                    _quizScreen.HandleIncorrectResponse();
                    _quizForm.Focus();
                }
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Jumps the quiz to the selected row. The row of the slide being left is tinted light
        /// yellow first. The 1-based row number becomes the 0-based slide index, and the quiz form
        /// is focused before the jump.
        /// </summary>
        private void toolStripButtonGoto_Click(object sender, EventArgs e)
        {
            try
            {
                if (dataGridViewQuestions.SelectedRows.Count == 1)
                {
                    dataGridViewQuestions.Rows[QuizForm.CurrentSlide].DefaultCellStyle.BackColor = Color.LightYellow;
                    DataGridViewRow row = dataGridViewQuestions.SelectedRows[0];
                    var questionNumber = (int)row.Cells[0].Value;
                    _quizForm.Focus();
                    _quizScreen.GotoSlide(questionNumber - 1);
                }
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }
        /// <summary>
        /// Skips the quiz to its end, with focus returned to the quiz form first.
        /// </summary>
        private void toolStripButtonGotoEnd_Click(object sender, EventArgs e)
        {
            try
            {                
                _quizForm.Focus();
                _quizScreen.SkipToEnd();
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        private void toolStripButtonEnableTeam_Click(object sender, EventArgs e)
        {
            ExcludeTeams(false);
        }

        private void toolStripButtonDisableTeam_Click(object sender, EventArgs e)
        {
            ExcludeTeams(true);
        }

        /// <summary>
        /// Marks every selected team as excluded or included. When excluding, the loop stops once
        /// fewer than two teams are still included. With 3 included teams all selected, for
        /// example, two are excluded and the third is left in. Team IDs are stored as strings in
        /// the grid and parsed back to Guids.
        /// </summary>
        private void ExcludeTeams(bool exclude)
        {
            try
            {
                foreach (DataGridViewRow r in dataGridViewTeams.SelectedRows)
                {
                    if (exclude && torsaNix.Helpers.TeamTracker.Instance.NonExcludedTeams < 2)
                    {
                        break;
                    }
                    var id = new Guid(r.Cells["ID"].Value as string);
                    var t = torsaNix.Helpers.TeamTracker.Instance.TeamFromId(id);
                    t.Excluded = exclude;
                }
                RefreshTeamsView();
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        private void dataGridViewTeams_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            EditTeam();
        }

        private void toolStripButtonEditTeam_Click(object sender, EventArgs e)
        {
            EditTeam();
        }

        /// <summary>
        /// Opens the editor for one selected team and afterwards restores the selection and scroll
        /// position that RefreshTeamsView throws away. A receiver reset requested in the dialog is
        /// started on the quiz form before the grid is refreshed.
        /// </summary>
        private void EditTeam()
        {
            try
            {
                if (dataGridViewTeams.SelectedRows.Count == 1)
                {
                    var selectedRowIndex = dataGridViewTeams.SelectedRows[0].Index;
                    if (selectedRowIndex >= 0)
                    {
                        int firstVisibleRowIndex = 0;
                        if (dataGridViewTeams.Rows.Count > 0)
                        {
                            firstVisibleRowIndex = dataGridViewTeams.FirstDisplayedScrollingRowIndex;
                        }
                        var id = new Guid(dataGridViewTeams.SelectedRows[0].Cells["ID"].Value as string);
                        var team = torsaNix.Helpers.TeamTracker.Instance.TeamFromId(id);
                        var form = new EditTeamForm(team);
                        form.Owner = this;
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            if (form.ResetReceiver)
                            {
                                _quizForm.StartResetBuzzerHAL();
                            }

                            RefreshTeamsView();

                            if (dataGridViewTeams.Rows.Count > selectedRowIndex)
                            {
                                // The first row is deselected because rebinding can leave it
                                // selected. CurrentCell uses column 1 because column 0 is the
                                // hidden ID column, and a hidden cell cannot be made current.
                                dataGridViewTeams.Rows[0].Selected = false;
                                dataGridViewTeams.Rows[selectedRowIndex].Selected = true;
                                dataGridViewTeams.CurrentCell = dataGridViewTeams.Rows[selectedRowIndex].Cells[1];
                                // A saved scroll position of 0 needs no restore. A position past
                                // the end of a now shorter grid is skipped.
                                if (firstVisibleRowIndex != 0 && firstVisibleRowIndex < dataGridViewTeams.Rows.Count)
                                {
                                    dataGridViewTeams.FirstDisplayedScrollingRowIndex = firstVisibleRowIndex;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Registers all defined teams on whichever sign-on screen is showing, then refreshes the
        /// teams grid.
        /// </summary>
        private void toolStripButtonRegisterAll_Click(object sender, EventArgs e)
        {
            try
            {
                if (_buzzerSignonScreen != null)
                {  
                    _buzzerSignonScreen.AssignDefined();

                    RefreshTeamsView();
                }

                if (_buzzerSignonCounterScreen != null)
                {
                    _buzzerSignonCounterScreen.AssignDefined();

                    RefreshTeamsView();
                }
            }
            catch(Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Asks the score screen to close.
        /// </summary>
        private void toolStripButtonCommandClose_Click(object sender, EventArgs e)
        {
            if (_scoreScreen != null)
            {
                _scoreScreen.Close();
            }
        }

        /// <summary>
        /// Command buttons are shown and enabled together, so the strip lists only commands the
        /// current state accepts. PreFilterMessage checks Visible to decide whether a shortcut
        /// applies.
        /// </summary>
        private void EnableCommandButton(ToolStripButton commandButton)
        {
            commandButton.Enabled = true;
            commandButton.Visible = true;
        }
        private void DisableCommandButton(ToolStripButton commandButton)
        {
            commandButton.Visible = false;
            commandButton.Enabled = false;
        }

        /// <summary>
        /// The new team reaches the tracker only when the dialog returns OK, so cancelling discards
        /// it.
        /// </summary>
        private void toolStripButtonAddTeam_Click(object sender, EventArgs e)
        {
            try
            {
                torsaNix.Helpers.Team team = new torsaNix.Helpers.Team(Properties.Resources.DirectorNewTeamName);
                EditTeamForm editForm = new EditTeamForm(team);
                editForm.Owner = this;

                if (editForm.ShowDialog() == DialogResult.OK)
                {
                    torsaNix.Helpers.TeamTracker.Instance.AddTeam(team);

                    if (editForm.ResetReceiver)
                    {
                        _quizForm.StartResetBuzzerHAL();
                    }

                    RefreshTeamsView();
                }
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Pauses the running countdown.
        /// </summary>
        private void toolStripButtonPauseCountdown_Click(object sender, EventArgs e)
        {
            try
            {
                if (_quizScreen != null)
                {
                    _quizScreen.PauseCountdown();
                }
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Shows the response chart for the current question.
        /// </summary>
        private void toolStripButtonShowChart_Click(object sender, EventArgs e)
        {
            try
            {
                if (_quizScreen != null)
                {
                    _quizScreen.ShowResponseChart();
                }
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Shows the chart grouped by demographics.
        /// </summary>
        private void toolStripButtonGroupChart_Click(object sender, EventArgs e)
        {
            try
            {
                if (_quizScreen != null)
                {
                    _quizScreen.ShowGroupChart();
                }
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Shows the score screen from within the quiz.
        /// </summary>
        private void toolStripButtonShowScores_Click(object sender, EventArgs e)
        {
            try
            {
                if (_quizScreen != null)
                {
                    _quizScreen.ShowScore();
                }
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Sends Advance or Next to each screen reference that is set. OnScreenChanged assigns the
        /// reference matching the current screen, so the command goes to that screen.
        /// </summary>
        private void toolStripButtonNext_Click(object sender, EventArgs e)
        {
            try
            {
                if (_buzzerAssignmentScreen != null)
                {
                    _buzzerAssignmentScreen.Advance();
                }
                if (_buzzerSignonScreen != null)
                {
                    _buzzerSignonScreen.Advance();
                }
                if (_buzzerSignonCounterScreen != null)
                {
                    _buzzerSignonCounterScreen.Advance();
                }
                if (_welcomeScreen != null)
                {
                    _welcomeScreen.Advance();
                }
                if (_quizScreen != null)
                {
                    _quizScreen.Advance();
                }
                if (_scoreScreen != null)
                {
                    _scoreScreen.Next();
                }
                if (_countdownScreen != null)
                {
                    _countdownScreen.Next();
                }

            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        private void DirectorForm_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// One button covers two states. A paused countdown is resumed, while a countdown that has
        /// not started is handed to the quiz screen as a space-bar press. Other states do nothing.
        /// </summary>
        private void toolStripButtonResumeCountdown_Click(object sender, EventArgs e)
        {
            try
            {
                if (_quizScreen != null)
                {
                    if (_currentState == torsaNix.Screens.QuizScreen.GameState.gsPaused)
                    {
                        _quizScreen.ResumeCountdown();
                    }
                    else if (_currentState == torsaNix.Screens.QuizScreen.GameState.gsWaitForCountdown)
                    {
                        _quizScreen.HandleSpaceBar();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Ends the current question on the quiz screen.
        /// </summary>
        private void toolStripButtonEndQuestion_Click(object sender, EventArgs e)
        {
            try
            {
                if (_quizScreen != null)
                {
                    _quizScreen.EndQuestion();
                }
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Asks the score screen to restart the quiz.
        /// </summary>
        private void toolStripButtonRestartQuiz_Click(object sender, EventArgs e)
        {
            try
            {
                if (_scoreScreen != null)
                {
                    _scoreScreen.RestartQuiz();
                }
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Opens the manager's configuration for the selected plugin. It does nothing without a
        /// selection.
        /// </summary>
        private void toolStripButtonConfigurePlugin_Click(object sender, EventArgs e)
        {
            Guid id = SelectedPluginId;

            if (id != Guid.Empty)
            {
                try
                {
                    _manager.Configure(id);
                }
                catch (Exception ex)
                {
                    ex.ReportDirector();
                }
            }
        }

        /// <summary>
        /// Starts the selected plugin. If an exclusive plugin is already running, the operator
        /// chooses between cancelling and terminating it. The command strip is hidden before the
        /// run, and toolStripButtonEndPlugin_Click brings it back.
        /// </summary>
        private void toolStripButtonRunPlugin_Click(object sender, EventArgs e)
        {
            Guid id = SelectedPluginId;
            
            if (id != Guid.Empty)
            {
                try
                {
                    IPlugin runningExclusive = null;

                    if (_manager.FindRunningExclusive(out runningExclusive))
                    {
                        if (MessageBox.Show(string.Format(Properties.Resources.AnotherPluginStillRunning, 
                            runningExclusive.Name),
                            Properties.Resources.DirectorName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return;
                        }
                        runningExclusive.Terminate();
                    }

                    PushCommandButtonState();
                    _manager.Run(id);
                    UpdatePluginCommandButtons();
                }
                catch (Exception ex)
                {
                    // On failure, termination of the half-started plugin is attempted and any
                    // error from it is ignored. The command strip is then restored so the operator
                    // keeps control.
                    try
                    {
                        _manager[id].Terminate();
                    }
                    catch
                    {
                    }
                    PopCommandButtonState();
                    ex.ReportDirector();
                }
            }
        }

        /// <summary>
        /// Terminates the selected plugin, restores the command strip hidden when it started, and
        /// refreshes the plugin buttons.
        /// </summary>
        private void toolStripButtonEndPlugin_Click(object sender, EventArgs e)
        {
            Guid id = SelectedPluginId;

            if (id != Guid.Empty)
            {
                try
                {
                    _manager.Terminate(id);
                    PopCommandButtonState();
                    UpdatePluginCommandButtons();
                }
                catch (Exception ex)
                {
                    ex.ReportDirector();
                }
            }
        }

        /// <summary>
        /// Returns Guid.Empty unless exactly one plugin row is selected. Every caller treats Empty
        /// as no selection.
        /// </summary>
        private Guid SelectedPluginId
        {
            get
            {
                Guid id = Guid.Empty;
                if (dataGridViewPlugins.SelectedRows.Count == 1)
                {
                    id = (Guid)dataGridViewPlugins.SelectedRows[0].Cells["ID"].Value;
                }

                return id;
            }
        }

        /// <summary>
        /// Appends a text-and-icon button to the end of the general command strip and returns it to
        /// the caller. The Disposed handler removes the button from the strip when it is disposed.
        /// </summary>
        internal ToolStripButton AddCommand(string name, Bitmap icon)
        {
            var button = new ToolStripButton();
            button.Image = icon;
            button.ImageAlign = ContentAlignment.MiddleLeft;
            button.ImageScaling = ToolStripItemImageScaling.None;
            button.Text = name;
            button.Disposed += new EventHandler(newButton_Disposed);
            toolStripGeneralCommandItems.Items.Add(button);
            return button;
        }

        /// <summary>
        /// Removes a button added through AddCommand from the strip once that button is disposed.
        /// </summary>
        private void newButton_Disposed(object sender, EventArgs e)
        {
            toolStripGeneralCommandItems.Items.Remove(sender as ToolStripItem);
        }

        /// <summary>
        /// The snapshot is cleared first, so a second push replaces the first one rather than
        /// stacking on it. Items added after the push are not in the snapshot.
        /// </summary>
        private void PushCommandButtonState()
        {
            _commandButtonState.Clear();
            foreach (ToolStripItem button in toolStripGeneralCommandItems.Items)
            {
                _commandButtonState[button] = button.Visible;
                button.Visible = false;
            }
        }

        /// <summary>
        /// Restores each saved item's visibility and then empties the snapshot, so a second pop, or
        /// a pop with no push before it, changes nothing.
        /// </summary>
        public void PopCommandButtonState()
        {
            foreach (var state in _commandButtonState)
            {
                state.Key.Visible = state.Value;
            }
            _commandButtonState.Clear();
        }

        /// <summary>
        /// Asks the quiz form to switch its window state.
        /// </summary>
        private void toolStripButtonFullScreen_Click(object sender, EventArgs e)
        {
            try
            {
                _quizForm.SwitchWindowState();
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Turns key-downs (0x0100 is WM_KEYDOWN) into command-button clicks. Returning true
        /// swallows the key. CanFocus is false while the form is hidden or disabled, for example
        /// while its modal team dialog is open, so those keys pass through untouched.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            //
            // Pending form closed we should prefilter all keys and handle in quiz form directly
            if (m.Msg == 0x0100 && CanFocus)
            {
                // For key-down messages WParam carries the virtual-key code, whose values match
                // the Keys enumeration.
                var key = (Keys)(m.WParam.ToInt32());
                // Space clicks Next if it is shown, else Resume when paused, else is forwarded to
                // the quiz screen. Space is swallowed in every case, even with no quiz screen.
                if (key == Keys.Space)
                {
                    if (toolStripButtonNext.Visible)
                    {
                        toolStripButtonNext.PerformClick();
                        return true;
                    }

                    if (toolStripButtonResumeCountdown.Visible && _currentState == torsaNix.Screens.QuizScreen.GameState.gsPaused)
                    {
                        toolStripButtonResumeCountdown.PerformClick();
                        return true;
                    }

                    if (_quizScreen != null)
                    {
                        _quizScreen.HandleSpaceBar();
                    }
                    return true;
                }
                else if (key == Keys.M && toolStripButtonFullScreen.Visible)
                {
                    toolStripButtonFullScreen.PerformClick();
                    return true;
                }
                else if (key == Keys.P)
                {
                    if (toolStripButtonPauseCountdown.Visible)
                    {
                        toolStripButtonPauseCountdown.PerformClick();
                    }
                    else if (toolStripButtonResumeCountdown.Visible)
                    {
                        toolStripButtonResumeCountdown.PerformClick();
                    }
                    return true;
                }
                else if (key == Keys.C)
                {
                    if (toolStripButtonShowChart.Visible)
                    {
                        toolStripButtonShowChart.PerformClick();
                        return true;
                    }
                }
                else if (key == Keys.G)
                {
                    if (toolStripButtonGroupChart.Visible)
                    {
                        toolStripButtonGroupChart.PerformClick();
                        return true;
                    }
                }
                else if (key == Keys.Y)
                {
                    if (toolStripButtonRight.Visible)
                    {
                        toolStripButtonRight.PerformClick();
                        return true;
                    }
                }
                else if (key == Keys.N)
                {
                    if (toolStripButtonWrong.Visible)
                    {
                        toolStripButtonWrong.PerformClick();
                        return true;
                    }
                }
                else if (key == Keys.S)
                {
                    if (toolStripButtonShowScores.Visible)
                    {
                        toolStripButtonShowScores.PerformClick();
                        return true;
                    }
                }
                else if (_quizScreen != null)
                {
                    // E, R, T and W go straight to the quiz screen's key handler whenever a quiz
                    // screen is set, and focus then returns to the quiz form.
                    switch (key)
                    {
                        case Keys.E:
                        case Keys.R:
                        case Keys.T:
                        case Keys.W:
                            _quizScreen.OnKeyDown(new KeyEventArgs(key));
                            _quizForm.Focus();
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Pairs with AddMessageFilter in DirectorForm_Load, so keys are no longer intercepted once
        /// the form is gone.
        /// </summary>
        private void DirectorForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Application.RemoveMessageFilter(this);
        }

        /// <summary>
        /// After confirmation, zeroes score and time used for the selected teams only. With nothing
        /// selected the question is still asked and nothing changes.
        /// </summary>
        private void toolStripButtonResetScores_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show(Properties.Resources.ConfirmResetScores,
                    Properties.Resources.DirectorName,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    foreach (DataGridViewRow r in dataGridViewTeams.SelectedRows)
                    {
                        var id = new Guid(r.Cells["ID"].Value as string);
                        var t = torsaNix.Helpers.TeamTracker.Instance.TeamFromId(id);
                        t.Score = 0;
                        t.TimeUsed = 0f;
                    }
                    RefreshTeamsView();
                }
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Deletes every selected team after confirmation. UpdateTeamGridsUI keeps this button
        /// disabled unless at least two rows would remain.
        /// </summary>
        private void toolStripButtonDeleteTeam_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show(Properties.Resources.ConfirmDeleteTeam,
                    Properties.Resources.DirectorName,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    foreach (DataGridViewRow r in dataGridViewTeams.SelectedRows)
                    {
                        var id = new Guid(r.Cells["ID"].Value as string);
                        torsaNix.Helpers.TeamTracker.Instance.DeleteTeam(id);
                    }
                    RefreshTeamsView();
                }
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Keeps the delete button's enabled state in step with the current selection.
        /// </summary>
        private void dataGridViewTeams_SelectionChanged(object sender, EventArgs e)
        {
            UpdateTeamGridsUI();
        }

        /// <summary>
        /// A plugin's settings live in a file named after its Guid inside the plugin data folder.
        /// The manager is told to reset only after that file was found and deleted, so without a
        /// file nothing happens.
        /// </summary>
        private void toolStripButtonResetPluginSettings_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show(Properties.Resources.ConfirmPluginReset, Properties.Resources.DirectorName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    var selectedPluginId = SelectedPluginId;
                    if (selectedPluginId != Guid.Empty)
                    {
                        var settingsPath = Path.Combine(QXEnvironment.PluginDataFolder, selectedPluginId.ToString());
                        if (File.Exists(settingsPath))
                        {
                            File.Delete(settingsPath);
                            _manager.ResetSettings(selectedPluginId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ReportDirector();
            }
        }

        /// <summary>
        /// Static, so the indicator image is loaded on first use and then shared by all instances
        /// of the form.
        /// </summary>
        private static Image _indicatorImage ;

        /// <summary>
        /// Draws the running indicator centred in the row header of each running plugin's row. For
        /// example, a header 60 wide and a row 50 high with a 40-by-40 image give an offset of (10,
        /// 5) from the row's top-left corner. Paint errors are swallowed so one bad row cannot stop
        /// the grid from painting.
        /// </summary>
        private void dataGridViewPlugins_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Put something nice on the row to indicate that the
            // plug-in is running. Can't use colour since Windows
            // zaps it ...

            try
            {
                var id = (Guid)dataGridViewPlugins.Rows[e.RowIndex].Cells["ID"].Value;
                var plugin = _manager[id];
                if (plugin.Running)
                {
                    if (_indicatorImage == null)
                    {
                        _indicatorImage = Properties.Resources.pluginrunning40;
                    }

                    var x = (dataGridViewPlugins.RowHeadersWidth - _indicatorImage.Width) / 2;
                    var y = (e.RowBounds.Height - _indicatorImage.Height) / 2;

                    var loc = e.RowBounds.Location;
                    loc.Offset(x, y);

                    e.Graphics.DrawImage(_indicatorImage, loc);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
