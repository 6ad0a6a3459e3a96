/*
 * Runs a series of pre-game checks on the loaded quiz, the sound system and the settings, and
 * collects each problem found as a CheckMessage with a severity, a slide number and a text. A
 * caller creates a LaunchChecker, calls Check with the QuizForm, and then reads Messages and
 * CanPlaySounds. Check stores the form in a field that later checks read, then runs the checks in
 * a fixed order. It returns true when any message was added or when a check threw. Most checks
 * read the shared QuizForm.SlideStore or iQSettings.Settings; the sound checks briefly load or
 * play audio at minimum volume.
 */
using System;
using System.Collections.Generic;

namespace torsaNix.Helpers
{
    internal class CheckMessage
    {
        /// <summary>
        /// The values rise with severity: Warning is 0, Error is 1 and Fatal is 2.
        /// </summary>
        public enum SeverityType
        {
            Warning = 0,
            Error,
            Fatal
        }


        public SeverityType Severity { get; set; }
        /// <summary>
        /// Slide-specific messages here pass SlideNumber + 1, and messages not tied to a slide pass
        /// 0; CheckBlobs passes the validator's slide value unchanged.
        /// </summary>
        public int Slide { get; set; }
        public string Message { get; set; }

        public CheckMessage(SeverityType severity, int slide, string message)
        {
            Severity = severity;
            Slide = slide;
            Message = message;
        }

    }

    /// <summary>
    /// Performs various sanity checks prior to game play
    /// </summary>
    internal class LaunchChecker
    {
        /// <summary>
        /// Set by Check before any check runs; CheckSettings and CheckMediaFiles dereference it, so
        /// those checks only work when called through Check.
        /// </summary>
        private QuizForm _engine;
        /// <summary>
        /// Nothing clears this list, so calling Check a second time keeps the messages from the
        /// first call.
        /// </summary>
        public List<CheckMessage> Messages { get; set; }

        /// <summary>
        /// True if sounds can be played
        /// </summary>
        public bool CanPlaySounds { get; set; }

        public LaunchChecker()
        {
            Messages = new List<CheckMessage>();
            // Starts true and is set to false only by CheckSound, when either the music test or
            // the wav test fails.
            CanPlaySounds = true;
        }

        /// <summary>
        /// Performs all checks
        /// </summary>
        /// <param name="engine"></param>
        public bool Check(QuizForm engine)
        {
            try
            {
                // Must be assigned before the checks, because several of them read _engine.
                _engine = engine;
                // An exception that escapes any check skips all the checks after it. CheckWagers
                // swallows its own errors, but the others can reach the handler below.
                CheckWagers();
                CheckSound();
                CheckSkin();
                CheckMediaFiles();
                CheckBlobs();
                CheckDiskSpace();
                CheckSettings();
                CheckSpeech();
            }
            catch (Exception ex)
            {
                Brume.BrumeLog.error(this, ex.ToString());
                // The whole exception text is formatted into a single Error at slide 0, and true
                // is returned so the caller still sees a problem.
                Messages.Add(new CheckMessage(CheckMessage.SeverityType.Error, 0, string.Format(Properties.Resources.CheckerInternalError, ex.ToString())));
                return true;
            }

            // Returns false only when no check added a message, warnings included.
            return Messages.Count > 0;
        }

