/*
 * Connects the main form's ribbon controls to command objects and handles those commands: editing
 * the scoring, timing, answer mode and type of the selected slides, controlling speech items, and
 * running tools. The Bind methods attach each command's Executed handler and then give the command
 * to its button, check box or integer input. Handlers work on the slides selected in the thumbnail
 * panel, often filtered with OfType to Question or Slide. They usually finish by calling
 * Editor.MarkDirty and then repainting the form or calling UpdateQuestionRibbon. Most handlers
 * catch every exception and pass it to Utils.ReportException, so a failing command shows a report
 * and leaves the form running.
 */
using System;
using IQLib;
using IQLib.Interfaces;
using System.IO;
using System.Linq;
using System.Drawing;
using IQ.Dialogs;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using Resources = IQ.Properties.Resources;

namespace IQ
{
    partial class MainForm
    {
        /// <summary>
        /// Attaches each question command's handler and assigns the command to its ribbon control.
        /// Each command is bound to exactly one control, except the slide-type command, which is
        /// shared.
        /// </summary>
        private void BindQuestionCommands()
        {
            this._commandAnswerModeEveryoneAnswers.Executed += new EventHandler(_commandAnswerModeEveryoneAnswers_Executed);
            this.buttonItemEveryoneAnswers.Command = this._commandAnswerModeEveryoneAnswers;

            this._commandAnswerModeLockOut.Executed += new EventHandler(_commandAnswerModeLockOut_Executed);
            this.buttonItemLockOut.Command = this._commandAnswerModeLockOut;

            this._commandAnswerTime.Executed += new EventHandler(_commandAnswerTime_Executed);
            this.integerInputAnswerTime.Command = this._commandAnswerTime;

            this._commandPointsAtStart.Executed += new EventHandler(_commandPointsAtStart_Executed);
            this.integerInputPointsAtStart.Command = this._commandPointsAtStart;

            this._commandPointsAtEnd.Executed += new EventHandler(_commandPointsAtEnd_Executed);
            this.integerInputPointsAtEnd.Command = this._commandPointsAtEnd;

            this._commandPenaltyWrongAnswerAtStart.Executed += new EventHandler(_commandPenaltyWrongAnswerAtStart_Executed);
            this.integerInputPenaltyWrongAnswerAtStart.Command = this._commandPenaltyWrongAnswerAtStart;

            this._commandPenaltyWrongAnswerAtEnd.Executed += new EventHandler(_commandPenaltyWrongAnswerAtEnd_Executed);
            this.integerInputPenaltyWrongAnswerAtEnd.Command = this._commandPenaltyWrongAnswerAtEnd;

            this._commandPaneltyNoAnswer.Executed += new EventHandler(_commandPaneltyNoAnswer_Executed);
            this.integerInputPaneltyNoAnswer.Command = this._commandPaneltyNoAnswer;

            this._commandCountdownAutomatic.Executed += new EventHandler(_commandCountdownAutomatic_Executed);
            this.checkBoxItemCountdownAutomatic.Command = this._commandCountdownAutomatic;

            this._commandCountdownManual.Executed += new EventHandler(_commandCountdownManual_Executed);
            this.checkBoxItemCountdownManual.Command = this._commandCountdownManual;

            this._commandJudgeAutomatically.Executed += new EventHandler(_commandJudgeAutomatically_Executed);
            this.checkBoxItemJudgeAutomatically.Command = this._commandJudgeAutomatically;

            this._commandJudgeManual.Executed += new EventHandler(_commandJudgeManual_Executed);
            this.checkBoxItemJudgeManual.Command = this._commandJudgeManual;

            // All eight question-type buttons run one command and one handler. Each button's
            // CommandParameter, set below, carries the slide type that the handler applies.
            this._commandQuestionType.Executed += new EventHandler(_commandQuestionType_Executed);
            this.buttonItemQuestionTypeNormal.Command = this._commandQuestionType;
            this.buttonItemQuestionTypeBillboard.Command = this._commandQuestionType;
            this.buttonItemQuestionTypeEndOfRound.Command = this._commandQuestionType;
            this.buttonItemQuestionTypeTestQuestion.Command = this._commandQuestionType;
            this.buttonItemQuestionTypeDemographic.Command = this._commandQuestionType;
            this.buttonItemQuestionTypeLastManStanding.Command = this._commandQuestionType;
            this.buttonItemQuestionTypeAudienceResponse.Command = this._commandQuestionType;
            this.buttonItemQuestionTypeWager.Command = this._commandQuestionType;

            this.buttonItemQuestionTypeNormal.CommandParameter = Slide.SlideType.Normal;
            this.buttonItemQuestionTypeBillboard.CommandParameter = Slide.SlideType.Billboard;
            this.buttonItemQuestionTypeEndOfRound.CommandParameter = Slide.SlideType.EndOfRound;
            // The ribbon names do not always match the enum names: Test Question maps to TestOnly
            // and Audience Response maps to Interactive.
            this.buttonItemQuestionTypeTestQuestion.CommandParameter = Slide.SlideType.TestOnly;
            this.buttonItemQuestionTypeDemographic.CommandParameter = Slide.SlideType.Demographic;
            this.buttonItemQuestionTypeLastManStanding.CommandParameter = Slide.SlideType.LastManStanding;
            this.buttonItemQuestionTypeAudienceResponse.CommandParameter = Slide.SlideType.Interactive;
            this.buttonItemQuestionTypeWager.CommandParameter = Slide.SlideType.Wager;

            this._commandDelayedAnswering.Executed += new EventHandler(_commandDelayedAnswering_Executed);
            this.buttonItemDelayedAnswering.Command = this._commandDelayedAnswering;

            this._commandSetDemographicGroup.Executed += new EventHandler(_commandSetDemographicGroup_Executed);
            this.buttonItemDemographicGroup.Command = this._commandSetDemographicGroup;

            this._commandResponseLimit.Executed += new EventHandler(_commandResponseLimit_Executed);
            this.buttonItemResponseLimit.Command = this._commandResponseLimit;

            this._commandWagerSettings.Executed += new EventHandler(_commandWagerSettings_Executed);
            this.buttonItemWagerSettings.Command = this._commandWagerSettings;

            this._commandEndOfRoundSettings.Executed += new EventHandler(_commandEndOfRoundSettings_Executed);
            this.buttonItemEndOfRoundSettings.Command = this._commandEndOfRoundSettings;

        }

