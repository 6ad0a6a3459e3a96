/*
 * Loads quiz sound effects from disk into the Brume audio library by category, then plays, stops
 * and queries them by category or by name. Init fills the category-to-file-names map by scanning
 * fixed subfolders of a base directory and then the application data folder, adds a configured
 * countdown tune, and preloads the per-team buzzer wavs. Play picks a random file from a category,
 * and PlayTeamBuzz picks a buzzer by team name. The file names loaded in Init are recorded so
 * StopAllSounds can stop them all. Once Init has run with silent set to true, every playback, stop
 * and load member returns at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brume;

namespace torsaNix
{
    class SoundManager
    {
        /// <summary>
        /// Init assigns no directory to soundIdle or soundButtonHit, so those two never get an
        /// entry in _sounds, and Play, Count and IsPlaying treat them as empty.
        /// </summary>
        public enum SoundCategory
        {
            soundIdle = 0, soundCountDown = 1, soundTimeOut = 2, soundWrongAnswer = 3, soundCorrectAnswer = 4, soundScoreIncrease = 5, soundButtonHit = 6, soundTimerStart = 7, soundPlugins = 8
        }

        /// <summary>
        /// Maps each category to bare file names, not paths. A name can appear twice when the same
        /// file name exists in both scanned base folders, which doubles its chance in Play's random
        /// pick.
        /// </summary>
        Dictionary<SoundCategory, List<string>> _sounds;
        /// <summary>
        /// Subfolder names relative to _basedir whose files are loaded only as wavs.
        /// </summary>
        Dictionary<SoundCategory, string> _directoriesWav;
        /// <summary>
        /// Subfolder names relative to _basedir that are scanned for both mp3 and wav files, in the
        /// default folder and again in the application data folder.
        /// </summary>
        Dictionary<SoundCategory, string> _directoriesMp3;
        /// <summary>
        /// Every wav and music name loaded during Init, kept so StopAllSounds can stop each of them
        /// by name.
        /// </summary>
        List<string> _loadedWavs = new List<string>();
        List<string> _loadedMusics = new List<string>();
        /// <summary>
        /// Changes during Init: it first points at the default sound folder and later at the
        /// application data folder, and load reads whichever value is current.
        /// </summary>
        string _basedir = "";
        private bool _silent;
        Random _random = new Random();
        /// <summary>
        /// Caches the buzzer chosen for the first team missing from the team-to-buzzer map, so
        /// later unknown teams all share that one sound.
        /// </summary>
        string _randomBuzzSound = string.Empty;
 
        static SoundManager _instance;

        public bool Silent
        {
            get { return _silent; }
        }

        public static SoundManager Instance
        {
            get { return SoundManager._instance; }
        }

        /// <summary>
        /// Each construction replaces the static instance. Init relies on this because it loads
        /// through Instance, which is the most recently constructed manager.
        /// </summary>
        public SoundManager()
        {
            _instance = this;
        }

        /// <summary>
        /// When silent, the maps are never created and _sounds stays null; the public members check
        /// _silent before touching it.
        /// </summary>
        public void Init(bool silent)
        {
            _silent = silent;
            if (silent)
            {
                return;
            }

            _sounds = new Dictionary<SoundCategory, List<string>>();
            _directoriesWav = new Dictionary<SoundCategory, string>();
            _directoriesMp3 = new Dictionary<SoundCategory, string>();
            //try to load from old dir
            _basedir = System.Windows.Forms.Application.StartupPath + @"\..\..\..\Data\IQ\default\iqsounds";
            // The three-levels-up location is tried first; if it does not exist, a Data folder
            // beside the executable is used without checking whether it exists.
            if (!Directory.Exists(_basedir))
            {
                _basedir = System.Windows.Forms.Application.StartupPath + @"\Data\IQ\default\iqsounds";
            }
            _directoriesWav[SoundCategory.soundTimeOut] = "timeout";
            _directoriesWav[SoundCategory.soundScoreIncrease] = "scoreincrease";
            _directoriesWav[SoundCategory.soundTimerStart] = "timerstart";
            load(_directoriesWav, "*.wav", true);
            _directoriesMp3[SoundCategory.soundWrongAnswer] = "wronganswer";
            _directoriesMp3[SoundCategory.soundCorrectAnswer] = "correctanswer";
            _directoriesMp3[SoundCategory.soundCountDown] = "countdown";
            _directoriesMp3[SoundCategory.soundPlugins] = @"..\..\..\..\Plugins\Sounds";
            // The mp3 map is scanned twice, once per extension, so these folders may hold both
            // kinds; load decides music versus wav from the pattern string.
            load(_directoriesMp3, "*.mp3", true);
            load(_directoriesMp3, "*.wav", true);

            // The second pass looks only at the mp3-map folders under the application data folder,
            // and passes false so missing folders there are not logged.
            _basedir = iQSettings.Settings.AppDataFolder;
            load(_directoriesMp3, "*.mp3", false);
            load(_directoriesMp3, "*.wav", false);
            // A non-empty configured countdown tune takes over the countdown category, so it
            // becomes the only file Play can pick for that category.
            if (iQSettings.Settings.CountdownTune.Length>0)
            {
                BrumeFileManager.AddDirForSounds(Path.GetDirectoryName(iQSettings.Settings.CountdownTune));
                if (!this._sounds.ContainsKey(SoundCategory.soundCountDown))
                {
                    this._sounds[SoundCategory.soundCountDown] = new List<string>();
                }
                if (!this._sounds[SoundCategory.soundCountDown].Contains(iQSettings.Settings.CountdownTune))
                {
                    // The list is cleared before the single name is added. For example, if the
                    // scan found a.mp3 and b.mp3 and the tune is C:\x\tune.wav, the list ends up
                    // holding only tune.wav.
                    this._sounds[SoundCategory.soundCountDown].Clear();
                    var file = Path.GetFileName(iQSettings.Settings.CountdownTune);
                    this._sounds[SoundCategory.soundCountDown].Add(file);
                    // The extension comparison is exact and case-sensitive, so a file ending in
                    // .MP3 is loaded as a wav.
                    if (Path.GetExtension(file) == ".mp3")
                    {
                        BrumeFileManager.AddDirForMusics(Path.GetDirectoryName(iQSettings.Settings.CountdownTune));
                        Instance.LoadMusic(file, file, false, BrumeSoundParams.brumeOnce);
                        _loadedMusics.Add(file);
                    }
                    else
                    {
                        BrumeFileManager.AddDirForSounds(Path.GetDirectoryName(iQSettings.Settings.CountdownTune));
                        Instance.LoadWav(file, file);
                        _loadedWavs.Add(file);
                    }
                }
            }

            loadTeamBuzzSounds();
        }

        /// <summary>
        /// Only the bare file name is passed to Brume. The folder is registered with
        /// BrumeFileManager just before each file is loaded and removed right after, so each load
        /// sees only that folder plus whatever was registered elsewhere.
        /// </summary>
        private void load(Dictionary<SoundCategory, string> _directories, string extension, bool logIfNotFound)
        {
            foreach (KeyValuePair<SoundCategory, string> pair in _directories)
            {
                string dir = pair.Value;
                SoundCategory cat = pair.Key;
                dir = _basedir + @"\" + dir;
                if (Directory.Exists(dir))
                {
                    string[] files = Directory.GetFiles(dir, extension);
                    foreach (string singleFile in files)
                    {
                        String name = Path.GetFileName(singleFile);
                        // A correct or wrong answer file is skipped only when the settings map
                        // lists it with false; files missing from the map are still loaded.
                        if (cat == SoundCategory.soundCorrectAnswer)
                        {
                            if(iQSettings.Settings.CorrectSounds.ContainsKey(name) && !iQSettings.Settings.CorrectSounds[name])
                            {
                                continue;
                            }
                        }
                        if (cat == SoundCategory.soundWrongAnswer)
                        {
                            if (iQSettings.Settings.IncorrectSounds.ContainsKey(name) && !iQSettings.Settings.IncorrectSounds[name])
                            {
                                continue;
                            }
                        }

                        BrumeFileManager.AddDirForSounds(dir);
                        BrumeFileManager.AddDirForMusics(dir);
                        try
                        {
                            // Compares against the search pattern, not the file's own extension,
                            // so a file counts as music only during an *.mp3 pass.
                            if (extension == "*.mp3")
                            {
                                Instance.LoadMusic(name, name, false, BrumeSoundParams.brumeOnce);
                                _loadedMusics.Add(name);
                            }
                            else
                            {
                                Instance.LoadWav(name, name);
                                _loadedWavs.Add(name);
                            }

                            // A file is added to its category only after the Brume load succeeds,
                            // so a file that throws is logged and is never offered by Play or
                            // stopped by StopAllSounds.
                            if (!_sounds.ContainsKey(cat))
                            {
                                _sounds[cat] = new List<string>();
                            }
                            _sounds[cat].Add(name);
                        }
                        catch (System.Exception ex)
                        {
                            BrumeLog.error(this, string.Format("Error while loading file '{0}'", singleFile));
                            BrumeLog.error(this, ex.ToString());
                        }

                        BrumeFileManager.RemoveDirForSounds(dir);
                        BrumeFileManager.RemoveDirForMusics(dir);
                    }
                }
                else if (logIfNotFound)
                {
                    BrumeLog.info(this, string.Format("Sound directory not found '{0}'", dir));
                }
            }
        }

        /// <summary>
        /// Loads each non-empty buzzer file by bare name while both buzzer folders are registered,
        /// then unregisters them. Empty map values are skipped, and a failed load is only logged.
        /// </summary>
        private void loadTeamBuzzSounds()
        {
            foreach(KeyValuePair<string, string> pair in iQSettings.Settings.TeamToBuzzFileMap)
            {
                if(!string.IsNullOrEmpty(pair.Value))
                {
                    String name = Path.GetFileName(pair.Value);

                    BrumeFileManager.AddDirForSounds(iQSettings.Settings.ButtonHitSoundsDir);
                    BrumeFileManager.AddDirForSounds(iQSettings.Settings.UserBuzzerSoundsDir);
                    try
                    {
                        // Calls BrumeSound directly instead of the silent-checking wrapper; Init
                        // has already returned early when silent.
                        BrumeSound.LoadWav(name, name);
                        _loadedWavs.Add(name);
                    }
                    catch (System.Exception ex)
                    {
                        BrumeLog.error(this, string.Format("Error while loading file '{0}'", pair.Value));
                        BrumeLog.error(this, ex.ToString());
                    }

                    BrumeFileManager.RemoveDirForSounds(iQSettings.Settings.ButtonHitSoundsDir);
                    BrumeFileManager.RemoveDirForSounds(iQSettings.Settings.UserBuzzerSoundsDir);
                }
            }
        }

        public void PlayLoop(SoundCategory category)
        {
            if(_silent)
            {
                return;
            }
            Play(category, BrumeSoundParams.brumeLoop);
        }

        public void PlayOnce(SoundCategory category)
        {
            if(_silent)
            {
                return;
            }
            Play(category, BrumeSoundParams.brumeOnce);
        }

        /// <summary>
        /// Returns the Brume buffer of the started sound, or null when silent or when no sound
        /// could be chosen.
        /// </summary>
        public BrumeSoundBuffer PlayTeamBuzz(string teamName)
        {
            if(_silent)
            {
                return null;
            }
            string soundFile = string.Empty;
            if(!iQSettings.Settings.TeamToBuzzFileMap.ContainsKey(teamName))
            {
                // With three teams in the map, Next(0, 3) returns 0, 1 or 2. For 1, the loop stops
                // at the second value in the dictionary's enumeration order, caches it and plays
                // it.
                if(_randomBuzzSound==string.Empty && iQSettings.Settings.TeamToBuzzFileMap.Count>0)
                {
                    int randomIndex = _random.Next(0, iQSettings.Settings.TeamToBuzzFileMap.Count);
                    int index = 0;
                    foreach(string soundPath in iQSettings.Settings.TeamToBuzzFileMap.Values)
                    {
                        if(index==randomIndex)
                        {
                            _randomBuzzSound = soundPath;
                            soundFile = _randomBuzzSound;
                            break;
                        }
                        index++;
                    }
                }
                else
                {
                    // Also reached when the map is empty and nothing is cached yet; soundFile then
                    // stays empty and the method returns null below.
                    soundFile = _randomBuzzSound;
                }
            }
            else
            {
                // Plays the map value as stored, which is the same string that loadTeamBuzzSounds
                // reduced to a file name before loading.
                soundFile = iQSettings.Settings.TeamToBuzzFileMap[teamName];
            }
            
            if(soundFile==string.Empty)
            {
                return null;
            }
            // Rewinding first makes a repeated buzz start from the beginning instead of resuming a
            // partly played buffer.
            BrumeSound.RewindWav(soundFile);
            return BrumeSound.PlayWav(soundFile, BrumeSoundParams.brumeOnce);                
        }

        /// <summary>
        /// Picks one file uniformly at random from the category. Missing or empty categories do
        /// nothing, and any Brume exception is logged and not rethrown.
        /// </summary>
        public void Play(SoundCategory category, BrumeSoundParams param)
        {
            if(_silent)
            {
                return;
            }
            try
            {
                if (_sounds.ContainsKey(category))
                {
                    var sounds = _sounds[category];
                    if (sounds.Count > 0)
                    {
                        var selectedSong = sounds[_random.Next(0, sounds.Count)];

                        // A substring test, so any name containing .mp3 anywhere is treated as
                        // music. Music is reloaded with autorun set to true so it starts playing,
                        // while wavs are rewound and played.
                        if (selectedSong.Contains(".mp3"))
                        {
                            BrumeSound.ReloadMusic(selectedSong, selectedSong, true, param);
                        }
                        else
                        {
                            BrumeSound.RewindWav(selectedSong);
                            BrumeSound.PlayWav(selectedSong, param);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                BrumeLog.error(this, e.ToString());
            }
        }

        /// <summary>
        /// Returns 0 when silent or when the category has no entry, so callers can check for
        /// available sounds before calling Play.
        /// </summary>
        public int Count(SoundCategory category)
        {
            if(!_silent && _sounds.ContainsKey(category))
            {
                return _sounds[category].Count;
            }
            return 0;
        }

        /// <summary>
        /// Always plays the first score-increase file, not a random one, and loops it; the returned
        /// buffer lets the caller stop it later.
        /// </summary>
        public BrumeSoundBuffer ScoreIncrease()
        {
            if(_silent)
            {
                return null;
            }
            if(!_sounds.ContainsKey(SoundCategory.soundScoreIncrease))
            {
                return null;
            }
            var sounds = _sounds[SoundCategory.soundScoreIncrease][0];
            if(sounds==string.Empty)
            {
                return null;
            }
            BrumeSound.RewindWav(sounds);
            return BrumeSound.PlayWav(sounds, BrumeSoundParams.brumeLoop);
        }

        /// <summary>
        /// Restarts are locked while every recorded music and wav is stopped, and the finally block
        /// unlocks them even when a stop throws and the error is logged.
        /// </summary>
        public void StopAllSounds()
        {
            if(_silent)
            {
                return;
            }
            try
            {
                BrumeSound.LockRestart();

                foreach (string music in _loadedMusics)
                {
                    BrumeSound.StopMusic(music);
                }
                foreach (string wav in _loadedWavs)
                {
                    BrumeSound.StopWavPool(wav);
                }
            }
            catch (System.Exception e)
            {
                BrumeLog.error(this, e.ToString());
            }
            finally
            {
                BrumeSound.UnlockRestart();
            }
        }

        /// <summary>
        /// From here on, the wrappers pass calls straight to BrumeSound unless the manager is
        /// silent; they return without doing anything when silent and do not record names in the
        /// loaded lists.
        /// </summary>
        public void LoadWav(string name, string file)
        {
            if(_silent)
            {
                return;
            }
            BrumeSound.LoadWav(name, file);
        }

        public void RewindWav(string name)
        {
            if(_silent)
            {
                return;
            }
            BrumeSound.RewindWav(name);
        }

        public void PlayWav(string name, BrumeSoundParams soundParams) 
        {
            if(_silent)
            {
                return;
            }
            BrumeSound.PlayWav(name, soundParams);
        }

        public void StopWav(string name)
        {
            if(_silent)
            {
                return;
            }
            BrumeSound.StopWavPool(name);
        }

        public void StopAllWav()
        {
            if(_silent)
            {
                return;
            }
            BrumeSound.StopAllWav();
        }

        public void UnloadWav(string name)
        {
            if(_silent)
            {
                return;
            }
            BrumeSound.UnloadWav(name);
        }

        internal void UnloadAllWav()
        {
            if(_silent)
            {
                return;
            }
            BrumeSound.UnloadAllWav();
        }

        internal void UnloadAllMusic()
        {
            if(_silent)
            {
                return;
            }
            BrumeSound.UnloadAllMusic();
        }

        internal void StopAllMusic()
        {
            if(_silent)
            {
                return;
            }
            BrumeSound.StopAllMusic();
        }

        internal void LoadMusic(string musicName, string fileName, bool autorun, BrumeSoundParams brumeSoundParams)
        {
            if(_silent)
            {
                return;
            }
            BrumeSound.LoadMusic(musicName, fileName, autorun, brumeSoundParams);
        }
        internal void UnloadMusic(string music)
        {
            if(_silent)
            {
                return;
            }
            BrumeSound.UnloadMusic(music);
        }

        internal void SetMusicVolume(string music, int volume)
        {
            if(_silent)
            {
                return;
            }
            BrumeSound.SetMusicVolume(music, volume);
        }

        internal void PlayMusic(string music)
        {
            if(_silent)
            {
                return;
            }
            BrumeSound.PlayMusic(music);
        }

        internal void StopMusic(string music)
        {
            if(_silent)
            {
                return;
            }
            BrumeSound.StopMusic(music);
        }

        /// <summary>
        /// Checks each file in the category with the name-based overload below, which asks Brume
        /// for the music state, and returns true on the first match.
        /// </summary>
        internal bool IsPlaying(SoundCategory category)
        {
            if(_silent || !_sounds.ContainsKey(category))
            {
                return false;
            }
            var sounds = _sounds[category];
            foreach(var sound in sounds)
            {
                if(IsPlaying(sound))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Does not check _silent itself; the category overload above checks it before calling this
        /// one.
        /// </summary>
        internal bool IsPlaying(string music)
        {
            return BrumeSound.GetMusicState(music) == BrumeSoundParams.brumePlay;
        }
    }
}
