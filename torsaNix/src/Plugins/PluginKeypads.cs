/*
 * Bridges a buzzer hardware layer to the quiz plugin's keypad interface. Hook subscribes to the
 * layer's buzz and quiz-master remote events and keeps the layer. Each buzz is then passed on
 * through OnReceive as a keypad number and key, and each remote button through OnCommand as the
 * matching Command. Unhook detaches both handlers and drops the layer, after which Connected is
 * false and KeypadCount is 0. StartPolling hands a question start straight to the hooked layer, so
 * Hook must have run first.
 */
using BuzzerHAL;
using TORVORIO.QX.Plugin;

namespace torsaNix.Plugins
{
    class PluginKeypads : IKeypads
    {
        /// <summary>
        /// Null until Hook and again after Unhook; every member checks it except StartPolling.
        /// </summary>
        private IBuzzerHAL _buzzerHAL = null;

        public event ReceiveEventHandler OnReceive;
        public event CommandEventHandler OnCommand;

        public bool Connected
        {
            get 
            {
                // False both when nothing is hooked and when the hooked layer reports itself
                // disconnected.
                return (_buzzerHAL != null && _buzzerHAL.Connected);
            }
        }
       
        public int KeypadCount
        {
            get 
            {
                if (_buzzerHAL != null) return _buzzerHAL.HandsetCount;
                else return 0;
            }
        }


        #region Internal methods

        /// <summary>
        /// Only the first layer is taken: while one is hooked, later calls do nothing, even with a
        /// different instance, until Unhook clears it.
        /// </summary>
        internal void Hook(IBuzzerHAL buzzerHAL)
        {
            if (_buzzerHAL == null)
            {
                buzzerHAL.OnBuzz += new BuzzEventHandler(buzzerHAL_OnBuzz);
                buzzerHAL.OnQuizMasterRemotePressed += new QuizMasterRemotePressedHandler(buzzerHAL_OnQuizMasterRemotePressed);
                buzzerHAL.UnlockAllKeys();
                _buzzerHAL = buzzerHAL;
            }
        }

        void buzzerHAL_OnQuizMasterRemotePressed(QuizMasterRemoteCommands quizMasterCommand)
        {
            if (OnCommand != null)
            {
                // A remote value not listed below keeps this StartQuestion default, so it is still
                // raised as a start.
                Command command = Command.StartQuestion;
                switch (quizMasterCommand)
                {
                    case QuizMasterRemoteCommands.StartQuestion:
                        command = Command.StartQuestion;
                        break;
                    case QuizMasterRemoteCommands.StopQuestion:
                        command = Command.StopQuestion;
                        break;
                    case QuizMasterRemoteCommands.NextActivity:
                        command = Command.NextActivity;
                        break;
                    case QuizMasterRemoteCommands.PreviousActivity:
                        command = Command.PreviousActivity;
                        break;
                    case QuizMasterRemoteCommands.ShowQuestionDisplay:
                        command = Command.ShowQuestionDisplay;
                        break;
                    case QuizMasterRemoteCommands.NextQuestion:
                        command = Command.NextQuestion;
                        break;
                    case QuizMasterRemoteCommands.PreviousQuestion:
                        command = Command.PreviousQuestion;
                        break;
                    case QuizMasterRemoteCommands.DisplayScores:
                        command = Command.DisplayScores;
                        break;
                    case QuizMasterRemoteCommands.StartBong:
                        command = Command.StartBong;
                        break;
                    case QuizMasterRemoteCommands.StopBong:
                        command = Command.StopBong;
                        break;
                    case QuizMasterRemoteCommands.NextRound:
                        command = Command.NextRound;
                        break;
                    case QuizMasterRemoteCommands.StartFunnyStuff:
                        command = Command.StartFunnyStuff;
                        break;
                    case QuizMasterRemoteCommands.StopFunnyStuff:
                        command = Command.StopFunnyStuff;
                        break;
                }

                OnCommand(command);
            }
        }

        void buzzerHAL_OnBuzz(int nKeyPad, ButtonStates state)
        {
            // Buzzes with no subscriber are dropped, not queued.
            if (OnReceive != null)
            {
                // The state crosses over by its integer value, so ButtonStates and KeypadKey must
                // agree on their numbering.
                KeypadKey key = KeypadKey.FromInt(state.AsInt());
                OnReceive(nKeyPad, key);
            }
        }

        internal void Unhook()
        {
            if (_buzzerHAL != null)
            {
                // Removing freshly built delegates works because C# delegate equality compares
                // target and method, so these match the ones added in Hook.
                _buzzerHAL.OnBuzz -= new BuzzEventHandler(buzzerHAL_OnBuzz);
                _buzzerHAL.OnQuizMasterRemotePressed -= new QuizMasterRemotePressedHandler(buzzerHAL_OnQuizMasterRemotePressed);
                _buzzerHAL = null;
            }
        }
        #endregion

        #region IKeypads implementation

        public void StartPolling(bool isMultipleChoice, bool everyoneAnswers)
        {
            // Throws NullReferenceException if called before Hook or after Unhook.
            _buzzerHAL.BeginQuestion(0, false, isMultipleChoice, everyoneAnswers);
        }

        #endregion
    }
}
