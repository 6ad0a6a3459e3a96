/*
 * Connects ribbon buttons, check boxes, sliders and number inputs to command objects and handles
 * what happens when they run. Each Bind method subscribes a handler to a command's Executed event
 * and attaches the command to one or more ribbon items. Some commands serve several buttons, each
 * carrying its own CommandParameter. View handlers collapse or reveal split-container panels and
 * store the visibility in application settings. Video and sound handlers write to the Video or
 * Sound of the question at Editor.CurrentSlide and then call Editor.MarkDirty. Many handlers catch
 * every exception and pass it to Utils.ReportException, so a failed command reports the error
 * without ending the event chain.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using IQLib;
using VideoItem = IQLib.VideoItem;
using DevComponents.DotNetBar.Rendering;
using DevAge.Drawing;
using SlideEditor;
using SourceGrid;
using DevAge.Drawing.Gradients;

namespace IQ
{
    public partial class MainForm : RibbonForm, IProgressNotify
    {
        #region Commands

        /// <summary>
        /// Subscribes each view command's handler and attaches the command to its ribbon item.
        /// Running this twice would add every handler a second time, so each click would then run
        /// its handler twice.
        /// </summary>
        private void BindViewCommands()
        {
            _commandViewCategories.Executed += new EventHandler(_commandViewCategories_Executed);
            buttonItemViewCategories.Command = _commandViewCategories;

            _commandViewQuizSlides.Executed += new EventHandler(_commandViewQuizSlides_Executed);
            buttonItemViewQuizSlides.Command = _commandViewQuizSlides;

            _commandViewBrowser.Executed += new EventHandler(_commandViewBrowser_Executed);
            buttonItemViewWebBrowser.Command = _commandViewBrowser;

            // The table-mode and graphical-mode commands are each attached to two items, a ribbon
            // button and a quick-access button. Both items raise the same handler and show the
            // same Checked state.
            _commandViewModeTable.Executed += new EventHandler(_commandViewModeTable_Executed);
            buttonItemViewTable.Command = _commandViewModeTable;
            buttonItemQuickViewTable.Command = _commandViewModeTable;

            _commandViewModeGraphical.Executed += new EventHandler(_commandViewModeGraphical_Executed);
            buttonItemViewGraphical.Command = _commandViewModeGraphical;
            buttonItemQuickViewGraphical.Command = _commandViewModeGraphical;

            _commandViewPreview.Executed += new EventHandler(_commandViewPreview_Executed);
            buttonItemSlidePreview.Command = _commandViewPreview;

            _commandViewPreviousSlide.Executed += new EventHandler(_commandViewPreviousSlide_Executed);
            buttonItemPreviousSlide.Command = _commandViewPreviousSlide;

            _commandViewNextSlide.Executed += new EventHandler(_commandViewNextSlide_Executed);
            buttonItemNextSlide.Command = _commandViewNextSlide;

            _commandViewPropertyGrid.Executed += new EventHandler(_commandViewPropertyGrid_Executed);
            checkBoxItemViewPropertyGrid.Command = _commandViewPropertyGrid;

            _commandViewThumbnails.Executed += new EventHandler(_commandViewThumbnails_Executed);
            checkBoxItemViewThumbnails.Command = _commandViewThumbnails;

            _commandViewNotes.Executed += new EventHandler(_commandViewNotes_Executed);
            checkBoxItemViewNotes.Command = _commandViewNotes;
        }

        /// <summary>
        /// Shows or hides the notes pane from the command's Checked value. Collapsing Panel2, the
        /// text box's visibility and the editor's bottom border all follow that one flag, so they
        /// stay in step.
        /// </summary>
        private void _commandViewNotes_Executed(object sender, EventArgs e)
        {
            try {
                splitContainer1.Panel2Collapsed = !_commandViewNotes.Checked;
                textBoxNotes.Visible = _commandViewNotes.Checked;
                Editor.DrawBottomBorder = _commandViewNotes.Checked;
                Editor.BorderColor = Color.FromArgb(211, 211, 211);
                // Notes are reloaded only when the pane becomes visible. The current slide is cast
                // to Question, so a slide of another type passes null to UpdateNotes.
                if (textBoxNotes.Visible) {
                    UpdateNotes(Editor.Slide as Question);
                }

                // The setting is written and saved only when it differs from the stored value, so
                // running the command again with the same state does not rewrite the settings
                // file.
                if (Properties.Settings.Default.NotesVisible != _commandViewNotes.Checked)
                {
                    Properties.Settings.Default.NotesVisible = _commandViewNotes.Checked;
                    Properties.Settings.Default.Save();
                }
            } catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Shows or hides the thumbnail panel in the same way as the notes pane. The right border
        /// and its light grey colour are set every time, whatever the Checked state.
        /// </summary>
        private void _commandViewThumbnails_Executed(object sender, EventArgs e)
        {
            try {
                splitContainer2.Panel1Collapsed = !_commandViewThumbnails.Checked;
                ThumbNails.Visible = _commandViewThumbnails.Checked;
                ThumbNails.DrawRightBorder = true;
                ThumbNails.BorderColor = Color.FromArgb(211, 211, 211);
                if (Properties.Settings.Default.ThumbnailsVisible != _commandViewThumbnails.Checked)
                {
                    Properties.Settings.Default.ThumbnailsVisible = _commandViewThumbnails.Checked;
                    Properties.Settings.Default.Save();
                }
            } catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Shows or hides the property grid and refreshes it each time the command runs, whether or
        /// not the stored setting changes.
        /// </summary>
        private void _commandViewPropertyGrid_Executed(object sender, EventArgs e)
        {
            try {
                splitContainer3.Panel2Collapsed = !_commandViewPropertyGrid.Checked;
                PropertyGrid.Visible = _commandViewPropertyGrid.Checked;
                RefreshPropertyGrid();

                if (Properties.Settings.Default.PropertyGridVisible != _commandViewPropertyGrid.Checked)
                {
                    Properties.Settings.Default.PropertyGridVisible = _commandViewPropertyGrid.Checked;
                    Properties.Settings.Default.Save();

                    // The selection is pushed into the grid only when the stored setting actually
                    // changed and the grid is now visible. Selected slide items take precedence
                    // over the slide; with no items selected, the slide itself is shown.
                    if (PropertyGrid.Visible) {
                        if (Editor.SelectedItems.Count > 0) {
                            SelectSlideItemsInPropertyGrid(Editor.SelectedItems);
                        } else {
                            SelectInPropertyGridSingle(Editor.Slide);
                        }
                    }
                }
            } catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }

        private void _commandViewNextSlide_Executed(object sender, EventArgs e)
        {
            NextSlide();
        }

        private void _commandViewPreviousSlide_Executed(object sender, EventArgs e)
        {
            PrevSlide();
        }

        private void _commandViewPreview_Executed(object sender, EventArgs e)
        {
            Preview();
        }

        /// <summary>
        /// Switches to the graphical editor. It first stores the editor tab in settings, then shows
        /// the editor, then sets the Checked pair so the two mode commands behave like a pair of
        /// radio buttons. If ShowEditor throws, the tab setting has already been saved but the
        /// check marks keep their previous state.
        /// </summary>
        private void _commandViewModeGraphical_Executed(object sender, EventArgs e)
        {
            try {
                if (Properties.Settings.Default.SelectedTab != (int)SelectedTab.SlideEditorTab)
                {
                    Properties.Settings.Default.SelectedTab = (int)SelectedTab.SlideEditorTab;
                    Properties.Settings.Default.Save();
                }

                ShowEditor();
                _commandViewModeTable.Checked = false;
                _commandViewModeGraphical.Checked = true;
            }
            catch(Exception ex) {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Switches to the table view and mirrors the graphical handler in the opposite direction.
        /// It also calls EndRunningTasks before ShowGrid, a step the graphical path does not take.
        /// </summary>
        private void _commandViewModeTable_Executed(object sender, EventArgs e)
        {
            try {
                if (Properties.Settings.Default.SelectedTab != (int)SelectedTab.GridTab)
                {
                    Properties.Settings.Default.SelectedTab = (int)SelectedTab.GridTab;
                    Properties.Settings.Default.Save();
                }

                EndRunningTasks();
                ShowGrid();
                _commandViewModeTable.Checked = true;
                _commandViewModeGraphical.Checked = false;
            }
            catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Binds the quiz-show commands. The test-quiz command is attached to both a ribbon button
        /// and a quick-access button, and the quick-start and simulate commands drive check boxes.
        /// </summary>
        private void BindQuizShowCommands()
        {
            _commandRunQuizShow.Executed += new EventHandler(_commandRunQuizShow_Executed);
            buttonItemRunQuizShow.Command = _commandRunQuizShow;

            _commandTestQuiz.Executed += new EventHandler(_commandTestQuiz_Executed);
            buttonItemTestQuiz.Command = _commandTestQuiz;
            buttonItemQuickRunQuiz.Command = _commandTestQuiz;

            _commandTestCurrentQuestion.Executed += new EventHandler(_commandTestCurrentQuestion_Executed);
            buttonItemTestCurrentSlide.Command = _commandTestCurrentQuestion;

            _commandFullScreenExclusive.Executed += new EventHandler(_commandFullScreenExclusive_Executed);
            buttonItemFullScreenExclusive.Command = _commandFullScreenExclusive;

            _commandFullscreenWindowed.Executed += new EventHandler(_commandFullscreenWindowed_Executed);
            buttonItemFullscreenWindowed.Command = _commandFullscreenWindowed;

            _commandWindowed.Executed += new EventHandler(_commandWindowed_Executed);
            buttonItemWindowed.Command = _commandWindowed;

            _commandQuickStart.Executed += new EventHandler(_commandQuickStart_Executed);
            checkBoxItemQuickStart.Command = _commandQuickStart;

            _commandItemSimulate.Executed += new EventHandler(_commandItemSimulate_Executed);
            checkBoxItemSimulate.Command = _commandItemSimulate;
        }

        /// <summary>
        /// Only stores the check box state in the SimulateAudience setting. Nothing else on the
        /// form changes here.
        /// </summary>
        private void _commandItemSimulate_Executed(object sender, EventArgs e)
        {
            try {
                if (Properties.Settings.Default.SimulateAudience != _commandItemSimulate.Checked) {
                    Properties.Settings.Default.SimulateAudience = _commandItemSimulate.Checked;
                    Properties.Settings.Default.Save();
                }
            } catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Stores the quick-start check box state in the QuickstartShow setting, saving only when
        /// the value changes.
        /// </summary>
        private void _commandQuickStart_Executed(object sender, EventArgs e)
        {
            try
            {
                if (Properties.Settings.Default.QuickstartShow != _commandQuickStart.Checked)
                {
                    Properties.Settings.Default.QuickstartShow = _commandQuickStart.Checked;
                    Properties.Settings.Default.Save();
                }
            }
            catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Each of the three screen-mode handlers stores its own literal string in ScreenModeShow
        /// and then calls UpdateScreenMode. SetScreenMode never rethrows, so UpdateScreenMode runs
        /// even when saving the setting failed.
        /// </summary>
        private void _commandWindowed_Executed(object sender, EventArgs e)
        {
            SetScreenMode("Windowed");
            UpdateScreenMode();
        }

        private void _commandFullscreenWindowed_Executed(object sender, EventArgs e)
        {
            SetScreenMode("FullscreenWindowed");
            UpdateScreenMode();
        }

        private void _commandFullScreenExclusive_Executed(object sender, EventArgs e)
        {
            SetScreenMode("Fullscreen");
            UpdateScreenMode();
        }

        /// <summary>
        /// Writes the mode string to settings only when it differs from the stored one. Any
        /// exception is reported here and does not reach the caller.
        /// </summary>
        private void SetScreenMode(string mode) {
            try {
                if (Properties.Settings.Default.ScreenModeShow != mode)
                {
                    Properties.Settings.Default.ScreenModeShow = mode;
                    Properties.Settings.Default.Save();
                }
            } catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Five commands here (slide style, apply category, new slide, set background, change
        /// layout) get handlers but are not attached to an item in this method. The background
        /// remove, add and browse commands are attached to their buttons.
        /// </summary>
        private void BindDesignCommands()
        {
            _commandSetSlideStyle.Executed += new EventHandler(_commandSetSlideStyle_Executed);

            _commandApplyCategory.Executed += new EventHandler(_commandApplyCategory_Executed);

            _commandRemoveSlideBackground.Executed += new EventHandler(_commandRemoveSlideBackground_Executed);
            buttonItemClearSlideBackground.Command = _commandRemoveSlideBackground;

            _commandAddSlideBackground.Executed += new EventHandler(_commandAddSlideBackground_Executed);
            buttonItemAddSlideBackground.Command = _commandAddSlideBackground;

            _commandBrowseSlideBackground.Executed += new EventHandler(_commandBrowseSlideBackground_Executed);
            buttonItemBrowseSlideBackground.Command = _commandBrowseSlideBackground;

            _commandNewSlide.Executed += new EventHandler(_commandNewSlide_Executed);

            _commandSetSlideBackground.Executed += new EventHandler(_commandSetSlideBackground_Executed);

            _commandChangeLayout.Executed += new EventHandler(_commandChangeLayout_Executed);
            
        }
        /// <summary>
        /// Applies a category to every selected thumbnail that is a Question. The sender must be an
        /// ICommandSource whose CommandParameter is a Category; any other parameter does nothing at
        /// all.
        /// </summary>
        private void _commandApplyCategory_Executed(object sender, EventArgs e)
        {
            try {
                ICommandSource source = sender as ICommandSource;
                if (source.CommandParameter is Category) {
                    // OfType skips selected slides that are not questions. The editor is still
                    // marked dirty and refreshed when none of the selected slides is a question.
                    foreach (Question q in thumbNailPanel1.SelectedSlides.OfType<Question>()) {
                        q.SelectedCategory = source.CommandParameter as Category;
                    }
                    Editor.MarkDirty();
                    Refresh();
                }
            } catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }
        /// <summary>
        /// Binds the video commands. The five effect buttons share one command and differ only in
        /// their enum CommandParameter; for example, the blur button carries VideoEffectEnum.Box
        /// and the no-effect button carries Normal.
        /// </summary>
        private void BindVideoCommands()
        {
            _commandPlayVideo.Executed += new EventHandler(_commandPlayVideo_Executed);
            buttonItemPlayVideo.Command = _commandPlayVideo;

            _commandStopVideo.Executed += new EventHandler(_commandStopVideo_Executed);
            buttonItemStopVideo.Command = _commandStopVideo;

            _commandSelectVideo.Executed += new EventHandler(_commandSelectVideo_Executed);
            buttonItemVideoSelect.Command = _commandSelectVideo;

            _commandVideoSelectPicture.Executed += new EventHandler(_commandVideoSelectPicture_Executed);
            buttonItemVideoSelectPicture.Command = _commandVideoSelectPicture;

            _commandVideoEffect.Executed += new EventHandler(_commandVideoEffect_Executed);
            buttonItemVideoEffectNone.Command = _commandVideoEffect;
            buttonItemVideoEffectNone.CommandParameter = VideoItem.VideoEffectEnum.Normal;
            buttonItemVideoEffectMosaic.Command = _commandVideoEffect;
            buttonItemVideoEffectMosaic.CommandParameter = VideoItem.VideoEffectEnum.Mosaic;
            buttonItemVideoEffectBlur.Command = _commandVideoEffect;
            buttonItemVideoEffectBlur.CommandParameter = VideoItem.VideoEffectEnum.Box;
            buttonItemVideoEffectPosterize.Command = _commandVideoEffect;
            buttonItemVideoEffectPosterize.CommandParameter = VideoItem.VideoEffectEnum.Posterize;
            buttonItemVideoEffectFadeIn.Command = _commandVideoEffect;
            buttonItemVideoEffectFadeIn.CommandParameter = VideoItem.VideoEffectEnum.FadeIn;

            _commandVideoLoop.Executed += new EventHandler(_commandVideoLoop_Executed);
            checkBoxItemVideoLoop.Command = _commandVideoLoop;

            _commandVideoSilent.Executed += new EventHandler(_commandVideoSilent_Executed);
            checkBoxItemVideoSilent.Command = _commandVideoSilent;

            _commandVideoIntroPause.Executed += new EventHandler(_commandVideoIntroPause_Executed);
            integerInputVideoIntroPause.Command = _commandVideoIntroPause;

            _commandVideoVolume.Executed += new EventHandler(_commandVideoVolume_Executed);
            sliderItemVideoVolume.Command = _commandVideoVolume;

            _commandVideoSpeed.Executed += new EventHandler(_commandVideoSpeed_Executed);
            sliderItemVideoSpeed.Command = _commandVideoSpeed;
        }

        /// <summary>
        /// While _inUpdateVideoRibbonTools is set, this handler returns at once and neither changes
        /// the video nor marks the editor dirty. Otherwise the slider value is copied into
        /// Video.Speed without scaling.
        /// </summary>
        private void _commandVideoSpeed_Executed(object sender, EventArgs e)
        {
            if (_inUpdateVideoRibbonTools) {
                return;
            }
            try {
                // If the current slide is not a Question, question is null, and the following
                // member access throws. The catch below then reports it.
                Question question = Editor[Editor.CurrentSlide] as Question;
                SliderItem sliderItem = sender as SliderItem;
                question.Video.Speed = sliderItem.Value;
                Editor.MarkDirty();
            } catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Uses the same _inUpdateVideoRibbonTools guard as the speed handler. The slider value
        /// goes straight into Video.Volume.
        /// </summary>
        private void _commandVideoVolume_Executed(object sender, EventArgs e)
        {
            if (_inUpdateVideoRibbonTools)
            {
                return;
            }
            try
            {
                Question question = Editor[Editor.CurrentSlide] as Question;
                SliderItem sliderItem = sender as SliderItem;
                question.Video.Volume = sliderItem.Value;
                Editor.MarkDirty();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Acts only when the sender is an IntegerInput, and converts its integer value to float
        /// for PreRoll; an input of 3 becomes 3.0f. This handler does not check
        /// _inUpdateVideoRibbonTools.
        /// </summary>
        private void _commandVideoIntroPause_Executed(object sender, EventArgs e)
        {
            try {
                IntegerInput input = sender as IntegerInput;
                if (input != null) {
                    Question question = Editor[Editor.CurrentSlide] as Question;
                    question.Video.PreRoll = (float)input.Value;
                    Editor.MarkDirty();
                }
            }  catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Runs the picture command's Execute, so picking a picture for a video goes through the
        /// same handler as the picture tools.
        /// </summary>
        private void _commandVideoSelectPicture_Executed(object sender, EventArgs e)
        {
            _commandPictureSelectPicture.Execute();
        }

        /// <summary>
        /// Reads Checked from the check box itself, whereas the loop handler below reads it from
        /// its command.
        /// </summary>
        private void _commandVideoSilent_Executed(object sender, EventArgs e)
        {
            try {
                Question question = Editor[Editor.CurrentSlide] as Question;
                question.Video.Silent = checkBoxItemVideoSilent.Checked;
                Editor.MarkDirty();
            } catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Copies the loop command's Checked value into Video.Loop and marks the editor dirty.
        /// </summary>
        private void _commandVideoLoop_Executed(object sender, EventArgs e)
        {
            try {
                Question question = Editor[Editor.CurrentSlide] as Question;
                question.Video.Loop = _commandVideoLoop.Checked;
                Editor.MarkDirty();
            } catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Changes the video effect from the clicked button's enum parameter. A parameter of any
        /// other type leaves everything unchanged.
        /// </summary>
        private void _commandVideoEffect_Executed(object sender, EventArgs e)
        {
            try {
                ICommandSource source = sender as ICommandSource;
                if(source.CommandParameter is VideoItem.VideoEffectEnum) {
                    Question question = Editor[Editor.CurrentSlide] as Question;

                    // Playback is stopped before the effect changes and restarted afterwards. If
                    // the video is playing and Mosaic is picked, restartPlay becomes true,
                    // playback stops, Effect becomes Mosaic, and the effect tools are updated. The
                    // media player is then made visible and brought to the front before Play. A
                    // video that is not playing only gets the new effect and updated tools.
                    bool restartPlay = false;
                    if(question.Video.IsPlaying()) {
                        question.Video.Stop();
                        restartPlay = true;
                    }

                    question.Video.Effect = (VideoItem.VideoEffectEnum)source.CommandParameter;
                    UpdateVideoEffectTools(question.Video);

                    if(restartPlay) {
                        MediaPlayer.Visible = true;
                        MediaPlayer.BringToFront();
                        question.Video.Play();
                    }

                    Editor.MarkDirty();
                }
            } catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Binds the audio commands. The seven preset buttons share _commandSoundPreset, and each
        /// carries an EffectPresetType as its CommandParameter.
        /// </summary>
        private void BindAudioCommands()
        {
            _commandPlayAudio.Executed += new EventHandler(_commandPlayAudio_Executed);
            buttonItemPlayAudio.Command = _commandPlayAudio;

            _commandStopAudio.Executed += new EventHandler(_commandStopAudio_Executed);
            buttonItemStopAudio.Command = _commandStopAudio;

            _commandSliderPitchFrom.Executed += new EventHandler(_commandSliderPitchFrom_Executed);
            sliderItemPitchFrom.Command = _commandSliderPitchFrom;

            _commandSliderPitchTo.Executed += new EventHandler(_commandSliderPitchTo_Executed);
            sliderItemPitchTo.Command = _commandSliderPitchTo;

            _commandSliderSpeedFrom.Executed += new EventHandler(_commandSliderSpeedFrom_Executed);
            sliderItemSpeedFrom.Command = _commandSliderSpeedFrom;

            _commandSliderSpeedTo.Executed += new EventHandler(_commandSliderSpeedTo_Executed);
            sliderItemSpeedTo.Command = _commandSliderSpeedTo;

            _commandSliderAudioVolume.Executed += new EventHandler(_commandSliderAudioVolume_Executed);
            sliderItemVolume.Command = _commandSliderAudioVolume;

            _commandSelectAudio.Executed += new EventHandler(_commandSelectAudio_Executed);
            buttonItemAudioSelect.Command = _commandSelectAudio;

            _commandRemoveAudio.Executed += new EventHandler(_commandRemoveAudio_Executed);
            buttonItemAudioDelete.Command = _commandRemoveAudio;

            _commandSoundLoop.Executed += new EventHandler(_commandSoundLoop_Executed);
            checkBoxItemLoop.Command = _commandSoundLoop;

            _commandSoundRemoveVocals.Executed += new EventHandler(_commandSoundRemoveVocals_Executed);
            checkBoxItemRemoveVocals.Command = _commandSoundRemoveVocals;

            _commandSoundPreset.Executed += new EventHandler(_commandSoundPreset_Executed);
            buttonItemSoundPresetNormal.Command = _commandSoundPreset;
            buttonItemSoundPresetNormal.CommandParameter = SoundItem.EffectPresetType.Normal;
            buttonItemSoundPresetSlowToNormalSpeed.Command = _commandSoundPreset;
            buttonItemSoundPresetSlowToNormalSpeed.CommandParameter = SoundItem.EffectPresetType.SlowToNormalSpeed;
            buttonItemSoundPresetFastToNormalSpeed.Command = _commandSoundPreset;
            buttonItemSoundPresetFastToNormalSpeed.CommandParameter = SoundItem.EffectPresetType.FastToNormalSpeed;
            buttonItemSoundPresetHighToNormalPitch.Command = _commandSoundPreset;
            buttonItemSoundPresetHighToNormalPitch.CommandParameter = SoundItem.EffectPresetType.HighToNormalPitch;
            buttonItemSoundPresetLowToNormalPitch.Command = _commandSoundPreset;
            buttonItemSoundPresetLowToNormalPitch.CommandParameter = SoundItem.EffectPresetType.LowToNormalPitch;
            buttonItemSoundPresetHighToNormal.Command = _commandSoundPreset;
            buttonItemSoundPresetHighToNormal.CommandParameter = SoundItem.EffectPresetType.HighToNormal;
            buttonItemSoundPresetLowToNormal.Command = _commandSoundPreset;
            buttonItemSoundPresetLowToNormal.CommandParameter = SoundItem.EffectPresetType.LowToNormal;

            _commandSoundIntroPause.Executed += new EventHandler(_commandSoundIntroPause_Executed);
            integerInputSoundIntroPause.Command = _commandSoundIntroPause;
        }

        /// <summary>
        /// Works like the video intro pause, but the float value goes into Sound.PreRoll.
        /// </summary>
        private void _commandSoundIntroPause_Executed(object sender, EventArgs e)
        {
            try {
                IntegerInput input = sender as IntegerInput;
                if (input != null) {
                    Question question = Editor[Editor.CurrentSlide] as Question;
                    question.Sound.PreRoll = (float)input.Value;
                    Editor.MarkDirty();
                }
            } catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Applies the preset chosen by the button's EffectPresetType through Sound.PresetEffect
        /// and marks the editor dirty. UpdateSoundRibbonTools is then called with the same sound
        /// item so the ribbon controls follow the sound's state after the preset.
        /// </summary>
        private void _commandSoundPreset_Executed(object sender, EventArgs e)
        {
            try {
                ICommandSource source = sender as ICommandSource;
                if(source.CommandParameter is SoundItem.EffectPresetType) {
                    Question question = Editor[Editor.CurrentSlide] as Question;
                    question.Sound.PresetEffect((SoundItem.EffectPresetType)source.CommandParameter);
                    Editor.MarkDirty();
                    UpdateSoundRibbonTools(question.Sound);
                }
            } catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Copies the command's Checked value into Sound.RemoveVocals for the current question.
        /// </summary>
        private void _commandSoundRemoveVocals_Executed(object sender, EventArgs e)
        {
            try {
                Question question = Editor[Editor.CurrentSlide] as Question;
                question.Sound.RemoveVocals = _commandSoundRemoveVocals.Checked;
                Editor.MarkDirty();
            } catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Copies the command's Checked value into Sound.Loop for the current question and marks
        /// the editor dirty.
        /// </summary>
        private void _commandSoundLoop_Executed(object sender, EventArgs e)
        {
            try {
                Question question = Editor[Editor.CurrentSlide] as Question;
                question.Sound.Loop = _commandSoundLoop.Checked;
                Editor.MarkDirty();
            } catch (Exception ex) {
                Utils.ReportException(ex);
            }
        }

        #endregion Commands
    }
}
