using System;
using System.Collections.Generic;
using DevComponents.DotNetBar;
using System.Windows.Forms;
using IQLib;
using IQLib.Interfaces;
using System.Linq;
using System.Text.RegularExpressions;

namespace IQ
{
    public partial class MainForm : DevComponents.DotNetBar.RibbonForm, IProgressNotify
    {
        public SlideEditorControl Editor
        {
            get
            {
                return slideEditorControl;
            }
        }
#if false // repeat of ThumbNails in MainForm.Panes.cs, which returns thumbNailPanel1 (README: left out)
        public ThumbNailControl ThumbNails
        {
            get
            {
                return thumbnailControl;
            }
        }
#endif

        /// <summary>
        /// Bind commands with buttons from the context menus
        /// </summary>
        private void BindContextMenuCommands()
        {
            this.buttonItemContextMenuAudioSelect.Command = _commandSelectAudio;
            this.buttonItemContextMenuAudioPlay.Command = _commandPlayAudio;
            this.buttonItemContextMenuAudioStop.Command = _commandStopAudio;
            this.buttonItemContextMenuAudioDelete.Command = _commandRemoveAudio;

            this.buttonItemContextMenuSpeechPlay.Command = _commandSpeechStart;
            this.buttonItemContextMenuSpeechStop.Command = _commandSpeechStop;
            this.buttonItemContextMenuSpeechDelete.Command = _commandSpeechDelete;

            // One copy command and one paste command serve the picture, background, answer,
            // question, shape and slide menus, so they have to work out their target from the
            // current selection.
            this.buttonItemContextMenuPictureCopy.Command = _commandCopy;
            this.buttonItemContextMenuPicturePaste.Command = _commandPaste;
            this.buttonItemContextMenuPictureSelect.Command = _commandPictureSelectPicture;
            this.buttonItemContextMenuPictureSelectVideo.Command = _commandPictureSelectVideo;
            this.buttonItemContextMenuPictureSetCorrect.Command = _commandSetCorrectPicture;
            this.buttonItemContextMenuPicturePreviewEffect.Command = _commandPictureEffectStart;
            this.buttonItemContextMenuPictureStopPreviewEffect.Command = _commandPictureEffectStop;

            this.buttonItemContextMenuVideoSelect.Command = _commandSelectVideo;
            this.buttonItemContextMenuVideoPlay.Command = _commandPlayVideo;
            this.buttonItemContextMenuVideoStop.Command = _commandStopVideo;
            this.buttonItemContextMenuVideoSelectPicture.Command = _commandVideoSelectPicture;

            this.buttonItemContextMenuBackgroundCopy.Command = _commandCopy;
            this.buttonItemContextMenuBackgroundPaste.Command = _commandPaste;
            this.buttonItemContextMenuBackgroundSelect.Command = _commandBrowseSlideBackground;
            this.buttonItemContextMenuBackgroundClear.Command = _commandRemoveSlideBackground;
            // The background menu and the answer menu both use this handler, so both select every
            // answer on the slide.
            this.buttonItemContextMenuBackgroundSelectAnswers.Click += buttonItemContextMenuBackgroundSelectAnswers_Click;

            this.buttonItemContextMenuAnswerCopy.Command = _commandCopy;
            this.buttonItemContextMenuAnswerPaste.Command = _commandPaste;
            this.buttonItemContextMenuAnswerSetCorrect.Command = _commandSetCorrectAnswer;
            // Same handler as the background menu's Select Answers item.
            this.buttonItemContextMenuAnswerSelectAllAnswers.Click += buttonItemContextMenuBackgroundSelectAnswers_Click;

            this.buttonItemContextMenuQuestionCopy.Command = _commandCopy;
            this.buttonItemContextMenuQuestionPaste.Command = _commandPaste;

            this.buttonItemContextMenuShapeDelete.Command = _commandDeleteShape;
            this.buttonItemContextMenuShapeCopy.Command = _commandCopy;

            this.buttonItemContextMenuSlideCopy.Command = _commandCopy;
            this.buttonItemContextMenuSlidePaste.Command = _commandPaste;
            this.buttonItemContextMenuSlideCut.Command = _commandCut;
            this.buttonItemContextMenuSlideDelete.Click += buttonItemContextMenuSlideDelete_Click;
            this.buttonItemContextMenuSlideSelectAll.Click += buttonItemContextMenuSlideSelectAll_Click;
            this.buttonItemContextMenuSlideSelectQuestions.Click += buttonItemContextMenuSlideSelectQuestions_Click;

            // Copy and paste are shared by every menu and bound before these, so each Executed
            // handler is added once per call; run this method only once or the handlers fire
            // twice.
            _commandSetCorrectAnswer.Executed += _commandSetCorrectAnswer_Executed;
            _commandSetCorrectPicture.Executed += _commandSetCorrectPicture_Executed;
        }