        /// <summary>
        /// Opens the end-of-round dialog only when exactly one Slide is selected; otherwise the
        /// command does nothing. The dialog reads and writes Editor.Slide, not the thumbnail
        /// selection.
        /// </summary>
        private void _commandEndOfRoundSettings_Executed(object sender, EventArgs e)
        {
            try
            {
                if (this.thumbNailPanel1.SelectedSlides.OfType<Slide>().Count() == 1)
                {
                    EndOfRoundActionForm form = new EndOfRoundActionForm(this.Editor.Slide);
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // Only an OK result copies the chosen action and auto-dismiss percentage
                        // back to the slide.
                        this.Editor.Slide.EndOfRoundAction = form.EndOfRoundAction;
                        this.Editor.Slide.PercentToDisable = form.AutoDismissPercentage;
                        this.Editor.MarkDirty();
                        this.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Runs only for a single selected Slide and passes that slide to the dialog. The handler
        /// copies no values back itself; on OK it only marks the editor dirty and repaints.
        /// </summary>
        private void _commandWagerSettings_Executed(object sender, EventArgs e)
        {
            try
            {
                if (this.thumbNailPanel1.SelectedSlides.OfType<Slide>().Count() == 1)
                {
                    WagerSettingsForm form = new WagerSettingsForm(this.thumbNailPanel1.SelectedSlides[0]);
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        this.Editor.MarkDirty();
                        this.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Edits the response limit of every selected Question at once. Slides that are not
        /// Questions are skipped.
        /// </summary>
        private void _commandResponseLimit_Executed(object sender, EventArgs e)
        {
            try
            {
                ResponseLimitForm form = new ResponseLimitForm();
                // The dialog is prefilled only when exactly one Question is selected. With several
                // selected, or none, it opens with whatever value the form starts with.
                if (this.thumbNailPanel1.SelectedSlides.OfType<Question>().Count() == 1)
                {
                    form.ResponseLimit = (this.thumbNailPanel1.SelectedSlides[0] as Question).ResponseLimit;
                }

                // On OK the same limit goes to all selected Questions. If none are selected, no
                // slide changes, but the editor is still marked dirty.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    foreach (Question question in this.thumbNailPanel1.SelectedSlides.OfType<Question>())
                    {
                        question.ResponseLimit = form.ResponseLimit;
                    }

                    this.UpdateQuestionRibbon();
                    this.Editor.MarkDirty();
                    base.Refresh();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Sets the group name of the selected Demographic slides through one dialog.
        /// </summary>
        private void _commandSetDemographicGroup_Executed(object sender, EventArgs e)
        {
            try
            {
                DemographicGroupForm form = new DemographicGroupForm();
                // With a single selection, the dialog shows that slide's current group even if the
                // slide is not Demographic. In that case the OK below then changes nothing on it.
                if (this.thumbNailPanel1.SelectedSlides.OfType<Slide>().Count() == 1)
                {
                    form.DemographicGroup = this.thumbNailPanel1.SelectedSlides[0].DemographicGroup;
                }

                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Every selected slide is visited; only Demographic ones receive the group.
                    foreach (Slide question in this.thumbNailPanel1.SelectedSlides.OfType<Slide>())
                    {
                        if (question.Type == Slide.SlideType.Demographic)
                        {
                            question.DemographicGroup = form.DemographicGroup;
                        }
                    }

                    this.UpdateQuestionRibbon();
                    this.Editor.MarkDirty();
                    base.Refresh();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Passes the whole selection to the dialog. On OK it marks the editor dirty and updates
        /// the question ribbon; unlike the handlers above, it does not call Refresh.
        /// </summary>
        private void _commandDelayedAnswering_Executed(object sender, EventArgs e)
        {
            try
            {
                DelayedAnsweringForm form = new DelayedAnsweringForm(this.ThumbNails.SelectedSlides);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.Editor.MarkDirty();
                    this.UpdateQuestionRibbon();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Changes the type of the selected slides to the SlideType carried by the clicked button.
        /// Three types first open a dialog, and Cancel in any of them returns before any slide is
        /// changed.
        /// </summary>
        private void _commandQuestionType_Executed(object sender, EventArgs e)
        {
            try
            {
                // The sender is expected to be the button that was clicked. If it is not an
                // ICommandSource, src is null and the exception that follows is reported by the
                // catch below.
                ICommandSource src = sender as ICommandSource;

                if (src.CommandParameter is Slide.SlideType)
                {
                    // The group name stays empty unless the Demographic dialog supplies one. It is
                    // written only to slides whose new type is Demographic.
                    string groupName = string.Empty;
                    Slide.SlideType slideType = (Slide.SlideType)src.CommandParameter;

                    if (slideType == Slide.SlideType.Demographic)
                    {
                        DemographicGroupForm form = new DemographicGroupForm();
                        if (form.ShowDialog() == DialogResult.Cancel)
                        {
                            return;
                        }

                        groupName = form.DemographicGroup;
                    }

                    // setNow decides whether the loop below assigns the type to every selected
                    // slide. The single-slide Wager and EndOfRound branches clear it.
                    bool setNow = true;

                    // The wager dialog opens only for a single selection. Example: with three
                    // slides selected, Count is 3, no dialog opens, setNow stays true, and the
                    // loop makes all three Wager.
                    if (slideType == Slide.SlideType.Wager && this.thumbNailPanel1.SelectedSlides.OfType<Slide>().Count() == 1)
                    {
                        WagerSettingsForm form = new WagerSettingsForm(this.Editor.Slide);
                        if (form.ShowDialog() == DialogResult.Cancel)                   
                        {
                            return;
                        }
                        // With setNow cleared, the loop below is skipped, so this handler writes
                        // no type for this case itself.
                        setNow = false;
                    }

                   // For a single EndOfRound selection, the type, action and percentage are all
                   // set here on Editor.Slide. With more than one slide selected, the loop sets
                   // only the type and no action dialog is shown.
                   if (slideType == Slide.SlideType.EndOfRound && this.thumbNailPanel1.SelectedSlides.OfType<Slide>().Count() == 1)
                    {
                        EndOfRoundActionForm form = new EndOfRoundActionForm(this.Editor.Slide);
                        if (form.ShowDialog() == DialogResult.Cancel)
                        {
                            return;
                        }
                        this.Editor.Slide.Type = Slide.SlideType.EndOfRound;
                        this.Editor.Slide.EndOfRoundAction = form.EndOfRoundAction;
                        this.Editor.Slide.PercentToDisable = form.AutoDismissPercentage;
                        setNow = false;
                    }
                   
                    if (setNow)
                    {
                        // Every selected Slide, whether or not it is a Question, gets the new
                        // type.
                        foreach (Slide s in this.thumbNailPanel1.SelectedSlides.OfType<Slide>())
                        {
                            s.Type = (Slide.SlideType)src.CommandParameter;
                            if (s.Type == Slide.SlideType.Demographic)
                            {
                                s.DemographicGroup = groupName;
                            }
                        }
                    }

                    // The ribbon is updated even when the loop was skipped, so it reflects
                    // whatever the single-slide dialogs changed.
                    this.UpdateQuestionRibbon();
                    this.Editor.MarkDirty();
                    base.Refresh();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandJudgeManual_Executed(object sender, EventArgs e)
        {
            this.SetAutoJudge(false);
        }

        private void _commandJudgeAutomatically_Executed(object sender, EventArgs e)
        {
            this.SetAutoJudge(true);
        }

        /// <summary>
        /// Switches the selected Questions between automatic judging (IsMultipleChoice true) and
        /// manual judging. Manual judging also turns voting off and forces lock-out mode.
        /// </summary>
        private void SetAutoJudge(bool autoJudge)
        {
            try
            {
                foreach (Question q in this.thumbNailPanel1.SelectedSlides.OfType<Question>())
                {
                    q.IsMultipleChoice = autoJudge;
                    if (!autoJudge)
                    {
                        q.Voting = false;
                    }
                }

                // The two judge commands are always left with opposite Checked states.
                this._commandJudgeAutomatically.Checked = autoJudge;
                this._commandJudgeManual.Checked = !autoJudge;

                // Going manual runs the lock-out command through its own handler, which clears
                // Voting again, updates the ribbon and checks lock-out. This runs while the
                // answer-mode commands are still enabled; both are disabled just after.
                if (!autoJudge)
                {
                    this._commandAnswerModeLockOut.Execute();
                }

                // Answer mode can only be chosen while judging is automatic.
                this._commandAnswerModeEveryoneAnswers.Enabled = autoJudge;
                this._commandAnswerModeLockOut.Enabled = autoJudge;

                this.Editor.MarkDirty();
                this.Refresh();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Both countdown handlers delegate to SetCountdownMode. That method has its own catch, so
        /// the outer one here only covers the call itself.
        /// </summary>
        private void _commandCountdownManual_Executed(object sender, EventArgs e)
        {
            try
            {
                this.SetCountdownMode(Question.CountdownModeEnum.Manual);
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandCountdownAutomatic_Executed(object sender, EventArgs e)
        {
            try
            {
                this.SetCountdownMode(Question.CountdownModeEnum.Automatic);
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Writes the mode to every selected Question, then marks the editor dirty and repaints
        /// once, even if no Question was selected.
        /// </summary>
        private void SetCountdownMode(Question.CountdownModeEnum mode)
        {
            try
            {
                foreach (Question q in this.thumbNailPanel1.SelectedSlides.OfType<Question>())
                {
                    q.CountdownMode = mode;
                }

                this.Editor.MarkDirty();
                this.Refresh();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Each integer-input handler passes its sender and a tag naming the slide property to
        /// change to SetValueFromIntegerInput.
        /// </summary>
        private void _commandPenaltyWrongAnswerAtStart_Executed(object sender, EventArgs e)
        {
            this.SetValueFromIntegerInput(sender, IntegerInputType.InputPenaltyWrongAnswerAtStart);
        }

        private void _commandPenaltyWrongAnswerAtEnd_Executed(object sender, EventArgs e)
        {
            this.SetValueFromIntegerInput(sender, IntegerInputType.InputPenaltyWrongAnswerAtEnd);
        }

        private void _commandPointsAtEnd_Executed(object sender, EventArgs e)
        {
            this.SetValueFromIntegerInput(sender, IntegerInputType.InputPointsAtEnd);
        }

        private void _commandPointsAtStart_Executed(object sender, EventArgs e)
        {
            this.SetValueFromIntegerInput(sender, IntegerInputType.InputPointsAtStart);
        }

        private void _commandAnswerTime_Executed(object sender, EventArgs e)
        {
            this.SetValueFromIntegerInput(sender, IntegerInputType.InputAnswerTime);
        }

        private void _commandPaneltyNoAnswer_Executed(object sender, EventArgs e)
        {
            this.SetValueFromIntegerInput(sender, IntegerInputType.InputPaneltyNoAnswer);
        }
        
        /// <summary>
        /// Copies an integer box's value into one property of every selected slide; valueType picks
        /// the property.
        /// </summary>
        private void SetValueFromIntegerInput(object sender, IntegerInputType valueType)
        {
            try
            {
                if (this._isLoadingUI)
                {
                    return;
                }

                // The sender of the command's Executed event is taken to be the input box. Any
                // other sender gives null, and the method then does nothing.
                IntegerInput txt = sender as IntegerInput;

                // An empty box is ignored, so clearing the text does not write zero to the slides.
                if (txt != null && !string.IsNullOrEmpty(txt.Text))
                {
                    bool wasTimed;
                    // Unlike most handlers, this loop covers every selected Slide, not only
                    // Questions.
                    foreach (Slide q in this.thumbNailPanel1.SelectedSlides)
                    {
                        switch (valueType)
                        {
                            case IntegerInputType.InputAnswerTime:
                                // wasTimed is true only when the answer time crosses between zero
                                // and non-zero. Examples: 0 to 10 gives true, 10 to 20 gives
                                // false, 10 to 0 gives true.
                                wasTimed = ((q.AnswerTime == 0 && txt.Value > 0) || (q.AnswerTime > 0 && txt.Value == 0));
                                q.AnswerTime = txt.Value;
                                if (wasTimed)
                                {
                                    // The ribbon is updated after the new time has been assigned,
                                    // so it sees the new value. This can happen once per selected
                                    // slide.
                                    this.UpdateQuestionRibbon();
                                }
                                break;
                            // The start and end boxes map to Points and PointsLow, and the
                            // wrong-answer penalties map to PointsToLoose and PointsToLooseLow.
                            case IntegerInputType.InputPointsAtStart:
                                q.Points = txt.Value;
                                break;
                            case IntegerInputType.InputPointsAtEnd:
                                q.PointsLow = txt.Value;
                                break;
                            case IntegerInputType.InputPenaltyWrongAnswerAtStart:
                                q.PointsToLoose = txt.Value;
                                break;
                            case IntegerInputType.InputPenaltyWrongAnswerAtEnd:
                                q.PointsToLooseLow = txt.Value;
                                break;
                            case IntegerInputType.InputPaneltyNoAnswer:
                                q.PointsToLooseNoAnswer = txt.Value;
                                break;
                        }

                        // Dirty is marked once per slide inside the loop. With nothing selected,
                        // the editor is not marked dirty at all.
                        this.Editor.MarkDirty();
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Turns voting off on all selected Questions. The Checked states are set last, so lock-out
        /// and everyone-answers always end up opposite.
        /// </summary>
        private void _commandAnswerModeLockOut_Executed(object sender, EventArgs e)
        {
            try
            {
                foreach (Question q in this.thumbNailPanel1.SelectedSlides.OfType<Question>())
                {
                    q.Voting = false;
                }

                this.UpdateQuestionRibbon();
                this.Editor.MarkDirty();
                this.Refresh();
                this._commandAnswerModeLockOut.Checked = true;
                this._commandAnswerModeEveryoneAnswers.Checked = false;
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Mirror of the lock-out handler: it turns voting on and checks everyone-answers instead.
        /// </summary>
        private void _commandAnswerModeEveryoneAnswers_Executed(object sender, EventArgs e)
        {
            try
            {
                foreach (Question q in this.thumbNailPanel1.SelectedSlides.OfType<Question>())
                {
                    q.Voting = true;
                }

                this.UpdateQuestionRibbon();
                this.Editor.MarkDirty();
                this.Refresh();

                this._commandAnswerModeLockOut.Checked = false;
                this._commandAnswerModeEveryoneAnswers.Checked = true;
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Binds the three speech commands to the Speech Tools tab's buttons.
        /// </summary>
        private void BindSpeechCommands()
        {
            this._commandSpeechStart.Executed += new EventHandler(_commandSpeechStart_Executed);
            this.buttonItemSpeechStart.Command = this._commandSpeechStart;

            this._commandSpeechStop.Executed += new EventHandler(_commandSpeechStop_Executed);
            this.buttonItemSpeechEnd.Command = this._commandSpeechStop;

            this._commandSpeechDelete.Executed += new EventHandler(_commandSpeechDelete_Executed);
            this.buttonItemDeleteSpeech.Command = this._commandSpeechDelete;
        }

        /// <summary>
        /// Removes the speech from the slide shown in the editor. It stops and disposes the speech
        /// before removing it from the slide's items.
        /// </summary>
        private void _commandSpeechDelete_Executed(object sender, EventArgs e)
        {
            try
            {
                // If the current slide is not a Question, q is null and the exception that follows
                // is reported by the catch.
                Question q = this.Editor[this.Editor.CurrentSlide] as Question;
                if (q.Speech != null)
                {
                    q.Speech.Stop();
                    q.Speech.Dispose();

                    q.removeItem(q.Speech);
                    this.Editor.MarkDirty();
                    // The selection is cleared because it may still refer to the removed speech
                    // item.
                    this.Editor.ResetSelection();

                    // With no speech left on the slide, the Speech Tools tab is hidden and the
                    // ribbon returns to its home tab.
                    this.ribbonTabItemSpeechTools.Visible = false;
                    this.RibbonGoHome();
                    this.Refresh();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Stops playback only when the editor's selected item is a SpeechItem; any other selection
        /// is ignored.
        /// </summary>
        private void _commandSpeechStop_Executed(object sender, EventArgs e)
        {
            try
            {
                SpeechItem s = this.slideEditorControl.SelectedItem as SpeechItem;
                if (s != null)
                {
                    s.Stop();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
       }

        /// <summary>
        /// Starts playback of the selected SpeechItem; nothing happens if the selection is
        /// something else.
        /// </summary>
        private void _commandSpeechStart_Executed(object sender, EventArgs e)
        {
            try
            {
                SpeechItem s = this.slideEditorControl.SelectedItem as SpeechItem;
                if (s != null)
                {
                    s.Speak();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
             }
        }

        /// <summary>
        /// Binds the tool buttons. Most of these start an external program through RunTool.
        /// </summary>
        private void BindToolsCommands()
        {
            this._commandToolsShuffle.Executed += new EventHandler(_commandToolsShuffle_Executed);
            this.buttonItemShuffle.Command = this._commandToolsShuffle;

            this._commandToolsBanners.Executed += new EventHandler(_commandToolsBanners_Executed);
            this.buttonItemBanners.Command = this._commandToolsBanners;

            this._commandToolsQuizSetup.Executed += new EventHandler(_commandToolsQuizSetup_Executed);
            this.buttonItemQuizSetup.Command = this._commandToolsQuizSetup;

            this._commandToolsAnalyzer.Executed += new EventHandler(_commandToolsAnalyzer_Executed);
            this.buttonItemToolsAnalyzer.Command = this._commandToolsAnalyzer;

            this._commandToolsBuzzerTest.Executed += new EventHandler(_commandToolsBuzzerTest_Executed);
            this.buttonItemToolsBuzzerTest.Command = this._commandToolsBuzzerTest;

            this._commandToolsProgrammer.Executed += new EventHandler(_commandToolsProgrammer_Executed);
            this.buttonItemToolsKeypadProgrammer.Command = this._commandToolsProgrammer;

            this._commandToolsVirtualKeypad.Executed += new EventHandler(_commandToolsVirtualKeypad_Executed);
            this.buttonItemToolsVirtualKeypad.Command = this._commandToolsVirtualKeypad;

            this._commandToolsOptions.Executed += new EventHandler(_commandToolsOptions_Executed);
            this.buttonItemToolsOptions.Command = this._commandToolsOptions;

        }

        /// <summary>
        /// Applies preferences after the dialog returns OK. It re-applies the GUI style and
        /// refreshes the thumbnails only when the ShowThumbnailDetails setting has actually
        /// changed.
        /// </summary>
        private void _commandToolsOptions_Executed(object sender, EventArgs e)
        {
            try
            {
                PreferencesForm form = new PreferencesForm();
                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.SetGuiStyle();

                    if (this.ThumbNails.ShowThumbnailDetails != Properties.Settings.Default.ShowThumbnailDetails)
                    {
                        this.ThumbNails.ShowThumbnailDetails = Properties.Settings.Default.ShowThumbnailDetails;
                        this.ThumbNails.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Each tool handler passes an executable name and the build folder searched when the file
        /// is not in the install folder.
        /// </summary>
        private void _commandToolsVirtualKeypad_Executed(object sender, EventArgs e)
        {
            RunTool("VirtualKeypad.exe", "VirtualKeypad");
        }

        private void _commandToolsProgrammer_Executed(object sender, EventArgs e)
        {
            RunTool("Programmer.exe", @"Tools\Programmer");
        }

        private void _commandToolsBuzzerTest_Executed(object sender, EventArgs e)
        {
            RunTool("BuzzerTest.exe", "BuzzerTest");
        }

        private void _commandToolsAnalyzer_Executed(object sender, EventArgs e)
        {
            RunTool("Analyzer.exe", "Analyzer");
        }

        private void _commandToolsQuizSetup_Executed(object sender, EventArgs e)
        {
            RunTool("Quiz Setup.exe",  "iQSetup");
        }

        /// <summary>
        /// Starts an external tool. It looks first in Utils.InstallDir and otherwise in a build
        /// output folder. Any failure is reported rather than thrown, since the method has its own
        /// catch.
        /// </summary>
        private static void RunTool(string exe, string buildDir)
        {
            try
            {
                string path = Path.Combine(Utils.InstallDir, exe);
                if (!File.Exists(path))
                {
                    // The fallback path is relative and is not checked for existence. Example:
                    // Analyzer.exe with buildDir Analyzer becomes
                    // ..\..\..\Analyzer\bin\release\Analyzer.exe, resolved against the current
                    // directory. If that file is missing, Process.Start fails and the error is
                    // reported.
                    path = Path.Combine(string.Format(@"..\..\..\{0}\bin\release", buildDir), exe);
                }
                Process.Start(path);
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
       
        }

        /// <summary>
        /// Inserts a numbered Billboard slide in front of each Normal Question, copying that
        /// question's category, style and background.
        /// </summary>
        private void _commandToolsBanners_Executed(object sender, EventArgs e)
        {
            try
            {
                this.EndRunningTasks();
                using (WaitCursor cursor = new WaitCursor())
                {
                    // c numbers the billboards in order, starting at 1.
                    int c = 1;
                    // i advances by 1 per step, and by one more after a billboard is inserted,
                    // so the question that shifted past it is not visited again.
                    for (int i = 0; i < this.slideEditorControl.SlideCount; i++)
                    {
                        // SlideCount is read again on each pass, so the loop follows the list as
                        // it grows. Example: with two Normal questions [Q1, Q2], billboards go in
                        // at 0 and 2, giving [B1, Q1, B2, Q2], and the loop ends at i = 4.
                        Question slide = this.slideEditorControl[i] as Question;
                        if (slide != null && slide.Type == Slide.SlideType.Normal)
                        {
                            ISlideFormatter formatter = new SingleQuestionSlideFormatter();
                            Question newSlide = this.Editor.PreInsertSlide(formatter, i) as Question;
                            newSlide.SelectedCategory = slide.SelectedCategory;
                            newSlide.StyleName = slide.StyleName;

                            if (slide.BackgroundImage != null)
                            {
                                // The background image is cloned, so the billboard holds its own
                                // Image object rather than sharing one with the question.
                                newSlide.BackgroundImage = slide.BackgroundImage.Clone() as Image;
                            }
                            else
                            {
                                // Without an image, a new GradientFill is built from the
                                // question's two colours and fill type.
                                newSlide.GradientFill = new GradientFill(slide.GradientFill.Color1, slide.GradientFill.Color2, slide.GradientFill.Type);
                            }

                            newSlide.Type = Slide.SlideType.Billboard;
                            // The first item of the newly formatted slide is expected to be its
                            // text. If it is not an ITextItem, the billboard keeps its default
                            // text.
                            ITextItem text = newSlide.Items[0] as ITextItem;

                            if (text != null)
                            {
                                // The text is the localized Question resource string, a space and
                                // the running number.
                                text.Text = Resources.Question + " " + c.ToString();
                            }
                            c++;
                            i++;
                        }
                    }
                }

                // The thumbnails, selection and current-slide notification are reset once, after
                // every insert. The editor is marked dirty even when no Normal question was found.
                this.ResetThumbNails();
                this.Editor.ResetSelection();
                this.Editor.FireCurrentSlideChanged();
                this.slideEditorControl.Refresh();
                this.Editor.MarkDirty();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Reorders the slides through the editor, stopping running tasks first. It then rebuilds
        /// the thumbnails and, if the grid is showing, reloads the grid and selects its first row.
        /// </summary>
        private void _commandToolsShuffle_Executed(object sender, EventArgs e)
        {
            try
            {
                this.EndRunningTasks();
                this.Editor.Shuffle();
                this.Editor.MarkDirty();

                this.ResetThumbNails();

                if (this.Grid.Visible)
                {
                    this.Grid.RefreshTable();
                    this.Grid.SelectSlide(0);
                }
            }
            catch(Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Applies the style name stored in the clicked button's Tag to every selected slide. A Tag
        /// that is not a string gives a null style name.
        /// </summary>
        private void _commandSetSlideStyle_Executed(object sender, EventArgs e)
        {
            try 
            {
                ButtonItem item = sender as ButtonItem;
                string style = item.Tag as string;

                foreach (Slide s in this.thumbNailPanel1.SelectedSlides)
                {
                    s.StyleName = style;
                    this.Editor.MarkDirty();
                }
            
                base.Refresh();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

   }
}
