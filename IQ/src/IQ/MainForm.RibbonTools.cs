/*
 * Keeps the main form's ribbon and related views in step with what is selected in the slide
 * editor, and writes some ribbon edits back to the selected slide. Update methods read a slide,
 * sound, video, picture, shape, speech or text item and set ribbon checks, values and enabled
 * states. The sound and video Update methods each raise their own flag while they run, so their
 * slider ValueChanged handlers skip the changes this causes. Those handlers turn slider positions
 * into TimeSpans, keep start at or before end, store both on the current question and mark the
 * editor dirty. The file also switches between the slide editor and an embedded browser, renders a
 * modal slide preview, picks a context menu by selected item type, and applies the saved ribbon
 * style with matching tab-text casing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using IQ.Properties;
using IQLib;
using IQLib.Interfaces;
using SourceGrid.Cells.Editors;
using System.Globalization;

namespace IQ
{
    /// <summary>
    /// Quiz Studio's main form.
    /// </summary>
    public partial class MainForm : DevComponents.DotNetBar.RibbonForm, IProgressNotify
    {
        /// <summary>
        /// Stop any video playback.
        /// </summary>
        private void StopVideo()
        {
            // When MediaPlayerWasLoaded is false the method does nothing, so the MediaPlayer
            // control is not touched at all.
            if (MediaPlayerWasLoaded)
            {
                // Only the current slide's video is stopped, and only when that slide is a
                // Question with a Video item; for other slides the player is left as it is.
                var question = Editor[Editor.CurrentSlide] as Question;
                if (question != null && question.Video != null)
                {
                    // Both the hosting player control and the question's video item are stopped,
                    // and the control is also hidden.
                    this.MediaPlayer.Stop();
                    this.MediaPlayer.Hide();
                    question.Video.Stop();
                }
            }
        }

        private void MainForm_Resize(object sender, EventArgs e)
        {
            try
            {
                // Repositioning is needed only while the player is visible over a question that
                // has a video; otherwise resizing leaves it alone.
                var question = Editor[Editor.CurrentSlide] as Question;
                if (question != null && question.Video != null && this.MediaPlayer.Visible)
                {
                    RepositionMediaPlayer(question);
                }
            }
            catch (Exception ex)
            {
                // Failures here go to Utils.LogException, whereas the other handlers in this file
                // use Utils.ReportException.
                Utils.LogException(ex);
            }
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // EndRunningTasks runs before the selection changes; Preview calls it too, right
                // before opening its dialog.
                EndRunningTasks();
                this.thumbNailPanel1.SelectAll();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        internal void Browse(string url)
        {
            try
            {
                // One browser is created on first use and reused for every later call; it takes
                // the slide editor's parent and fills it, so it covers the same area as the
                // editor.
                if (_browser == null)
                {
                    _browser = new NavigatingBrowser();
                    _browser.Parent = slideEditorControl.Parent;
                    _browser.Dock = DockStyle.Fill;
                }

                // The editor and grid are hidden so the docked browser is the only visible view in
                // that area; ViewBrowser hides them the same way.
                this.slideEditorControl.Visible = false;
                Grid.Visible = false;
                _browser.Visible = true;

                _browser.Navigate(url);
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void Preview()
        {
            try
            {
                // Renders the current slide off-screen into a bitmap sized to its
                // SlideStore.SourceDeviceRect.
                var slide = Instance.Editor[this.slideEditorControl.CurrentSlide];
                using (Bitmap image = new Bitmap(slide.SlideStore.SourceDeviceRect.Width, slide.SlideStore.SourceDeviceRect.Height))
                {
                    using (Graphics g = Graphics.FromImage(image))
                    {
                        // Multi-selection is switched off only for the drawing call and then
                        // restored, so the preview is drawn with that flag false and the editor
                        // keeps its prior selection mode.
                        var oldMultiSelect = Editor.MultiSelected;
                        Editor.MultiSelected = false;
                        Editor.DrawSlide(g, slide, true, false);
                        Editor.MultiSelected = oldMultiSelect;
                    }

                    EndRunningTasks();
                    // ShowDialog is modal, so the bitmap stays alive inside the using block until
                    // the preview closes, and it is disposed right after.
                    new PreviewForm(this.Location)
                    {
                        Image = image
                    }.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        void slideEditorControl_ShowContextMenu(MouseEventArgs e)
        {
            try
            {
                // Context menus appear only when exactly one slide thumbnail is selected; with
                // none or several, the request is ignored.
                if (this.ThumbNails.SelectedCount != 1)
                    return;

                // No selected items gives the background menu and several selected items give no
                // menu. A single item gets the menu for the first type that matches in the order
                // below; an item of none of these types gets no menu.
                var items = Editor.SelectedItems;
                // The mouse location is in editor coordinates and is converted to screen
                // coordinates for Popup.
                Point pos = Editor.PointToScreen(e.Location);

                if (items.Count == 0)
                {
                    this.contextMenuBackground.Popup(pos);
                    return;
                }
                if (items.Count > 1)
                {
                    return;
                }
                if (items[0] is Answer)
                {
                    this.contextMenuAnswer.Popup(pos);
                    return;
                }
                if (items[0] is Picture)
                {
                    this.contextMenuPicture.Popup(pos);
                    return;
                }
                if (items[0] is SoundItem)
                {
                    this.contextMenuSound.Popup(pos);
                    return;
                }
                if (items[0] is VideoItem)
                {
                    this.contextMenuVideo.Popup(pos);
                    return;
                }
                if (items[0] is SpeechItem)
                {
                    this.contextMenuSpeech.Popup(pos);
                    return;
                }
                if (items[0] is QuestionText)
                {
                    this.contextMenuQuestion.Popup(pos);
                    return;
                }
                if (items[0] is Shape)
                {
                    this.contextMenuShape.Popup(pos);
                    return;
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void ViewBrowser()
        {
            // An existing browser is just made visible again without navigating, so the page it
            // shows is kept; only the first call loads the home page through Browse.
            var url = Utils.HomePageUrl;
            this.slideEditorControl.Visible = false;
            Grid.Visible = false;
            if (_browser != null)
            {
                _browser.Visible = true;
                return;
            }
            Browse(url);
        }

        internal void ShowToolTipPlay()
        {
        }

        #region ribbon style stuff

        private void ribbonBarStyle_ItemClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Adjust the style of the gui elements.
        /// </summary>
        private void SetGuiStyle()
        {
            // The saved GuiStyle string is compared to enum names; a value matching none of the
            // three leaves StyleManager.Style unchanged, and the casing step below still runs.
            if (Settings.Default.GuiStyle == PreferencesForm.GuiStyle.GuiMetro.ToString())
            {
                DevComponents.DotNetBar.StyleManager.Style = eStyle.Metro;
            }
            else if (Settings.Default.GuiStyle == PreferencesForm.GuiStyle.GuiOfficeSilver.ToString())
            {
                DevComponents.DotNetBar.StyleManager.Style = eStyle.Office2010Silver;
            }
            else if (Settings.Default.GuiStyle == PreferencesForm.GuiStyle.GuiStudioLight.ToString())
            {
                DevComponents.DotNetBar.StyleManager.Style = eStyle.Office2013;
            }
            // Metro style shows tab texts, group titles and the application button in upper case;
            // other styles get title case through ToTitleCase, e.g. "HOME" becomes "Home", so
            // switching styles back and forth restores readable captions.
            if (StyleManager.IsMetro(StyleManager.Style))
            {
                foreach (BaseItem item in this.RibbonControl.Items)
                {
                    // Only RibbonTabItem entries are changed; other items in RibbonControl.Items
                    // keep their text.
                    var tabItem = item as RibbonTabItem;
                    if (tabItem != null)
                    {
                        if (tabItem.Group != null)
                        {
                            tabItem.Group.GroupTitle = tabItem.Group.GroupTitle.ToUpper();
                        }
                        tabItem.Text = tabItem.Text.ToUpper();
                    }
                }
                this.applicationButton.Text = this.applicationButton.Text.ToUpper();
            }
            else
            {
                foreach (BaseItem item in this.RibbonControl.Items)
                {
                    var tabItem = item as RibbonTabItem;
                    if (tabItem != null)
                    {
                        if (tabItem.Group != null)
                        {
                            tabItem.Group.GroupTitle = ToTitleCase(tabItem.Group.GroupTitle);
                        }
                        tabItem.Text = ToTitleCase(tabItem.Text);
                    }
                }
                this.applicationButton.Text = ToTitleCase(this.applicationButton.Text);
            }

        }

        /// <summary>
        /// Title-cases a caption while keeping its keyboard mnemonic marker. The index of the first
        /// '&amp;' is noted, every '&amp;' is removed, the text is lower-cased and title-cased, and
        /// one '&amp;' is put back at that index. E.g. "SL&amp;IDES" has index 2, becomes "Slides",
        /// then "Sl&amp;ides"; "&amp;FILE" becomes "&amp;File".
        /// </summary>
        private string ToTitleCase(string text)
        {
            if (text.Contains("&"))
            {
                var index = text.IndexOf('&');
                text = text.Replace("&", "");
                // Lower-casing first matters because TextInfo.ToTitleCase leaves words that are
                // already all upper case unchanged, treating them as acronyms.
                text = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text.ToLower());
                if (index > 0)
                {
                    text = text.Substring(0, index) + "&" + text.Substring(index);
                }
                else
                {
                    text = "&" + text;
                }
                return text;
            }

            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text.ToLower());
        }

        #endregion
        #region Sound

        private void UpdateSoundRibbonTools(SoundItem soundItem)
        {
            try
            {
                // While this flag is set the sound slider ValueChanged handlers return at once, so
                // loading the sliders does not write values back or mark the editor dirty; finally
                // clears it even if loading throws.
                _inUpdateSoundRibbonTools = true;

                sliderItemPitchFrom.Value = soundItem.Pitch;
                sliderItemPitchTo.Value = soundItem.TargetPitch;
                sliderItemSpeedFrom.Value = soundItem.SpeedPercentage;
                sliderItemSpeedTo.Value = soundItem.TargetSpeedPercentage;
                sliderItemVolume.Value = soundItem.Volume;
                _commandSoundLoop.Checked = soundItem.Loop;
                _commandSoundRemoveVocals.Checked = soundItem.RemoveVocals;
                this.integerInputSoundIntroPause.Value = (int)soundItem.PreRoll;
                // Position sliders count tenths of a second. The cast applies before integer
                // division by 100, so a 95,430 ms duration gives a maximum of 954. Maximum is set
                // before Value so the stored position fits the range.
                this.sliderItemSoundStartPosition.Maximum = (int)soundItem.Duration.TotalMilliseconds / 100;
                this.sliderItemSoundStartPosition.Minimum = 0;
                this.sliderItemSoundStartPosition.Value = (int)soundItem.Start.TotalMilliseconds / 100;
                // The label shows time to a tenth of a second, e.g. 12.5 s as 00:00:12.5.
                this.labelItemSoundStartPosition.Text = soundItem.Start.ToString(@"hh\:mm\:ss\.f");
                this.sliderItemSoundEndPosition.Maximum = (int)soundItem.Duration.TotalMilliseconds / 100;
                this.sliderItemSoundEndPosition.Minimum = 0;
                this.sliderItemSoundEndPosition.Value = (int)soundItem.End.TotalMilliseconds / 100;
                this.labelItemSoundEndPosition.Text = soundItem.End.ToString(@"hh\:mm\:ss\.f");
            }
            finally
            {
                _inUpdateSoundRibbonTools = false;
            }
        }

        private void sliderItemSoundStartPosition_ValueChanged(object sender, EventArgs e)
        {
            if (_inUpdateSoundRibbonTools)
            {
                return;
            }

            try
            {
                // The edit applies to the Sound item of the editor's current slide read as a
                // Question. Dirty is set last, so a failure reported below leaves it unchanged.
                var question = Editor.Slide as Question;
                // The slider value is in tenths of a second: 125 / 10 * 1000 gives 12,500 ms, that
                // is 12.5 s.
                var startPosition = TimeSpan.FromMilliseconds(sliderItemSoundStartPosition.Value / 10f * 1000f);
                this.labelItemSoundStartPosition.Text = startPosition.ToString(@"hh\:mm\:ss\.f");
                // Pushes the end slider up to the start when needed, so the stored range never
                // ends before it begins; both Start and End are then written from the two sliders.
                this.sliderItemSoundEndPosition.Value = Math.Max(sliderItemSoundStartPosition.Value, sliderItemSoundEndPosition.Value);
                question.Sound.Start = startPosition;
                question.Sound.End = TimeSpan.FromMilliseconds(sliderItemSoundEndPosition.Value / 10f * 1000f);
                Editor.Dirty = true;
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void sliderItemSoundEndPosition_ValueChanged(object sender, EventArgs e)
        {
            if (_inUpdateSoundRibbonTools)
            {
                return;
            }

            try
            {
                var question = Editor.Slide as Question;
                var endPosition = TimeSpan.FromMilliseconds(sliderItemSoundEndPosition.Value / 10f * 1000f);
                this.labelItemSoundEndPosition.Text = endPosition.ToString(@"hh\:mm\:ss\.f");
                // Mirrors the start handler: the start slider is pulled down to the end when
                // needed, so start never passes end.
                this.sliderItemSoundStartPosition.Value = Math.Min(sliderItemSoundStartPosition.Value, sliderItemSoundEndPosition.Value);
                question.Sound.Start = TimeSpan.FromMilliseconds(sliderItemSoundStartPosition.Value / 10f * 1000f);
                question.Sound.End = TimeSpan.FromMilliseconds(sliderItemSoundEndPosition.Value / 10f * 1000f);
                Editor.Dirty = true;
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        #endregion Sound



        #region Question

        private void UpdateQuestionRibbon()
        {
            // Loads the question tools from the first selected thumbnail; with no slide selected
            // the overload returns without changing anything.
            UpdateQuestionRibbon(thumbNailPanel1.SelectedSlides.OfType<Slide>().FirstOrDefault());
        }

        /// <summary>
        /// Adjust question related tools.
        /// </summary>
        private void UpdateQuestionRibbon(Slide slide)
        {
            if (slide == null)
            {
                return;
            }

            // isQuestion just copies isRealQuestion. Voting, countdown mode and auto-judging come
            // from a Question; other slides use the defaults false, Automatic and true set here.
            var isRealQuestion = slide.IsRealQuestion;
            var isQuestion = isRealQuestion;
            var timedQuestion = slide.IsTimedQuestion;
            // An AnswerTime of 0 counts as instant answering and disables both countdown modes
            // below.
            var instantAnswer = slide.AnswerTime == 0;
            var wager = slide.Type == IQLib.Slide.SlideType.Wager;
            var demographic = slide.Type == IQLib.Slide.SlideType.Demographic;
            var endOfRound = slide.Type == IQLib.Slide.SlideType.EndOfRound;

            var showMasters = Editor.ShowMasters;
            // open holds the negation of slide.IsOpen, so every command gated on open below is
            // enabled only when IsOpen is false.
            var open = !slide.IsOpen;
            var voting = false;
            var audienceResponse = slide.Type == IQLib.Slide.SlideType.AudienceResponse;
            var countDownMode = Question.CountdownModeEnum.Automatic;
            var judgeAnswerAutomatically = true;
            var question = slide as Question;
            if (question != null)
            {
                voting = question.Voting;
                countDownMode = question.CountdownMode;
                judgeAnswerAutomatically = question.IsAutoJudge;
            }

            // The answer time box is editable and filled only for timed questions; for other
            // slides its text is cleared.
            this.integerInputAnswerTime.Enabled = timedQuestion;
            if (timedQuestion)
            {
                this.integerInputAnswerTime.Value = slide.AnswerTime;
            }
            else
            {
                this.integerInputAnswerTime.ResetText();
            }

            this.integerInputPointsAtEnd.Enabled = isQuestion;
            this.integerInputPointsAtStart.Enabled = isQuestion;
            // The no-answer penalty is editable when masters are shown, or for a question that
            // uses voting with automatic judging. Its value is loaded only when it is enabled and
            // the slide is a question; with masters shown on a non-question it stays enabled but
            // empty.
            this.integerInputPaneltyNoAnswer.Enabled = showMasters || (isQuestion && voting && judgeAnswerAutomatically);
            this.integerInputPenaltyWrongAnswerAtStart.Enabled = isQuestion;
            this.integerInputPenaltyWrongAnswerAtEnd.Enabled = isQuestion;
            if (isQuestion)
            {
                this.integerInputPointsAtStart.Value = slide.Points;
                this.integerInputPointsAtEnd.Value = slide.PointsLow;
                this.integerInputPenaltyWrongAnswerAtStart.Value = slide.PointsToLoose;
                this.integerInputPenaltyWrongAnswerAtEnd.Value = slide.PointsToLooseLow;
                if (this.integerInputPaneltyNoAnswer.Enabled)
                {
                    this.integerInputPaneltyNoAnswer.Value = slide.PointsToLooseNoAnswer;
                }
                else
                {
                    this.integerInputPaneltyNoAnswer.ResetText();
                }
            }
            else
            {
                this.integerInputPointsAtEnd.ResetText();
                this.integerInputPointsAtStart.ResetText();
                this.integerInputPenaltyWrongAnswerAtStart.ResetText();
                this.integerInputPenaltyWrongAnswerAtEnd.ResetText();
                this.integerInputPaneltyNoAnswer.ResetText();
            }


            // The two answer modes form a pair: for a real question with open set and masters
            // hidden, voting checks EveryoneAnswers and no voting checks LockOut; otherwise
            // neither is checked. Both are clickable only with automatic judging.
            _commandAnswerModeEveryoneAnswers.Checked = !showMasters && isRealQuestion && open && voting;
            _commandAnswerModeEveryoneAnswers.Enabled = !showMasters && open && isRealQuestion && judgeAnswerAutomatically;
            _commandAnswerModeLockOut.Checked = !showMasters && isRealQuestion && open && !voting;
            _commandAnswerModeLockOut.Enabled = !showMasters && isRealQuestion && open && judgeAnswerAutomatically;

            // Countdown modes apply only to timed questions with a non-zero answer time while
            // masters are hidden; when disabled, both are also unchecked.
            var enableCountdown = !showMasters && timedQuestion && !instantAnswer;
            _commandCountdownAutomatic.Enabled = enableCountdown;
            _commandCountdownManual.Enabled = enableCountdown;
            _commandCountdownAutomatic.Checked = enableCountdown && countDownMode == Question.CountdownModeEnum.Automatic;
            _commandCountdownManual.Checked = enableCountdown && countDownMode == Question.CountdownModeEnum.Manual;

            // Automatic and manual judging are checked from IsAutoJudge for real questions with
            // masters hidden, and can be changed only when open is also set.
            _commandJudgeAutomatically.Checked = !showMasters && isRealQuestion && judgeAnswerAutomatically;
            _commandJudgeAutomatically.Enabled = !showMasters && isRealQuestion && open;
            _commandJudgeManual.Checked = !showMasters && isRealQuestion && !judgeAnswerAutomatically;
            _commandJudgeManual.Enabled = !showMasters && isRealQuestion && open;

            // Exactly one type button is checked when the slide's type is one of these eight;
            // audienceResponse was computed above from the same comparison.
            buttonItemQuestionTypeNormal.Checked = slide.Type == Slide.SlideType.Normal;
            buttonItemQuestionTypeBillboard.Checked = slide.Type == Slide.SlideType.Billboard;
            buttonItemQuestionTypeEndOfRound.Checked = slide.Type == Slide.SlideType.EndOfRound;
            buttonItemQuestionTypeTestQuestion.Checked = slide.Type == Slide.SlideType.TestQuestion;
            buttonItemQuestionTypeDemographic.Checked = slide.Type == Slide.SlideType.Demographic;
            buttonItemQuestionTypeLastManStanding.Checked = slide.Type == Slide.SlideType.LastManStanding;
            buttonItemQuestionTypeAudienceResponse.Checked = audienceResponse;
            buttonItemQuestionTypeWager.Checked = slide.Type == Slide.SlideType.Wager;

            // Question flags
            _commandDelayedAnswering.Enabled = !showMasters && isQuestion && open;
            // Response limit is also offered for audience response slides, not only for questions.
            _commandResponseLimit.Enabled = !showMasters && (isQuestion || audienceResponse);

            // Checked states are refreshed only for a Question whose command is enabled; otherwise
            // they keep the state they had before. A response limit above 0 counts as on.
            if (question != null)
            {
                if (_commandDelayedAnswering.Enabled)
                {
                    _commandDelayedAnswering.Checked = question.HasDelayBeforeAnswer;
                }
                if (_commandResponseLimit.Enabled)
                {
                    _commandResponseLimit.Checked = question.ResponseLimit > 0;
                }
            }

            // Each settings command is enabled only for its own slide type.
            _commandWagerSettings.Enabled = wager;
            _commandEndOfRoundSettings.Enabled = endOfRound;
            _commandSetDemographicGroup.Enabled = demographic;
        }
        #endregion

        #region Speech

        private void UpdateSpeechRibbonTools(IQLib.SpeechItem speechItem)
        {
            // A null item leaves the speech text box as it is.
            if (speechItem != null)
            {
                this.textBoxItemSpeechText.Text = speechItem.Text;
            }
        }

        private void textBoxItemSpeechText_TextChanged(object sender, EventArgs e)
        {
            // The text applies to the Speech item of the current slide read as a Question; any
            // speech playing is stopped before its text is replaced.
            var question = Editor[this.Editor.CurrentSlide] as Question;
            question.Speech.Stop();
            question.Speech.Text = this.textBoxItemSpeechText.Text;
        }


        #endregion

        #region Shapes

        private void UpdateShapeRibbonTools(IQLib.Shape shapeItem)
        {
            // The three visibility buttons act as a radio group: each known condition checks one
            // and clears the other two, and AfterCorrectAnswered maps to the button named
            // HideAfterAnswering. Any other condition leaves the buttons unchanged.
            switch (shapeItem.DisplayCondition)
            {
                case Shape.Condition.Show:
                    this.buttonItemShapeAlwaysVisible.Checked = true;
                    this.buttonItemShapeShowAfterAnswering.Checked = false;
                    this.buttonItemShapeHideAfterAnswering.Checked = false;
                    break;
                case Shape.Condition.AfterAnswered:
                    this.buttonItemShapeAlwaysVisible.Checked = false;
                    this.buttonItemShapeShowAfterAnswering.Checked = true;
                    this.buttonItemShapeHideAfterAnswering.Checked = false;
                    break;
                case Shape.Condition.AfterCorrectAnswered:
                    this.buttonItemShapeAlwaysVisible.Checked = false;
                    this.buttonItemShapeShowAfterAnswering.Checked = false;
                    this.buttonItemShapeHideAfterAnswering.Checked = true;
                    break;
                default:
                    break;
            }

            // The angle is truncated to whole degrees for the slider.
            sliderItemShapeRotation.Value = (int)shapeItem.Angle;
            // The slider shows transparency as the inverse of alpha: alpha 255 gives 0 and alpha
            // 55 gives 200.
            sliderItemShapeTransparancy.Value = 255 - shapeItem.Alpha;
        }

        #endregion

        #region Pictures

        private void UpdatePictureToolsRibbon(Picture pic)
        {
            _commandPictureFill.Checked = pic.Fill;
            _commandPictureBorder.Checked = pic.Border;
            _commandPictureShadow.Checked = pic.DropShadow;
            // GIF pictures can't use the effects gallery or the rotate and flip commands; the
            // gallery's checks are still updated so it shows the stored effect.
            var isGif = pic.IsGif;
            EnableEffectsGallery(!isGif);
            UpdatePictureEffectsGallery(pic.Effect);
            // Start is available when an effect is set or for any GIF; Stop only while a preview
            // is running.
            _commandPictureEffectStart.Enabled = (pic.Effect != Picture.EffectsType.None) || isGif;
            _commandPictureEffectStop.Enabled = pic.Previewing;
            _commandRotateRight90.Enabled = !isGif;
            _commandRotateLeft90.Enabled = !isGif;
            _commandFlipVertical.Enabled = !isGif;
            _commandFlipHorizontal.Enabled = !isGif;
        }

        /// <summary>
        /// Enables/disables picture effects gallery.
        /// Gif have limited supported effects.
        /// </summary>
        private void EnableEffectsGallery(bool enable)
        {
            // All nine gallery commands, None included, share one enabled state, so for a GIF the
            // effect can't be changed from the gallery at all.
            _commandPictureEffectNone.Enabled = enable;
            _commandPictureEffectBlur.Enabled = enable;
            _commandPictureEffectMosaic.Enabled = enable;
            _commandPictureEffectTwist.Enabled = enable;
            _commandPictureEffectSpotlight.Enabled = enable;
            _commandPictureEffectWater.Enabled = enable;
            _commandPictureEffectTile.Enabled = enable;
            _commandPictureEffectCheckerboard.Enabled = enable;
            _commandPictureEffectPuzzle.Enabled = enable;
        }

        /// <summary>
        /// Updates the picture effects gallery with the effect details for the selected picture.
        /// </summary>
        /// <param name="effect">Effect details.</param>
        private void UpdatePictureEffectsGallery(Picture.EffectsType effect)
        {
            // One check per effect; an effect value not listed here leaves all nine unchecked.
            _commandPictureEffectNone.Checked = effect == Picture.EffectsType.None;
            _commandPictureEffectBlur.Checked = effect == Picture.EffectsType.Blur;
            _commandPictureEffectMosaic.Checked = effect == Picture.EffectsType.Mosaic;
            _commandPictureEffectTwist.Checked = effect == Picture.EffectsType.Twist;
            _commandPictureEffectSpotlight.Checked = effect == Picture.EffectsType.SpotLight;
            _commandPictureEffectWater.Checked = effect == Picture.EffectsType.Water;
            _commandPictureEffectTile.Checked = effect == Picture.EffectsType.Tile;
            _commandPictureEffectCheckerboard.Checked = effect == Picture.EffectsType.CheckerBoard;
            _commandPictureEffectPuzzle.Checked = effect == Picture.EffectsType.Puzzle;
        }

        #endregion

        #region Slides

        private void UpdateSlideRibbonTools(IQLib.Slide slide)
        {
            // Enabling every gradient tool has to come before loading the fill, because
            // UpdateGradientFillTypeTool then disables the second color again for solid fills; the
            // reverse order would leave it enabled.
            EnableGradientFillTools(true);
            UpdateGradientFillRibbonTools(slide.GradientFill);
            UpdateQuestionRibbon(slide);
        }

        private void EnableGradientFillTools(bool enable)
        {
            this.colorPickerDropDownFillColor1.Enabled = enable;
            this.colorPickerDropDownFillColor2.Enabled = enable;
            this.buttonItemFillType.Enabled = enable;
        }

        private void UpdateGradientFillRibbonTools(GradientFill gradientFill)
        {
            this.colorPickerDropDownFillColor1.SelectedColor = gradientFill.Color1;
            bool isSolid = gradientFill.Type == GradientFill.GradientType.Solid;
            // A solid fill has no second color, so the picker shows Color.Empty instead of the
            // stored Color2.
            this.colorPickerDropDownFillColor2.SelectedColor = isSolid ? Color.Empty : gradientFill.Color2;
            UpdateGradientFillTypeTool(gradientFill.Type);
        }

        private void UpdateGradientFillTypeTool(GradientFill.GradientType type)
        {
            // The drop-down button takes the image of the submenu item for the current gradient
            // type; an unknown type keeps the previous image, though the second color is still
            // enabled below.
            switch (type)
            {
                case GradientFill.GradientType.LeftRight:
                    this.buttonItemFillType.Image = this.buttonItemFillHorizontal.Image;
                    break;
                case GradientFill.GradientType.TopBottom:
                    this.buttonItemFillType.Image = this.buttonItemFillVertical.Image;
                    break;
                case GradientFill.GradientType.ForwardDiagonal:
                    this.buttonItemFillType.Image = this.buttonItemFillForwardDiagonal.Image;
                    break;
                case GradientFill.GradientType.BackwardDiagonal:
                    this.buttonItemFillType.Image = this.buttonItemBackwardDiagonal.Image;
                    break;
                case GradientFill.GradientType.FromCenter:
                    this.buttonItemFillType.Image = this.buttonItemFillCenter.Image;
                    break;
                case GradientFill.GradientType.Solid:
                    this.buttonItemFillType.Image = this.buttonItemFillSolid.Image;
                    break;
                default:
                    break;
            }
            var isSolid = type == GradientFill.GradientType.Solid;
            this.colorPickerDropDownFillColor2.Enabled = !isSolid;
        }

        #endregion

        #region Font

        private void UpdateFontRibbonTools()
        {
            // Values are loaded only when exactly one text item is selected; with several or none
            // the font tools keep their previous values. The transparency commands are enabled for
            // one or more.
            int textItemsSelected = Editor.SelectedItems.OfType<ITextItem>().Count();

            if (textItemsSelected == 1)
            {
                var textItem = Editor.SelectedItems.OfType<ITextItem>().First();
                this.UpdateFontTools(textItem.Font);
                // Both sliders show 255 minus the alpha, e.g. alpha 200 gives 55.
                this.sliderItemTextTransparency.Value = 255 - textItem.TextAlpha;
                this.sliderItemBackgroundTransparency.Value = 255 - textItem.BackgroundAlpha;
                this.buttonTextColor.SelectedColor = textItem.TextColor;
                this._commandFontShadow.Checked = textItem.DropShadow;
            }
            _commandTextTransparency.Enabled = textItemsSelected > 0;
            _commandBackgroundTransparency.Enabled = textItemsSelected > 0;
        }

        private void UpdateFontTools(Font font)
        {
            this._commandSetFont.Text = font.FontFamily.Name;
            // The size is formatted with the current culture, so 10.5 may show as 10.5 or 10,5.
            this._commandFontSize.Text = font.Size.ToString();
            // Each style flag is tested by masking, so a font that is both bold and italic checks
            // both buttons.
            _commandFontBold.Checked = (font.Style & FontStyle.Bold) == FontStyle.Bold;
            _commandFontItalic.Checked = (font.Style & FontStyle.Italic) == FontStyle.Italic;
            _commandFontStrike.Checked = (font.Style & FontStyle.Strikeout) == FontStyle.Strikeout;
            _commandFontUnderline.Checked = (font.Style & FontStyle.Underline) == FontStyle.Underline;
        }



        #endregion

        #region Video

        private void UpdateVideoRibbonTools(VideoItem videoItem)
        {
            try
            {
                // Like the sound flag, this makes the video slider handlers ignore the changes
                // made while loading; finally clears it even on failure.
                _inUpdateVideoRibbonTools = true;
                UpdateVideoEffectTools(videoItem);
                this._commandVideoLoop.Checked = videoItem.Loop;
                this._commandVideoSilent.Checked = videoItem.Silent;
                // Full-screen video slides can't pick a picture or set an intro pause; the pause
                // box is cleared instead of loaded.
                var fullScreenVideo = videoItem.Slide.isFullScreenVideo();
                this._commandVideoSelectPicture.Enabled = !fullScreenVideo;
                this.integerInputVideoIntroPause.Enabled = !fullScreenVideo;
                if (!fullScreenVideo)
                {
                    this.integerInputVideoIntroPause.Value = (int)videoItem.PreRoll;
                }
                else
                {
                    this.integerInputVideoIntroPause.ResetText();
                }
                // Video sliders count whole seconds. The length is cast before integer division,
                // so 95,500 ms gives a maximum of 95, and Start.TotalSeconds is truncated the same
                // way. Maximum is set before Value so the value fits.
                this.sliderItemVideoStartPosition.Maximum = (int)videoItem.VideoLengthMs / 1000;
                this.sliderItemVideoStartPosition.Minimum = 0;
                this.sliderItemVideoStartPosition.Value = (int)videoItem.Start.TotalSeconds;
                this.labelItemVideoStartPosition.Text = videoItem.Start.ToString(@"hh\:mm\:ss");
                this.sliderItemVideoEndPosition.Maximum = (int)videoItem.VideoLengthMs / 1000;
                this.sliderItemVideoEndPosition.Minimum = 0;
                this.sliderItemVideoEndPosition.Value = (int)videoItem.End.TotalSeconds;
                this.labelItemVideoEndPosition.Text = videoItem.End.ToString(@"hh\:mm\:ss");
                this.sliderItemVideoVolume.Value = videoItem.Volume;
                this.sliderItemVideoSpeed.Value = videoItem.Speed;
            }
            finally
            {
                _inUpdateVideoRibbonTools = false;
            }

        }

        private void sliderItemVideoStartPosition_ValueChanged(object sender, EventArgs e)
        {
            if (_inUpdateVideoRibbonTools)
            {
                return;
            }

            try
            {
                var question = Editor.Slide as Question;
                // The video slider value is whole seconds, e.g. 75 becomes 00:01:15.
                var startPosition = TimeSpan.FromSeconds(sliderItemVideoStartPosition.Value);
                this.labelItemVideoStartPosition.Text = startPosition.ToString(@"hh\:mm\:ss");
                // Same rule as the sound sliders: the end slider is raised to the start if needed
                // before both values are stored and the editor is marked dirty.
                this.sliderItemVideoEndPosition.Value = Math.Max(sliderItemVideoStartPosition.Value, sliderItemVideoEndPosition.Value);
                question.Video.Start = startPosition;
                question.Video.End = TimeSpan.FromSeconds(sliderItemVideoEndPosition.Value);
                Editor.Dirty = true;
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void sliderItemVideoEndPosition_ValueChanged(object sender, EventArgs e)
        {
            if (_inUpdateVideoRibbonTools)
            {
                return;
            }

            try
            {
                var question = Editor.Slide as Question;
                var endPosition = TimeSpan.FromSeconds(sliderItemVideoEndPosition.Value);
                this.labelItemVideoEndPosition.Text = endPosition.ToString(@"hh\:mm\:ss");
                // The start slider is lowered to the end if needed, so the stored start never
                // follows the end.
                this.sliderItemVideoStartPosition.Value = Math.Min(sliderItemVideoStartPosition.Value, sliderItemVideoEndPosition.Value);
                question.Video.Start = TimeSpan.FromSeconds(this.sliderItemVideoStartPosition.Value);
                question.Video.End = TimeSpan.FromSeconds(this.sliderItemVideoEndPosition.Value);
                Editor.Dirty = true;
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void UpdateVideoEffectTools(VideoItem videoItem)
        {
            // None is matched by the raw value -1 rather than a named member; an effect other than
            // -1 and the four listed leaves all five unchecked.
            this.buttonItemVideoEffectNone.Checked = (int)videoItem.Effect == -1;
            this.buttonItemVideoEffectMosaic.Checked = videoItem.Effect == VideoItem.VideoEffectEnum.NsMosaic;
            this.buttonItemVideoEffectBlur.Checked = videoItem.Effect == VideoItem.VideoEffectEnum.Blur;
            this.buttonItemVideoEffectPosterize.Checked = videoItem.Effect == VideoItem.VideoEffectEnum.Posterize;
            this.buttonItemVideoEffectFadeIn.Checked = videoItem.Effect == VideoItem.VideoEffectEnum.FadeIn;
        }

        #endregion

        /// <summary>
        /// Show the home ribbon.
        /// </summary>
        private void RibbonGoHome()
        {
            this.RibbonControl.SelectedRibbonTabItem = this.ribbonTabItemHome;
        }

        /// <summary>
        /// Close the backstage view.
        /// </summary>
        private void CloseBackstage()
        {
            // Only an expanded backstage is collapsed; DoEvents then processes pending messages so
            // the collapse takes effect before the caller continues.
            if (this.applicationButton.Expanded)
            {
                this.applicationButton.Expanded = false;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Change font size list to match the font.
        /// </summary>
        private void comboFont_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list is the same 16 sizes whatever font is chosen; it is cleared first so
            // repeated selections don't add duplicates.
            int[] fontSizes = new int[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };
            this.comboFontSize.Items.Clear();
            fontSizes.ToList().ForEach((s) => this.comboFontSize.Items.Add(s.ToString()));
        }

        private void comboFontSize_LostFocus(object sender, EventArgs e)
        {
			// Leaving the size box runs the font size command, so a typed size is applied without
			// choosing from the list; sender is passed as the command source, or null if it isn't
			// one.
			this._commandFontSize.Execute(sender as DevComponents.DotNetBar.ICommandSource);
		}
	}
}