        void buttonItemContextMenuBackgroundSelectAnswers_Click(object sender, EventArgs e)
        {
            try
            {
                this.Editor.SelectAllAnswers();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        void buttonItemContextMenuSlideSelectQuestions_Click(object sender, EventArgs e)
        {
            this.ThumbNails.SelectAllQuestions();
        }

        void buttonItemContextMenuSlideSelectAll_Click(object sender, EventArgs e)
        {
            this.ThumbNails.SelectAll();
        }

        void buttonItemContextMenuSlideDelete_Click(object sender, EventArgs e)
        {
            this.ThumbNails.DeleteSlides();
        }

        void _commandSetCorrectPicture_Executed(object sender, EventArgs e)
        {
            try
            {
                // Only the first selected item is marked; any others stay as they are.
                List<SlideItem> items = this.Editor.SelectedItems;
                if (items.Count == 0)
                    return;
                // If the first selected item is not a Picture, nothing changes.
                Picture picture = items[0] as Picture;
                if (picture != null)
                {
                    picture.CorrectAnswer = true;
                    Refresh();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        void _commandSetCorrectAnswer_Executed(object sender, EventArgs e)
        {
            try
            {
                List<SlideItem> items = this.Editor.SelectedItems;
                if (items.Count == 0)
                    return;
                // Answers also refresh the property grid so the new CorrectAnswer value shows
                // there; the picture handler does not do this.
                Answer answer = items[0] as Answer;
                if (answer != null)
                {
                    answer.CorrectAnswer = true;
                    Refresh();
                    RefreshPropertyGrid();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Steps through letter case by what the text holds now: mixed case becomes upper, all
        /// upper becomes lower, all lower becomes sentence case, and sentence case counts as mixed,
        /// so it becomes upper again.
        /// </summary>
        private void ChangeTextCase()
        {
            try
            {
                // The query runs lazily; Count() and First() below run it again over SelectedItems
                // after the texts have changed.
                var textItems = from x in this.Editor.SelectedItems where x is IQLib.Interfaces.ITextItem select x as IQLib.Interfaces.ITextItem;
                foreach (IQLib.Interfaces.ITextItem textItem in textItems)
                {

                    string text = textItem.Text;
                    // Empty or whitespace-only text is skipped and never assigned.
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        // Upper First Character + Lower
                        bool upperCase = text.Where(x => char.IsLetter(x) && !char.IsLower(x)).Count() == 0;
                        // True when no letter is lower case, so text that is all upper case gives
                        // true.
                        bool lowerCase = text.Where(x => char.IsLetter(x) && !char.IsUpper(x)).Count() == 0;
                        if (!upperCase && !lowerCase)
                            text = text.ToUpper();
                        else if (upperCase)
                        {
                            string tmp = text.ToLower();

                            // Upper-cases a leading a-z and the first character after a full stop
                            // and whitespace, so "hello. world" becomes "Hello. World". The whole
                            // match is upper-cased, and that leaves the dot and the spaces as they
                            // are. A first letter outside a-z stays lower case.
                            var regex = new Regex(@"(^[a-z])|\.\s+(.)", RegexOptions.ExplicitCapture);

                            text = regex.Replace(tmp, s => s.Value.ToUpper());
                        }
                        else if (lowerCase)
                            text = text.ToLower();

                        // Assigns only when the text changed, so unchanged items are not written
                        // back.
                        if (text != textItem.Text)
                            textItem.Text = text;
                    }
                }
                // The side text box mirrors a single selected text item, and stays as it is when
                // several are selected.
                if (textItems.Count() == 1)
                {
                    this.textBoxTextItem.Text = textItems.First().Text;
                }
                // Marks the document dirty even when no text changed.
                this.Editor.MarkDirty();
                this.InvalidateSelected();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        internal enum SelectedTab
        {
            SlideEditorTab = 0,
            GridTab = 1,
            StartPageTab = 2,
            BrowserTab = 3
        }

        enum IntegerInputType
        {
            InputAnswerTime = 0,
            InputPointsAtStart = 1,
            InputPointsAtEnd = 2,
            InputPenaltyWrongAnswerAtStart = 3,
            InputPenaltyWrongAnswerAtEnd = 4,
            InputPaneltyNoAnswer = 5
        }


#if false // repeat of the delegate in MainForm.Document.cs (README: left out)
        delegate void invalidateCallback();
#endif


        /// <summary>
        /// Property for filtering property grid objects
        /// </summary>
        static string[] _propFilter = new string[] { "Points","PointsLow", "PointsToLoose", "AnswerTime", "DelayBeforeAnswer", "ShowAnswersAction", "ResponseLimit", "CountdownMode", "Notes" };
    }
}