        /// <summary>
        /// Warns when the slide after a wager isn't a multiple choice question with voting.
        /// </summary>
        private void CheckWagers()
        {
            try
            {
                IQLib.SlideStore store = QuizForm.SlideStore;
                // Carries over to the next loop pass, so only the slide directly after a Wager
                // slide is examined.
                bool nextShouldBeWager = false;
                foreach (IQLib.Slide slide in store.Slides)
                {
                    if (nextShouldBeWager)
                    {
                        // Warn if the wager wasn't a valid multiple choice
                        IQLib.Question mc = slide as IQLib.Question;
                        // The type test comes first. A warning is added when the slide is not of
                        // type MultipleChoice, or when it lacks Voting, or when it does not report
                        // IsMultipleChoice.
                        if (slide.Type != IQLib.Slide.SlideType.MultipleChoice || !mc.Voting || !mc.IsMultipleChoice)
                        {
                            Messages.Add(new CheckMessage(CheckMessage.SeverityType.Warning,
                                slide.SlideNumber + 1, Properties.Resources.CheckerInvalidSlideAfterWager));
                        }
                        // Reset so the check applies to one slide only; a later wager sets the
                        // flag again.
                        nextShouldBeWager = false;
                    }

                    // Tested after the check above. For slides Wager, Wager, MC, the second wager
                    // is warned about and then re-arms the flag, so the MC slide is also checked.
                    // A wager on the last slide leaves nothing to check.
                    if (slide.Type == IQLib.Slide.SlideType.Wager)
                    {
                        nextShouldBeWager = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void CheckSound()
        {
            bool soundOk = false;
            bool wavOk = false;
            try
            {
                // Music volume is set to its minimum first. Only a successful load of scores.mp3
                // counts as passing; nothing is played.
                Brume.BrumeSound.SetAllMusicVolume(Brume.BrumeSound.GetMinVolume());
                Brume.BrumeSound.LoadMusic("scores", "scores.mp3", true, Brume.BrumeSoundParams.None);
                soundOk = true;
            }
            catch
            {
            }
            finally
            {
                // Runs whether or not the load worked. Music is stopped and its volume set to the
                // maximum, not back to any earlier value. The track is unloaded only when it was
                // loaded.
                try
                {
                    Brume.BrumeSound.StopAllMusic();
                    Brume.BrumeSound.SetAllMusicVolume(Brume.BrumeSound.GetMaxVolume());
                    if (soundOk)
                    {
                        Brume.BrumeSound.UnloadMusic("scores");
                    }
                }
                catch
                {
                }
            }

            // A music failure disables sound and adds an Error. The wav test below still runs, so
            // both failures can add a message.
            if (!soundOk)
            {
                CanPlaySounds = false;
                Messages.Add(new CheckMessage(CheckMessage.SeverityType.Error, 0, Properties.Resources.CheckerCannotPlayMusic));
            }


            try
            {
                // Unlike the music test, click.wav is actually played, at minimum wav volume.
                Brume.BrumeSound.SetAllWavVolume(Brume.BrumeSound.GetMinVolume());
                Brume.BrumeSound.LoadWav("click", "click.wav");
                Brume.BrumeSound.PlayWav("click", Brume.BrumeSoundParams.None);
                wavOk = true;
            }
            catch (Exception ex)
            {
                Brume.BrumeLog.error(this, ex.ToString());
            }
            finally
            {
                // This cleanup is not wrapped in a try, so an exception here goes up to Check's
                // handler and the remaining checks are skipped.
                Brume.BrumeSound.StopAllWav();
                Brume.BrumeSound.SetAllWavVolume(Brume.BrumeSound.GetMaxVolume());
            }
            if (!wavOk)
            {
                CanPlaySounds = false;
                Messages.Add(new CheckMessage(CheckMessage.SeverityType.Error, 0, Properties.Resources.CheckerCannotPlayWav));
            }
        }


        private void CheckSettings() 
        {
            // The score-directory test runs only in Pro mode. The directory is created when
            // missing, then a file with a random GUID name is written and deleted. A failure at
            // any of these steps gives one Error naming the directory.
            if (_engine.IsPro)
            {
                bool scoreWriteOk = true;
                try
                {
                    if (!System.IO.Directory.Exists(iQSettings.Settings.ScoreFileDir))
                    {
                        System.IO.Directory.CreateDirectory(iQSettings.Settings.ScoreFileDir);
                    }
                    string witness = System.IO.Path.Combine(iQSettings.Settings.ScoreFileDir, Guid.NewGuid().ToString());
                    System.IO.File.WriteAllText(witness, "quizxpress");
                    System.IO.File.Delete(witness);
                }
                catch
                {
                    scoreWriteOk = false;
                }
                if (!scoreWriteOk)
                {
                    Messages.Add(new CheckMessage(CheckMessage.SeverityType.Error, 0, string.Format(Properties.Resources.CheckerScoresDirNotWritable,
                        iQSettings.Settings.ScoreFileDir)));
                }
            }

            // Each CheckFile call skips an empty setting and adds a Warning when the file is
            // missing.
            CheckFile(iQSettings.Settings.StartTune, Properties.Resources.CheckerFileStartTune);
            CheckFile(iQSettings.Settings.BackgroundTune, Properties.Resources.CheckerFileBackgroundTune);
            CheckFile(iQSettings.Settings.EndTune, Properties.Resources.CheckerFileEndTune);
            string countdownTune = iQSettings.Settings.CountdownTune;
            // Only the checked path is rewritten; the setting itself is left unchanged. For
            // example, C:\Tunes\TimerTrack30sec.wav is checked as C:\Tunes\QX Countdown.mp3.
            if (countdownTune != null && countdownTune.EndsWith("TimerTrack30sec.wav"))
            {
                countdownTune = countdownTune.Replace("TimerTrack30sec.wav", "QX Countdown.mp3");
            }

            CheckFile(countdownTune, Properties.Resources.CheckerFileCountdownTune);
            CheckFile(iQSettings.Settings.WelcomeMovie, Properties.Resources.CheckerFileWelcomeMovie);
            CheckFile(iQSettings.Settings.Logo, Properties.Resources.CheckerFileLogo);

            CheckDir(iQSettings.Settings.SlideShowDir, Properties.Resources.CheckerDirSlideShow);
            CheckDir(iQSettings.Settings.AvatarDir, Properties.Resources.CheckerDirAvatars);
        }

        private void CheckDir(string dir, string message)
        {
            // An empty or null directory counts as not configured and is not reported.
            if (string.IsNullOrEmpty(dir))
            {
                return;
            }

            if (!System.IO.Directory.Exists(dir))
            {
                // The message resource receives the directory as {0}.
                Messages.Add(new CheckMessage(CheckMessage.SeverityType.Warning, 0, string.Format(message, dir)));
            }
        }

        private void CheckFile(string path, string message)
        {
            // An empty or null path counts as not configured and is not reported.
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            if (!System.IO.File.Exists(path))
            {
                // The message resource receives the path as {0}.
                Messages.Add(new CheckMessage(CheckMessage.SeverityType.Warning, 0, string.Format(message, path)));
            }
        }

        private void CheckDiskSpace()
        {

        }


        private void CheckSkin()
        {
            // When no skin directory is set, no skin check is done.
            if (!string.IsNullOrEmpty(SkinManager.Instance.SkinDir))
            {
                string fullPath = string.Empty;
                // Rooted skin paths are used as they are. Relative ones are looked up under
                // Data\IQ beside the executable, then three folders up. Example: with a startup
                // path of C:\App\bin\x86\Release, the second try is C:\App\Data\IQ\<skin>.
                if (System.IO.Path.IsPathRooted(SkinManager.Instance.SkinDir))
                {
                    fullPath = SkinManager.Instance.SkinDir;
                }
                else
                {
                    fullPath = string.Format("{0}\\Data\\IQ\\{1}",
                        System.Windows.Forms.Application.StartupPath,
                        SkinManager.Instance.SkinDir);
                    if (!System.IO.Directory.Exists(fullPath))
                    {
                        fullPath = string.Format("{0}\\..\\..\\..\\Data\\IQ\\{1}",
                        System.Windows.Forms.Application.StartupPath,
                        SkinManager.Instance.SkinDir);
                    }
                }
                // The Error names both the skin file and the directory as they were configured,
                // not the resolved path.
                if (!System.IO.Directory.Exists(fullPath))
                {
                    Messages.Add(new CheckMessage(
                        CheckMessage.SeverityType.Error, 0,
                        string.Format(Properties.Resources.CheckerInvalidSkinDir, SkinManager.Instance.SkinFile,
                            SkinManager.Instance.SkinDir)));
                }
            }
        }

        private void CheckBlobs()
        {
            IQLib.SlideStore store = QuizForm.SlideStore;
            // The validator walks the slide store through visit. Each result becomes an Error
            // carrying the validator's own slide value. This check has no try, so its exceptions
            // reach Check.
            IQLib.BlobValidator validator = new IQLib.BlobValidator(store.Storage, null, true);
            store.visit(validator);

            foreach (IQLib.BlobValidatorResult result in validator.Results)
            {
                Messages.Add(new CheckMessage(CheckMessage.SeverityType.Error, result.Slide, result.Message));
            }

        }


        private void CheckMediaFiles()
        {
            IQLib.SlideStore store = QuizForm.SlideStore;
            // When the store's CompatibleVideoRendering flag is set, every slide video whose path
            // is not AVI gets a Warning.
            bool qx3compatible = store.MetaData.CompatibleVideoRendering;
            foreach (IQLib.Slide slide in store.Slides)
            {
                if (slide.Video != null)
                {
                    if (qx3compatible && !IQLib.FileTypes.IsAvi(slide.Video.VideoPath))
                    {
                        Messages.Add(new CheckMessage(CheckMessage.SeverityType.Warning, slide.SlideNumber + 1,
                            Properties.Resources.CheckerNonAviInQX3CompatibleVideoMode));
                    }

                    // This is an if/else chain, so a video with Null storage gets only the
                    // null-video warning and is never tested for a missing link.
                    if (slide.Video.StorageType == IQLib.VideoItem.VideoStorageType.Null)
                    {
                        Messages.Add(new CheckMessage(CheckMessage.SeverityType.Warning, slide.SlideNumber + 1,
                            Properties.Resources.CheckerNullVideo));
                    }
                    else if (slide.Video.IsDangling(QuizForm.Instance.ExternalResourceDir))
                    {
                        Messages.Add(new CheckMessage(CheckMessage.SeverityType.Warning, slide.SlideNumber + 1,
                            string.Format(Properties.Resources.CheckerLinkedVideoNotFound, 
                            slide.Video.LinkedFile, slide.Video.VideoPath, _engine.ExternalResourceDir)));
                    }

                }
                // The sound is checked on its own, so one slide can report both a video warning
                // and a sound warning.
                if (slide.Sound != null && slide.Sound.IsDangling(QuizForm.Instance.ExternalResourceDir))
                {
                    Messages.Add(new CheckMessage(CheckMessage.SeverityType.Warning, slide.SlideNumber + 1,
                        string.Format(Properties.Resources.CheckerLinkedSoundNotFound, 
                        slide.Sound.LinkedFile, slide.Sound.SoundPath, _engine.ExternalResourceDir)));
                }
            }
        }

        private void CheckSpeech()
        {
            IQLib.SlideStore store = QuizForm.SlideStore;
            foreach (IQLib.Slide slide in store.Slides)
            {
                // Each slide with speech whose voice is not installed gets a Warning that names
                // the voice.
                if (slide.HasSpeech && !slide.Speech.CheckVoiceInstalled())
                {
                    Messages.Add(new CheckMessage(CheckMessage.SeverityType.Warning, slide.SlideNumber + 1,
                        string.Format(Properties.Resources.CheckerVoiceNotInstalled, slide.Speech.Voice)));
                }
            }
        }
    }
}
