/*
 * Keeps the quiz's global settings in static fields and writes them to or reads them from a
 * BinaryFormatter settings file. Load reads the fields in a fixed order, and the version string
 * written first decides which of the later fields are present. When the file is missing or cannot
 * be read, Load falls back to InitWithDefaults, and afterwards it makes sure a current
 * configuration is recorded. Save writes the same fields in the same order. A small XML file
 * records which configuration file is current, and Activate copies that file over the default
 * settings file. Team data lives in parallel StringCollections indexed by team position.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Reflection;
using BuzzerHAL;
using System.Xml;

namespace iQSettings
{
    /// <summary>
    /// Every member is static, so the whole process shares one set of settings. A change made by
    /// any caller is seen everywhere and is written by the next Save.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// This is only the file name. DefaultSettingsFile joins it with the application data
        /// folder, and Load uses it for the copy placed next to the executable.
        /// </summary>
        private const string settingsFile = "quizshow.settings";

		/// <summary>
		/// _avatars, _teamNames, _teamActive and _groups are parallel lists. Entry i of each
		/// describes team i. AddTeam appends to all four, and RemoveTeam removes the same index
		/// from each, so they must stay the same length.
		/// </summary>
		private static StringCollection _avatars = new StringCollection();
		private static StringCollection _scores = new StringCollection();
		private static StringCollection _teamNames = new StringCollection();
		private static StringCollection _teamActive = new StringCollection();
        /// <summary>
        /// Filled lazily by NameFromKeyPadId from KeypadString, and emptied by Load so the next
        /// lookup parses the string again.
        /// </summary>
        private static StringCollection _keyPadIds = new StringCollection();  // This is a list of the actives keypads as given on the setup page, NOT stored in settings file
        /// <summary>
        /// Each entry can hold several group names separated by commas; RemoveGroup takes one name
        /// out of such a list.
        /// </summary>
        private static StringCollection _groups = new StringCollection();  // Numbers of the group this team is assigned to

        private static string _avatarDir = string.Empty;
		private static string _slideShowDir = string.Empty;
		private static string _startTune = string.Empty;
        private static string _countdownTune = string.Empty;
        private static string _endTune = string.Empty;
        private static string _backgroundTune = string.Empty;
		private static string _welcomeMovie = string.Empty;
        private static string _scoreFileDir = string.Empty;
        private static string _language = string.Empty;

        /// <summary>
        /// These two maps are inverses of each other. RemoveTeam deletes the team's entry here but
        /// keeps the sound file in _buzzFileToTeamMap with an empty team name, so the file stays
        /// known as unassigned.
        /// </summary>
        private static Dictionary<string, string> _teamToBuzzFileMap = new Dictionary<string, string>();
        private static Dictionary<string, string> _buzzFileToTeamMap = new Dictionary<string, string>();
        /// <summary>
        /// Maps a sound file name to whether it is one of the built-in default sounds, as decided
        /// by LoadCorrectSounds and LoadIncorrectSounds.
        /// </summary>
        private static Dictionary<string, bool> _correctSounds = new Dictionary<string, bool>();
        private static Dictionary<string, bool> _incorrectSounds = new Dictionary<string, bool>();
        private static string _correctSoundsDir = string.Empty;
        private static string _incorrectSoundsDir = string.Empty;
        private static string _buttonHitSoundsDir = string.Empty;

        private static string _logo = string.Empty;

		private static bool _useBuzzerGroups = false;
		private static bool _autoAdvanceCarrousel = false;
		private static bool _autoShowTopThree = true;
        private static bool _showQuizCountdown = true;
        private static bool _anonymousTeams = false;
        private static bool _useRemoteControl = false;
        private static bool _fullscreenSlides = false;

        private static bool _autoRestart = false;
        private static int _autoRestartDelay = 15;

		/// <summary>
		/// The number of teams, active flags, scores and avatars that InitWithDefaults creates for
		/// a fresh configuration.
		/// </summary>
		private static int _initNumPlayers = 8;
		private static ScreenResolution _screenMode = ScreenResolution.sm1024x768;
        private static WindowMode _windowMode = WindowMode.FullscreenWindowed;
        private static string _monitor = string.Empty;
        private static string _titleTop = string.Empty;
        private static string _titleBottom = string.Empty;

        /// <summary>
        /// The path that Save writes to. Load sets it to the file it was given, or to the copied
        /// file when a new one is made.
        /// </summary>
        private static string _settingsFile = "";
        private static Device _buzzerSystem = Device.None;
		
		/// <summary>
		/// Parsed by GetDeviceIdsNumeric, so "1-50" means keypads 1 through 50.
		/// </summary>
		private static string _keypadString = "1-50";
		private static int	_channel		= 1;

        private static bool _noBuzzerSound = false;
        private static bool _showKlappertjes = false;
        private static bool _noInfoPanelOnBuzz = false;
        private static bool _showCorrectAnswer = true;

        private static bool _randomizeQuestions = false;
        private static int _randomizationPercentage = 100;
        private static bool _showQuizmasterHelp = false;

        private static bool _showDirector = false;

        private static bool _autoAdvance = false;
        private static int _autoAdvanceDelay = 1;
        private static bool _autoRegisterKeypads = false;
        private static bool _fastestFingerMulti = false;
        private static WifiAvoidanceEnum _wifiAvoidance = WifiAvoidanceEnum.None;

        // toegevoegd voor Ultimate
        private static bool _overrideEndOfQuestionActions = false;
        /// <summary>
        /// Filled with the default steps by LoadEndOfQuestionActions whenever the
        /// EndofQuestionActions getter finds it empty.
        /// </summary>
        private static List<EndOfQuestionAction> _endofQuestionActions = new List<EndOfQuestionAction>();
        private static bool _showCorrectAnswerInResponseChart = true;
        private static bool _keepTimerRunning = false;

        /// <summary>
        /// The aliases share numbers with the first three members: AcceptFirstOnly is 0,
        /// AcceptAllAndSum is 1 and AcceptAllAndAverage is 2. A value stored under one name
        /// therefore reads back as the same member under any of its names. The members full (3) and
        /// WAGER (4) carry on after them.
        /// </summary>
        public enum GroupedKeypadsVotingModeType
        {
            AcceptFirstOnly,               // This is pre 4.0 behaviour
            AcceptAllAndSum,
            AcceptAllAndAverage,
            // Names setup and the quiz use: equal to the modes above where they mean the same,
            // appended where they are new
            FirstOnly = AcceptFirstOnly,
            ModeGroupCommitWhenAllHaveVoted = AcceptFirstOnly,
            CoordinatedVotes = AcceptFirstOnly,
            AcceptAllAndAvarage = AcceptAllAndAverage,
            ModeAverageAllVotes = AcceptAllAndAverage,
            full = 3,
            WAGER = 4
        };

        /// <summary>
        /// GroupLockout is 0 and GroupNoLockout is 1. Each alias equals one of these two, so only
        /// two distinct values can be stored.
        /// </summary>
        public enum GroupedKeypadsFastestFingerModeType
        {
            GroupLockout,            // If team "A" answers, all devices that have team "A" are locked out
            GroupNoLockout,      // Only lock out the device that answered, no lockout by group
            LockoutOtherKeypadsInGroup = GroupLockout,
            CoordinatedAnswers = GroupLockout,
            NoLockout = GroupNoLockout
        } ;

        /// <summary>
        /// Both modes are written by Save, read back only for files whose version build is above 6,
        /// and reset to these same values by InitWithDefaults.
        /// </summary>
        private static GroupedKeypadsVotingModeType _groupedKeypadsVotingMode = GroupedKeypadsVotingModeType.AcceptAllAndSum;   // see enum above
        private static GroupedKeypadsFastestFingerModeType _groupedKeypadsFastestFingerMode = GroupedKeypadsFastestFingerModeType.GroupLockout;   // see enum above
        public static GroupedKeypadsVotingModeType GroupedKeypadsVotingMode
        {
            get { return _groupedKeypadsVotingMode; }
            set { _groupedKeypadsVotingMode = value; }
        }
        public static GroupedKeypadsFastestFingerModeType GroupedKeypadsFastestFingerMode
        {
            get { return _groupedKeypadsFastestFingerMode; }
            set { _groupedKeypadsFastestFingerMode = value; }
        }

        public static bool OverrideEndofQuestionActions
        {
            get
            {
                return _overrideEndOfQuestionActions;
            }
            set
            {
                _overrideEndOfQuestionActions = value;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers change the steps in place. An empty list,
        /// whether never loaded or loaded empty from a file, is replaced by the default steps on
        /// the next read.
        /// </summary>
        public static List<EndOfQuestionAction> EndofQuestionActions
        {
            get
            {
                if (_endofQuestionActions.Count == 0)
                {
                    LoadEndOfQuestionActions();
                }
                return _endofQuestionActions;
            }
        }

        public static string DefaultSettingsFileName
        {
            get
            {
                return settingsFile;
            }
        }

        public static string SettingsFile
        {
            get { return _settingsFile; }
            set { _settingsFile = value; }
        }

        /// <summary>
        /// We store all of our backup configurations in 
        /// this folder.  We use a method for this so that 
        /// we can programmatically try to create the folder
        /// if it does not already exist.
        /// </summary>
        public static string AppDataFolder
        {
            // Creates the folder the first time it is read. Every other folder and file property
            // below builds on it, so using any of them makes sure the base folder exists.
            get
            {
                string result = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QuizXpress");
                if (!Directory.Exists(result))
                {
                    Directory.CreateDirectory(result);
                }
                return result;
            }
        }

        /// <summary>
        /// Like the two getters below, this creates its subfolder under the application data folder
        /// on demand and returns the full path.
        /// </summary>
        public static string UserBuzzerSoundsDir
        {
            get
            {
                string buzzerSoundsDir = Path.Combine(AppDataFolder, "buttonhit");
                if (!Directory.Exists(buzzerSoundsDir))
                {
                    Directory.CreateDirectory(buzzerSoundsDir);
                }
                return buzzerSoundsDir;
            }
        }

        public static string UserCorrectSoundsDir
        {
            get
            {
                string correctSoundsDir = Path.Combine(AppDataFolder, "correctanswer");
                if (!Directory.Exists(correctSoundsDir))
                {
                    Directory.CreateDirectory(correctSoundsDir);
                }
                return Path.Combine(AppDataFolder, "correctanswer");
            }
        }

        public static string UserIncorrectSoundsDir
        {
            get
            {
                string incorrectSoundsDir = Path.Combine(AppDataFolder, "wronganswer");
                if (!Directory.Exists(incorrectSoundsDir))
                {
                    Directory.CreateDirectory(incorrectSoundsDir);
                }
                return incorrectSoundsDir;
            }
        }


        /// <summary>
        /// setup.log lives in this folder; LogMessage and LogException append to it.
        /// </summary>
        public static string LogFolder
        {
            get
            {
                string result = Path.Combine(AppDataFolder, "Logfiles");
                if (!Directory.Exists(result))
                {
                    Directory.CreateDirectory(result);
                }
                return result;
            }
        }

        /// <summary>
        /// Points into the same folder as AppDataFolder but does not create it. Activate and
        /// CloneDefaultConfig read and replace this file.
        /// </summary>
        public static string DefaultSettingsFile
        {
            get
            {
                string application_data_path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QuizXpress", DefaultSettingsFileName);
                return application_data_path;
            }
        }

        public static string LogFile
        {
            get
            {
                string logfile = Path.Combine(LogFolder, "setup.log");
                return logfile;
            }
        }

        public static string StartTune
        {
            get { return _startTune; }
            set { _startTune = value; }
        }

        public static string EndTune
        {
            get { return _endTune; }
            set { _endTune = value; }
        }

        public static string BackgroundTune
        {
            get { return _backgroundTune; }
            set { _backgroundTune = value; }
        }

        /// <summary>
        /// Kept private; Load sets it from the current UI culture and from the file, and Save
        /// writes it.
        /// </summary>
        private static string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        public static string CountdownTune
        {
            get { return _countdownTune; }
            set { _countdownTune = value; }
        }

        public static string Logo
        {
            get { return _logo; }
            set { _logo = value; }
        }

        public static string AvatarDir
        {
            get { return _avatarDir; }
            set { _avatarDir = value; }
        }

        public static string SlideShowDir
        {
            get { return _slideShowDir; }
            set { _slideShowDir = value; }
        }

        public static StringCollection Avatars
        {
            get { return _avatars; }
            set { _avatars = value; }
        }

        public static StringCollection Groups
        {
            get { return _groups; }
            set { _groups = value; }
        }

        public static string CorrectSoundsDir
        {
            get { return _correctSoundsDir; }
            set { _correctSoundsDir = value; }
        }

        public static string IncorrectSoundsDir
        {
            get { return _incorrectSoundsDir; }
            set { _incorrectSoundsDir = value; }
        }

        public static string ButtonHitSoundsDir
        {
            get { return _buttonHitSoundsDir; }
            set { _buttonHitSoundsDir = value; }
        }

        public static StringCollection Scores
        {
            get { return _scores; }
            set { _scores = value; }
        }

        public static Dictionary<string, bool> CorrectSounds
        {
            get { return _correctSounds; }
            set { _correctSounds = value; }
        }

        public static Dictionary<string, bool> IncorrectSounds
        {
            get { return _incorrectSounds; }
            set { _incorrectSounds = value; }
        }
        
        public static Dictionary<string, string> TeamToBuzzFileMap
        {
            get { return _teamToBuzzFileMap; }
            set { _teamToBuzzFileMap = value; }
        }
        
        public static Dictionary<string, string> BuzzFileToTeamMap
        {
            get { return _buzzFileToTeamMap; }
            set { _buzzFileToTeamMap = value; }
        }

        public static Device BuzzerSystem
        {
            get { return _buzzerSystem; }
            set { _buzzerSystem = value; }
        }

        public static string KeypadString
        {
            get { return _keypadString; }
            set { _keypadString = value; }
        }

        public static int Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        public static string WelcomeMovie
        {
            get { return _welcomeMovie; }
            set { _welcomeMovie = value; }
        }

        /// <summary>
        /// Counted on every read, not stored. With duplicate team names, IsTeamActive finds the
        /// first one, so every copy of the name counts with the first copy's flag.
        /// </summary>
        public static int NumPlayers
        {
            get { 
                int numActive = 0;
                foreach (string team in _teamNames)
                {
                    if (IsTeamActive(team))
                        numActive++;
                }
                return numActive;
            }
        }

        public static StringCollection TeamNames
        {
            get { return _teamNames; }
            set { _teamNames = value; }
        }

        public static StringCollection TeamActive
        {
            get { return _teamActive; }
            set { _teamActive = value; }
        }

        public static ScreenResolution ScreenMode
        {
            get { return _screenMode; }
            set { _screenMode = value; }
        }

        public static WindowMode ScreenModeWindow
        {
            get { return _windowMode; }
            set { _windowMode = value; }
        }

        public static string Monitor
        {
            get { return _monitor; }
            set { _monitor = value; }
        }

        public static string TitleTop
        {
            get { return _titleTop; }
            set { _titleTop = value; }
        }

        public static string TitleBottom
        {
            get { return _titleBottom; }
            set { _titleBottom = value; }
        }

        public static bool AutoAdvanceCarrousel
        {
            get { return _autoAdvanceCarrousel; }
            set { _autoAdvanceCarrousel = value; }
        }

        public static bool AutoShowTopThree
        {
            get { return _autoShowTopThree; }
            set { _autoShowTopThree = value; }
        }

        public static bool ShowQuizCountdown
        {
            get { return _showQuizCountdown; }
            set { _showQuizCountdown = value; }
        }

        public static bool AnonymousTeams
        {
            get { return _anonymousTeams; }
            set { _anonymousTeams = value; }
        }

        public static bool AutoRestart
        {
            get { return _autoRestart; }
            set { _autoRestart = value; }
        }

        public static int AutoRestartDelay
        {
            get { return _autoRestartDelay; }
            set { _autoRestartDelay = value; }
        }

        /// <summary>
        /// Always built from the ApplicationData folder on each read. It does not return the
        /// _scoreFileDir field that Load and Save carry.
        /// </summary>
        public static string ScoreFileDir
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QuizXpress", "Scores");
            }
        }

        /// <summary>
        /// An unknown team gives false. The flag is compared in lower case, so "True" and "true"
        /// both count as active. The lookup assumes _teamActive is at least as long as _teamNames.
        /// </summary>
        public static bool IsTeamActive(string team)
        {
            int index = _teamNames.IndexOf(team);

            if (index < 0)
            {
                return false;
            }
            return _teamActive[index].ToLower() == "true";
        }

		/// <summary>
		/// No setter is exposed; the value comes only from Load.
		/// </summary>
		public static bool UseBuzzerGroups()
		{
			return _useBuzzerGroups;
		}

        public static bool NoBuzzerSound
        {
            get { return _noBuzzerSound; }
            set { _noBuzzerSound = value; }
        }

        public static bool ShowKlappertjes
        {
            get { return _showKlappertjes; }
            set { _showKlappertjes = value; }
        }

        public static bool NoInfoPanelOnBuzz
        {
            get { return _noInfoPanelOnBuzz; }
            set { _noInfoPanelOnBuzz = value; }
        }

        public static bool UseRemoteControl
        {
            get { return _useRemoteControl; }
            set { _useRemoteControl = value; }
        }

        public static bool FullscreenSlides
        {
            get { return _fullscreenSlides; }
            set { _fullscreenSlides = value; }
        }

        public static bool ShowCorrectAnswer
        {
            get { return _showCorrectAnswer; }
            set { _showCorrectAnswer = value; }
        }

        public static bool RandomizeQuestions
        {
            get { return _randomizeQuestions; }
            set { _randomizeQuestions = value; }
        }

        public static bool ShowQuizMasterHelp
        {
            get { return _showQuizmasterHelp; }
            set { _showQuizmasterHelp = value; }
        }

        public static bool ShowDirector
        {
            get { return _showDirector; }
            set { _showDirector = value; }
        }

        public static int RandomizationPercentage
        {
            get { return _randomizationPercentage; }
            set { _randomizationPercentage = value; }
        }

        public static bool AutoAdvance
        {
            get { return _autoAdvance; }
            set { _autoAdvance = value; }
        }

        public static bool AutoRegisterKeypads
        {
            get { return _autoRegisterKeypads; }
            set { _autoRegisterKeypads = value; }
        }

        public static bool ShowCorrectAnswerInResponseChart
        {
            get { return _showCorrectAnswerInResponseChart; }
            set { _showCorrectAnswerInResponseChart = value; }
        }

        public static bool KeepTimerRunning
        {
            get { return _keepTimerRunning;  }
            set { _keepTimerRunning = value;  }
        }

        public static bool FastestFingerMulti
        {
            get { return _fastestFingerMulti; }
            set { _fastestFingerMulti = value; }
        }

        public static int AutoAdvanceDelay
        {
            get { return _autoAdvanceDelay; }
            set { _autoAdvanceDelay = value; }
        }

        public static WifiAvoidanceEnum WifiAvoidance
        {
            get { return _wifiAvoidance; }
            set { _wifiAvoidance = value; }
        }

        /// <summary>
        /// Used as the prefix of the default team names, so InitWithDefaults names them "Team 1",
        /// "Team 2" and so on.
        /// </summary>
        private static string _teamTextString = "Team";
        public static string TeamTextString
        {
            get { return _teamTextString; }
            set { _teamTextString = value;  }
        }


		/// <summary>
		/// Only the first team with this name is removed. The entries at the same index in the
		/// names, active flags and avatars go with it, and the groups entry is removed only when
		/// the list reaches that far. _scores is not changed.
		/// </summary>
		public static void RemoveTeam(string team)
		{
			// Remove a team from the list of names/groups
			int index = _teamNames.IndexOf(team);
			if( index >= 0)
			{
				_teamNames.RemoveAt(index);
                _teamActive.RemoveAt(index);
				_avatars.RemoveAt(index);
				if( _groups.Count > index)
					_groups.RemoveAt(index);

                // Get rid of any buzz file mapping
                if( _teamToBuzzFileMap.ContainsKey(team))
                {
                    string buzzFile = _teamToBuzzFileMap[team];
                    _teamToBuzzFileMap.Remove(team);
                    // The reverse entry is kept but blanked, so the sound stays listed with no
                    // team assigned.
                    _buzzFileToTeamMap[buzzFile] = "";
                }
			}
		}

		/// <summary>
		/// index must be a valid position in _groups. The substring test is only a quick filter:
		/// with "12,3" and group "1" it passes, yet no part trims to "1", so nothing is removed.
		/// With " 1, 2,3" and group "2", the parts " 1"," 2","3" lose " 2", which gives " 1,3".
		/// </summary>
		public static void RemoveGroup(int index, string group)
		{
			// Remove a team from the group of the given index
			string s = _groups[index];
			if( s.Contains(group))
			{
				List<string> parts = new List<string>(s.Split(','));
				parts.RemoveAll(delegate(string p) { return p.Trim() == group.Trim(); });
				s = string.Join(",", parts.ToArray());
				// Empty parts such as the one in "1,,3" leave doubled commas after the join; this
				// and the edge trimming below collapse them into a plain list.
				s = s.Replace(",,", ",");
				if( s.Length > 0)
				{
					char c0 = s[0];
					if( c0.ToString() == ",")
						s = s.Remove(0,1);
					if( s[s.Length-1].ToString() == ",")
						s = s.Remove(s.Length-1, 1);
				}
			}
			_groups[index] = s;
		}
		
		/// <summary>
		/// Replaces the team's whole group list with the given string, at the first matching name.
		/// An unknown team is ignored.
		/// </summary>
		public static void SetGroup(string team, string group)
		{
			if( _teamNames.Contains(team))
			{
				_groups[_teamNames.IndexOf(team)] = group;
			}
		}

		/// <summary>
		/// Duplicate names are allowed and new teams start active. _scores is not extended here, so
		/// it can be shorter than the team lists.
		/// </summary>
		public static void AddTeam( string team, string avatar)
		{
			//  Add a team name and bitmap to the list
			_teamNames.Add(team);
			_teamActive.Add("True");
			_avatars.Add(avatar);
			_groups.Add("");
		}

		/// <summary>
		/// The same as the overload above, but the team starts in the given group list instead of
		/// none.
		/// </summary>
		public static void AddTeam( string team, string avatar, string group)
		{
			//  Add a team name and bitmap to the list
			_teamNames.Add(team);
			_teamActive.Add("True");
			_avatars.Add(avatar);
			_groups.Add(group);
		}

        /// <summary>
        /// Returns -1 for anything that is not a 16-bit integer, so values above 32767 and range
        /// tokens such as "5-8" both come back as -1. A literal "0" returns 0.
        /// </summary>
        private static short GetShort(string str)
        {
            short shorter;
            if (Int16.TryParse(str, out shorter))
                return shorter;
            else
                return -1;
        }

        /// <summary>
        /// Get the numeric list of all keypads from the string in keypadString
        /// </summary>
        /// <returns>List<int> of all the device ids</returns>
        public static List<int> GetDeviceIdsNumeric(string keypadString)
        {
            List<int> result = new List<int>();

            // First create our 'expanded' ranges.  If the string
            // contained a range of values such as 1-4 we will
            // expand this into 1,2,3,4
            string[] tokens = keypadString.Split(new char[] { ',' });
            // Example "1,5-8,10". The token "1" parses as 1. The token "5-8" fails the number
            // parse, splits into 5 and 8, and adds 5 to 8. "10" adds 10, which gives 1,5,6,7,8,10.
            // Duplicates and input order are kept. A token of 0 or below, a reversed range such as
            // "8-5", or a token with a negative number adds nothing.
            foreach (string str in tokens)
            {
                // Can this be parsed as a number?
                short testShort = GetShort(str);
                if (testShort > 0)
                {
                    int testInt = 1;
                    if (int.TryParse(str, out testInt))
                        result.Add(testInt);
                }
                else
                {
                    string[] subtokens = str.Split(new char[] { '-' });
                    if (subtokens.Length == 2)
                    {
                        short first = GetShort(subtokens[0]);
                        short last = GetShort(subtokens[1]);
                        if (first > 0 && last > 0)
                        {
                            for (short newtag = first; newtag <= last; newtag++)
                                result.Add(newtag);
                        }
                    }
                }
            };
            return result;
        }

        /// <summary>
        /// Converts a keypad string such as 1,5-8,10 to a StringCollection containing
        /// 1,5,6,7,8,10 in string form
        /// </summary>
        public static StringCollection GetDeviceIds(string keypadString)
        {
            // Has the same order and duplicates as GetDeviceIdsNumeric; only the numbers are
            // turned into strings.
            StringCollection keyPads = new StringCollection();
            List<int> kps = GetDeviceIdsNumeric(keypadString);
            kps.ForEach(delegate(int kp)
            {
                keyPads.Add(kp.ToString());
            });
            return keyPads;
        }

        /// <summary>
        /// Takes the keypadID and returns the team that it is registered to, if any.
        /// </summary>
        /// <param name="keyPadId"></param>
        /// <returns></returns>
        public static string NameFromKeyPadId(string keyPadId, string teamResString)
        {
            // For these two buzzer systems with anonymous teams, the name never comes from the
            // team list, so the result is the prefix followed by the keypad id.
            if (_buzzerSystem == Device.iGroup || _buzzerSystem == Device.iVote)
            {
                if (_anonymousTeams)
                {
                    return teamResString + " " + keyPadId;
                }
            }

            // Cached after the first use, so a change to KeypadString takes effect only after Load
            // clears the cache. A string that yields no keypads is parsed again on every call.
            if (_keyPadIds.Count == 0)
            {
                _keyPadIds = GetDeviceIds(KeypadString);
            }

            try
            {
                // A keypad's position in the keypad list selects the team at the same position.
                // With KeypadString "3-5", keypad "4" is at position 1 and gets _teamNames[1]. A
                // keypad with no team at its position, such as "7" here, gets the prefix followed
                // by "7".
                int pos = _keyPadIds.IndexOf(keyPadId);
                if (pos >= 0 && pos < _teamNames.Count)
                {
                    return _teamNames[pos];
                }
            }
            catch (Exception) { };
            return teamResString + " " + keyPadId;
        }

        /// <summary>
        /// Saves all the settings
        /// </summary>
        public static void Save()
        {
            // FileMode.Create below truncates any existing file, so the file always holds exactly
            // the fields written here.
            string dirName = Path.GetDirectoryName(_settingsFile);
            Directory.CreateDirectory(dirName);
            
            FileStream f = new
            FileStream(_settingsFile, FileMode.Create);

            // The version string goes first because Load parses it to decide which of the later
            // fields exist. The field order here must match the read order in Load exactly, and a
            // new field must be added at the end with a matching version gate there.
            BinaryFormatter b = new BinaryFormatter();

            // New since 3.4.2
            b.Serialize(f, "3.4.12");
            b.Serialize(f, _avatars);
            b.Serialize(f, _scores);
            b.Serialize(f, _teamNames);
            b.Serialize(f, _teamActive);
            b.Serialize(f, _titleTop);
            b.Serialize(f, _titleBottom);
            b.Serialize(f, _screenMode);
            b.Serialize(f, _avatarDir);
            b.Serialize(f, _slideShowDir);
            // The actual output directory for the score file is not stored...
            b.Serialize(f, _startTune);     
            b.Serialize(f, _endTune);       // Was not saved pre 3.4.2
            b.Serialize(f, _correctSounds);
            b.Serialize(f, _incorrectSounds);
            b.Serialize(f, _buzzFileToTeamMap);
            b.Serialize(f, _teamToBuzzFileMap);
            b.Serialize(f, _logo);
            b.Serialize(f, _useBuzzerGroups);
            b.Serialize(f, _autoAdvanceCarrousel);
            
            // These are new since V3.4.2
            b.Serialize(f, _buzzerSystem);
            b.Serialize(f, _keypadString);
            // Welcome movie was not saved before V3.4.2, but it is now...
            b.Serialize(f, _welcomeMovie);
            b.Serialize(f, _autoShowTopThree);
            b.Serialize(f, _scoreFileDir);

            // The following changed since 3.4.3
            // The group also changed from 4-5 to 6, when anon was moved down 
            b.Serialize(f, _channel);                       // 4
            b.Serialize(f, _showQuizCountdown);             // 5

            b.Serialize(f, _noBuzzerSound);                 // 6       
            b.Serialize(f, _showKlappertjes);               // 7
            
            b.Serialize(f, _anonymousTeams);                // 8       In version 3.4.3 this ends up in the slot that _noBuzzerSound used to be
            b.Serialize(f, _countdownTune);                 // 9
            b.Serialize(f, _language);                      // 10

            // New in v3.4.5
            b.Serialize(f, _noInfoPanelOnBuzz);             // 11
            b.Serialize(f, _useRemoteControl);              // 12
            b.Serialize(f, _fullscreenSlides);              // 17

            // New in v3.4.10
            b.Serialize(f, _showCorrectAnswer);             // 18

            // New in Ultimate
            b.Serialize(f, _windowMode);                    // 17
            b.Serialize(f, _monitor);                       // 18

            // New in version 4.1
            b.Serialize(f, _wifiAvoidance);                 // 19
            b.Serialize(f, _randomizeQuestions);            // 20
            b.Serialize(f, _randomizationPercentage);       // 21
            b.Serialize(f, _groups);                        // 22
            b.Serialize(f, _showQuizmasterHelp);            // 23
            b.Serialize(f, _backgroundTune);                // 24
            b.Serialize(f, _overrideEndOfQuestionActions);  // 25
            b.Serialize(f, _endofQuestionActions);          // 26
            b.Serialize(f, _showDirector);                  // 27    
            b.Serialize(f, _groupedKeypadsVotingMode);      // 28
            b.Serialize(f, _groupedKeypadsFastestFingerMode);// 29
            b.Serialize(f, _autoAdvance);                   // 30
            b.Serialize(f, _autoAdvanceDelay);              // 31
            b.Serialize(f, _autoRegisterKeypads);           // 32
            b.Serialize(f, _fastestFingerMulti);            // 33
            b.Serialize(f, _autoRestart);                   // 34
            b.Serialize(f, _autoRestartDelay);              // 35
            b.Serialize(f, _showCorrectAnswerInResponseChart);  // 36
            b.Serialize(f, _keepTimerRunning);              // 37

            f.Close();
            // When the file just written is the recorded current configuration, Activate copies it
            // over the default settings file again, so both copies stay the same.
            if (IsActive(_settingsFile))
            {
                Activate(_settingsFile);
            }
        }

        /// <summary>
        /// Loads all the settings from the default location on disk.
        /// </summary>
        public static void Load(string file, string appPath)
        {
            // If the hidden "CopySettings" key has been set, then we may need to copy over the settings
            // when we find a new file in the default place
            bool copySettings = false;
            // Opened read-only. Only a CopySettings value of "1" under this key turns on the
            // copying of the bundled settings file below.
            RegistryKey keySetup = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Game Show Crew\QuizXpress", false);
            if (keySetup != null)
            {
                string[] valueNames = keySetup.GetValueNames();
                foreach (string str in valueNames)
            {
                    if (str == "CopySettings" && (string)keySetup.GetValue(str) == "1")
                        copySettings = true;
                }
            }

            // Forces NameFromKeyPadId to parse the keypad string again after this load.
            _keyPadIds.Clear();
            

            {
                // When set, the file was just copied from the bundled one. Its folder settings are
                // then replaced with paths next to the executable, and the result is saved at
                // once.
                bool newConfigFileGenerated = false;
                // Copy newer (but never settings file to local folder
                if (copySettings && !File.Exists(file))
                {
                    string appDataPath = AppDataFolder;
                    // The bundled settings file sits in the same folder as the executing assembly.
                    string sourceFileSettings = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), settingsFile);

                    if (File.Exists(sourceFileSettings))
                    {
                        string dest = Path.Combine(appDataPath, settingsFile);
                        // From here on, the copy in the application data folder is the file that
                        // is read and later saved.
                        File.Copy(sourceFileSettings, dest);
                        file = dest;
                        newConfigFileGenerated = true;
                    }
                }
                _settingsFile = file;
				string dir = Path.GetDirectoryName(file);
                // Sounds directory - The default Data directory
                _correctSoundsDir = Path.Combine(appPath, "Data", "IQ", "default", "iqsounds", "correctanswer");
                if (!Directory.Exists(_correctSoundsDir))
                {
                    _correctSoundsDir = Path.Combine(appPath, "..", "..", "..", "Data", "IQ", "default", "iqsounds", "correctanswer");
                }

                _incorrectSoundsDir = Path.Combine(appPath, "Data", "IQ", "default", "iqsounds", "wronganswer");
                if (!Directory.Exists(_incorrectSoundsDir))
                {
                    _incorrectSoundsDir = Path.Combine(appPath, "..", "..", "..", "Data", "IQ", "default", "iqsounds", "wronganswer");
                }

                _buttonHitSoundsDir = Path.Combine(appPath, "Data", "IQ", "default", "iqsounds", "buttonhit");
                if (!Directory.Exists(_buttonHitSoundsDir))
                {
                    _buttonHitSoundsDir = Path.Combine(appPath, "..", "..", "..", "Data", "IQ", "default", "iqsounds", "buttonhit");
                }

                _countdownTune = Path.Combine(appPath, "Data", "IQ", "default", "iqsounds", "countdown", "QX Countdown.mp3");
                if (!File.Exists(_countdownTune))
                {
                    _countdownTune = Path.Combine(appPath, "..", "..", "..", "Data", "IQ", "default", "iqsounds", "countdown", "QX Countdown.mp3");
                }

                // Set to system language as default, setup code adjusts this if a different language is chosen
                _language = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;

                // Stays true when the file is missing, and is set back to true when reading it
                // fails, so either way the defaults are built and saved.
                bool useDefaults = true;

                // Determine if we should read the config file
				{
					if( File.Exists(file))
					{
						useDefaults = false;   // we need not use the defaults

						FileStream f = null;

						try
						{
                            f = new FileStream(file, FileMode.Open);

                            BinaryFormatter b = new BinaryFormatter();
                            // The binder limits which types the file can create. Any other type
                            // throws, and the catch below handles it like any other unreadable
                            // file.
                            b.Binder = new SettingsBinder();

                            // 3.4.2 introduced an internal versioning scheme to the settings file
                            short major = 0;
                            short minor = 0;
                            short build = 0;
                            try
                            {
                                string version = (string)b.Deserialize(f);
                                string[] split = version.Split(new char[] { '.' });
                                if (split.Length >= 0)
                                {
                                    major = Int16.Parse(split[0]);
                                }

                                if (split.Length >= 1)
                                {
                                    minor = Int16.Parse(split[1]);
                                }

                                if (split.Length >= 2)
                                {
                                    build = Int16.Parse(split[2]);
                                }
                            }
                            catch (Exception)
                            {
                                // If we can not read the internal version we must be
                                // reading the original version from version 3.4.1
                                major = 3;
                                minor = 2;
                            }

                            // Default version
                            // This version was in 3.4.1 and reads values that
                            // are still required.  Anything after this is optional
                            if (major > 1)
                            {
                                _avatars = (StringCollection)
                                b.Deserialize(f);
                                _scores = (StringCollection)
                                b.Deserialize(f);
                                _teamNames = (StringCollection)
                                b.Deserialize(f);
                                _teamActive = (StringCollection)b.Deserialize(f);
                                _titleTop = (string)b.Deserialize(f);
                                _titleBottom = (string)b.Deserialize(f);
                                _screenMode = (ScreenResolution)b.Deserialize(f);
                                _avatarDir = (string)b.Deserialize(f);
                                _slideShowDir = (string)b.Deserialize(f);
                                _startTune = (string)b.Deserialize(f);
                                _endTune = (string)b.Deserialize(f);
                                _correctSounds = (Dictionary<string, bool>)b.Deserialize(f);
                                _incorrectSounds = (Dictionary<string, bool>)b.Deserialize(f);
                                _buzzFileToTeamMap = (Dictionary<string, string>)b.Deserialize(f);
                                _teamToBuzzFileMap = (Dictionary<string, string>)b.Deserialize(f);
                                _logo = (string)b.Deserialize(f);
                                _useBuzzerGroups = (bool)b.Deserialize(f);
                                _autoAdvanceCarrousel = (bool)b.Deserialize(f);
                            }

                            if (major > 2)
                            {
                                _buzzerSystem = (Device)b.Deserialize(f);
                                _keypadString = (string)b.Deserialize(f);
                                _welcomeMovie = (string)b.Deserialize(f);
                                // A welcome movie path that ends in the old file name is changed
                                // to the same name with the other extension.
                                if (_welcomeMovie.EndsWith("iq.avi"))
                                {
                                    _welcomeMovie = _welcomeMovie.Replace("iq.avi", "iq.wmv");
                                }
                                _autoShowTopThree = (bool)b.Deserialize(f);
                                _scoreFileDir = (string)b.Deserialize(f);
                            }

                            // These were saved as pre 3.4.3
                            if (major > 2 && minor > 1)
                            {
                                _channel = (int)b.Deserialize(f);
                                _showQuizCountdown = (bool)b.Deserialize(f);
                            }

                            // The next is saved as minor in 3.4.3
                            if (major > 2 && minor > 2)
                            {
                                _noBuzzerSound = (bool)b.Deserialize(f);
                                _showKlappertjes = (bool)b.Deserialize(f);
                            }

                            // The rest of the settings end up here after restructuring...
                            if (major >= 3 && minor >= 3)
                            {
                                _anonymousTeams = (bool)b.Deserialize(f);
                                string tune = (string)b.Deserialize(f);
                                // A stored tune that no longer exists on disk is ignored, and the
                                // default countdown tune chosen above is kept. An empty stored
                                // value is taken as it is.
                                if (string.IsNullOrEmpty(tune) || File.Exists(tune))
                                    _countdownTune = tune;

                                _language = (string)b.Deserialize(f);
                            }

                            // The rest of the settings are new in 3.4.5
                            if (major >= 3 && minor >= 3 && build > 0)
                            {
                                _noInfoPanelOnBuzz = (bool)b.Deserialize(f);
                                _useRemoteControl = (bool)b.Deserialize(f);
                                _fullscreenSlides = (bool)b.Deserialize(f);
                            }

                            if (major >= 3 && minor >= 3 && build > 1)
                            {
                                _showCorrectAnswer = (bool)b.Deserialize(f);
                            }

                            if (major >= 3 && minor >= 4 && build > 2)
                            {
                                _windowMode = (WindowMode)b.Deserialize(f);
                                _monitor = (string)b.Deserialize(f);
                            }

                            // The rest of the settings are new in 4.1
                            if (major >= 3 && minor >= 4 && build > 3)
                            {
                                _wifiAvoidance = (WifiAvoidanceEnum)b.Deserialize(f);
                            }
                            if (major >= 3 && minor >= 4 && build > 4)
                            {
                                _randomizeQuestions = (bool)b.Deserialize(f);
                                _randomizationPercentage = (int)b.Deserialize(f);
                                _groups = (StringCollection)b.Deserialize(f);
                                _showQuizmasterHelp = (bool)b.Deserialize(f);
                            }
                            if (major >= 3 && minor >= 4 && build > 5)
                            {
                                _backgroundTune = (string)b.Deserialize(f);
                            }
                            if (major >= 3 && minor >= 4 && build > 6)
                            {
                                _overrideEndOfQuestionActions = (bool)b.Deserialize(f);
                                _endofQuestionActions = (List<EndOfQuestionAction>)b.Deserialize(f);
                                _showDirector = (bool)b.Deserialize(f);
                                _groupedKeypadsVotingMode = (GroupedKeypadsVotingModeType)b.Deserialize(f);
                                _groupedKeypadsFastestFingerMode = (GroupedKeypadsFastestFingerModeType)b.Deserialize(f);
                            }
                            if (major >= 3 && minor >= 4 && build > 7)
                            {
                                _autoAdvance = (bool)b.Deserialize(f);
                                _autoAdvanceDelay = (int)b.Deserialize(f);
                            }
                            if (major >= 3 && minor >= 4 && build > 8)
                            {
                                _autoRegisterKeypads = (bool)b.Deserialize(f);
                                _fastestFingerMulti = (bool)b.Deserialize(f);
                            }
                            if (major >= 3 && minor >= 4 && build > 9)
                            {
                                _autoRestart = (bool)b.Deserialize(f);
                                _autoRestartDelay = (int)b.Deserialize(f);
                            }
                            if (major >= 3 && minor >= 4 && build > 10)
                            {
                                _showCorrectAnswerInResponseChart = (bool)b.Deserialize(f);
                            }

                            if (major >= 3 && minor >= 4 && build > 11)
                                _keepTimerRunning = (bool)b.Deserialize(f);

                            // A freshly copied file gets its folders and tunes pointed at the
                            // copy's own install folder, beside the executing assembly. These
                            // paths replace whatever the bundled file held.
                            if (newConfigFileGenerated)
                            {
                                // Default directories
                                {
                                    string source = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                                    // Default directories
                                    _slideShowDir = Path.Combine(source, "Data", "IQ", "Slideshow");
                                    _startTune = Path.Combine(source, "Data", "IQ", "default", "iqsounds", "iqTheme.mp3");
                                    _endTune = Path.Combine(source, "Data", "IQ", "default", "iqsounds", "ScoreTheme.mp3");
                                    _welcomeMovie = Path.Combine(source, "Data", "IQ", "iq.wmv");
                                    _countdownTune = Path.Combine(source, "Data", "IQ", "default", "iqsounds", "countdown", "QX Countdown.mp3");
                                    _avatarDir = Path.Combine(source, "Data", "IQ", "Avatars");
                                }
                            }

							// The stream must be closed before Save reopens the same path with
							// FileMode.Create below.
							f.Close();
                            f.Dispose();

                            // Now make sure the default options are saved in the config
                            // file.
                            if (newConfigFileGenerated)
                            {
                                Save();
                            }

                            // Another form of defaulting setting occurs when the last export
                            // config registry information is accessed.
                            string currentConfigFile = GetActiveConfig();
                            if (string.IsNullOrEmpty(currentConfigFile))
                            {
                                string defaultConfig = CloneDefaultConfig();
                                Activate(defaultConfig);
                            }
                        }
                        catch (Exception exc)
						{
							if( f != null)
								f.Close();

                            LogMessage(string.Format("Loading settingsfile '{0}' failed, reverting to defaults", _settingsFile));
                            LogException(exc);

                            // An older copy with the same name is deleted first, because File.Move
                            // does not overwrite. Errors while moving are ignored so that the
                            // defaults still get written.
                            string loadFailedSettingsFile = Path.Combine(Path.GetDirectoryName(_settingsFile), "quizshow.loadfailed.settings");
                            try
                            {
                                if (File.Exists(loadFailedSettingsFile))
                                    File.Delete(loadFailedSettingsFile);

                                File.Move(_settingsFile, loadFailedSettingsFile);
                            }
                            catch (Exception)
                            { }
							useDefaults = true;		// Error loading so use defaults
						}
					}
				}

				// Builds a fresh configuration and saves it to _settingsFile. If the default
				// settings file exists, it is then copied into the Config folder and recorded as
				// current.
				if( useDefaults)
				{
					InitWithDefaults(appPath);
					Save();

                    // Let's update ourselves to use the default file
                    // since we've recoved to default.
                    string file_full_path = CloneDefaultConfig();
                    if (File.Exists(file_full_path))
                    {
                        SetCurrent(file_full_path);
                    }
				}
			}
        }

        /// <summary>
        /// A settings file may name only the types that Save writes into it.
        /// </summary>
        private sealed class SettingsBinder : SerializationBinder
        {
            /// <summary>
            /// Only the containers that Save writes are accepted, plus their parts.
            /// StringCollection keeps its items in an ArrayList, and Dictionary stores its
            /// comparer, which is why EqualityComparer&lt;string&gt;.Default's type is listed.
            /// </summary>
            private static readonly Type[] _types = { typeof(StringCollection), typeof(System.Collections.ArrayList),
                typeof(Dictionary<string, bool>), typeof(Dictionary<string, string>), typeof(KeyValuePair<string, bool>),
                typeof(KeyValuePair<string, string>), EqualityComparer<string>.Default.GetType(), typeof(List<EndOfQuestionAction>) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // A type that cannot be resolved, or that is not primitive, not an enum, not an
                // end-of-question step and not in the list above, stops the read with a
                // SerializationException.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type != null && (type.IsPrimitive || type.IsEnum || typeof(EndOfQuestionAction).IsAssignableFrom(type) || Array.IndexOf(_types, type) >= 0))
                    return type;
                throw new SerializationException(string.Format("A settings file does not hold the type '{0}'", typeName));
            }
        }

        /// <summary>
        /// Logging must never throw, so any error while writing the log is dropped, here and in
        /// LogMessage.
        /// </summary>
        private static void LogException(Exception exc)
        {
            try
            {
                File.AppendAllText(LogFile, string.Format("{0}: {1}{2}", DateTime.Now.ToString(), exc.ToString(), Environment.NewLine));
            }
            catch { }
        }

        private static void LogMessage(string text)
        {
            try
            {
                File.AppendAllText(LogFile, string.Format("{0}: {1}{2}", DateTime.Now.ToString(), text, Environment.NewLine));
            }
            catch { }
        }

		/// <summary>
		/// Team names must exist before the button-hit sounds are loaded, because
		/// LoadButtonHitSounds assigns the sound files to TeamNames by position. Each sound map is
		/// cleared and then filled from the built-in folder first and the user folder second.
		/// </summary>
		private static void InitWithDefaults(string appPath)
		{
			// Setup is not yet done by the system,
			// So initialize all settings to the default list
			// and directories..
			LoadAvatars(appPath);
			_correctSounds.Clear();
			LoadCorrectSounds(_correctSoundsDir);
			LoadCorrectSounds(UserCorrectSoundsDir);

			_incorrectSounds.Clear();
			LoadIncorrectSounds(_incorrectSoundsDir);
			LoadIncorrectSounds(UserIncorrectSoundsDir);

            _teamNames.Clear();
            _groups.Clear();
            for (int i = 0; i < _initNumPlayers; ++i)
            {
                string team_nane = string.Format("{0} {1}", TeamTextString, i + 1);
                _teamNames.Add(team_nane);
                _groups.Add("");
            }

			_buzzFileToTeamMap.Clear();
			// The count carries on from the built-in folder into the user folder. With 5 built-in
			// files and 8 teams, teams 0 to 4 get built-in sounds and the user files start at team
			// 5.
			int numRead = LoadButtonHitSounds(0, _buttonHitSoundsDir);
			LoadButtonHitSounds(numRead, UserBuzzerSoundsDir);

			_slideShowDir = Path.Combine(appPath, "Data", "IQ", "Slideshow");
            if (!Directory.Exists(_slideShowDir))
            {
                _slideShowDir = Path.Combine(appPath, "..", "..", "..", "Data", "IQ", "Slideshow");
            }

			_startTune = Path.Combine(appPath, "Data", "IQ", "default", "iqsounds", "iqTheme.mp3");
            if (!File.Exists(_startTune))
            {
                _startTune = Path.Combine(appPath, "..", "..", "..", "Data", "IQ", "default", "iqsounds", "iqTheme.mp3");
            }

            _endTune = Path.Combine(appPath, "Data", "IQ", "default", "iqsounds", "ScoreTheme.mp3");
            if (!File.Exists(_endTune))
            {
                _endTune = Path.Combine(appPath, "..", "..", "..", "Data", "IQ", "default", "iqsounds", "ScoreTheme.mp3");
            }

            _countdownTune = Path.Combine(appPath, "Data", "IQ", "default", "iqsounds", "countdown", "QX Countdown.mp3");
            if (!File.Exists(_countdownTune))
            {
                _countdownTune = Path.Combine(appPath, "..", "..", "..", "Data", "IQ", "default", "iqsounds", "countdown", "QX Countdown.mp3");
            }

            _welcomeMovie = Path.Combine(appPath, "Data", "IQ", "iq.wmv");
            if (!File.Exists(_welcomeMovie))
            {
                _welcomeMovie = Path.Combine(appPath, "..", "..", "..", "Data", "IQ", "iq.wmv");
            }

            _autoShowTopThree = true;
            _keypadString = "1-50";
            _channel = 1;

            _showQuizCountdown = true;
            _anonymousTeams = false;
            _useRemoteControl = false;
            _fullscreenSlides = false;
            _showDirector = false;

            _language = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;

            // One "True" flag is added for each default team, which keeps _teamActive the same
            // length as _teamNames.
            _teamActive.Clear();
            for (int i = 0; i < _initNumPlayers;++i)
                _teamActive.Add("True");

			// Clear out the settings we've recorded
			// keep only the array objects with the initial size
			// they need to be
			_scores.Clear();
			for(int i=0;i<_initNumPlayers;++i)
				_scores.Add("0");

			// Settings are saved in the users application data folder
			_scoreFileDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QuizXpress", "Scores");
			_buzzerSystem = Device.None;
            _showQuizmasterHelp = true;

            _overrideEndOfQuestionActions = false;
            LoadEndOfQuestionActions();

            _groupedKeypadsVotingMode = GroupedKeypadsVotingModeType.AcceptAllAndSum;
            _groupedKeypadsFastestFingerMode = GroupedKeypadsFastestFingerModeType.GroupLockout;
        }

        /// <summary>
        /// Resets the list to five steps in a fixed order. Only the next-question step is switched
        /// on, so EndOfQuestionHasShowAnswer is false for the defaults.
        /// </summary>
        private static void LoadEndOfQuestionActions()
        {
            _endofQuestionActions.Clear();

            //First add 3 critical actions
            //NOTE: order is critical
            _endofQuestionActions.Add(new ActionCorrectAnswer());
            _endofQuestionActions.Add(new ActionShowCorrectIncorrectCount());
            _endofQuestionActions.Add(new ActionShowScores());

            //Add non critical actions
            _endofQuestionActions.Add(new ActionShowChart());
            ActionNextQuestion nextQ = new ActionNextQuestion();
            nextQ.ActionOn = true;
            _endofQuestionActions.Add(nextQ);
        }

		/// <summary>
		/// Takes at most _initNumPlayers file names, in whatever order Directory.GetFiles returns
		/// them. Only the file name is stored, not the folder.
		/// </summary>
		private static void LoadAvatars(string appPath)
		{
			_avatarDir = Path.Combine(appPath, "Data", "IQ", "avatars");
            if (!Directory.Exists(_avatarDir))
            {
                _avatarDir = Path.Combine(appPath, "..", "..", "..", "Data", "IQ", "avatars");
            }
			string[] fileNames = Directory.GetFiles(_avatarDir);
			int num_moved = 0;
			foreach (string fileName in fileNames)
            {
                _avatars.Add(Path.GetFileName(fileName));
				num_moved++;
				if (num_moved == _initNumPlayers)
				{
					break;
				}
			}
		}

		/// <summary>
		/// File names that count as built-in sounds. The match ignores case, but the dictionaries
		/// use the file name exactly as found on disk as the key.
		/// </summary>
		private static string[] c_defaultCorrectSounds = { "RightAnswer.mp3", "Loud group applauding.mp3", "Correct 1.mp3", "Correct 2.mp3", "Correct 3.mp3", "Correct 4.mp3", "Correct 5.mp3"};
		private static string[] c_defaultIncorrectSounds = { "WrongAnswer.mp3", "Game Show Lose 01.mp3", "Game Show Lose 02.mp3", "Game Show Lose 03.mp3",
			"Game Show Lose 04.mp3", "Game Show Lose 05.mp3", "Funky Lose 01.mp3", "Funky Lose 02.mp3","Crowed 'oh' Disappointed.mp3"};
		
		/// <summary>
		/// Assigning with the indexer means a name found in a later folder overwrites the flag from
		/// an earlier one instead of failing on a duplicate key. A missing folder is skipped.
		/// </summary>
		private static void LoadCorrectSounds(string directory)
		{
			if (Directory.Exists(directory))
			{
				string[] fileNames = Directory.GetFiles(directory);
				bool is_default;
				foreach (string fileName in fileNames)
				{
					is_default = false;
					foreach (string candidate in c_defaultCorrectSounds)
					{
						if (candidate.Equals(Path.GetFileName(fileName), StringComparison.InvariantCultureIgnoreCase))
						{
							is_default = true;
							break;
						}
					}
                    // We might have the same file name multiple times (initially there will be three files with
                    // the same name in three different directories.  So set the value only once...
					_correctSounds[Path.GetFileName(fileName)] = is_default;
				}
			}
		}
		private static void LoadIncorrectSounds(string directory)
		{
			if (Directory.Exists(directory))
			{
				string[] fileNames = Directory.GetFiles(directory);
				bool is_default;
				foreach (string fileName in fileNames)
				{
					is_default = false;
					foreach (string candidate in c_defaultIncorrectSounds)
					{
						if (candidate.Equals(Path.GetFileName(fileName), StringComparison.InvariantCultureIgnoreCase))
						{
							is_default = true;
							break;
						}
					}
                    // We might have the same file name multiple times (initially there will be three files with
                    // the same name in three different directories.  So set the value only once...
                    _incorrectSounds[Path.GetFileName(fileName)] = is_default;
				}
			}
		}

		/// <summary>
		/// Only .wav files are taken, one per team position starting at startIndex. Files beyond
		/// the last team are recorded with an empty team name and are not added to
		/// _teamToBuzzFileMap. Returns the next free position.
		/// </summary>
		private static int LoadButtonHitSounds(int startIndex, string directory)
		{
			string[] fileNames = Directory.GetFiles(directory, "*.wav");
			int numRead = startIndex;
			foreach (string fileName in fileNames)
			{
				string teamName = "";
				if (numRead < TeamNames.Count)
				{
					teamName = TeamNames[numRead];
					_teamToBuzzFileMap[teamName] = Path.GetFileName(fileName);
				}
				_buzzFileToTeamMap[Path.GetFileName(fileName)] = teamName;
				numRead++;
			}
			return numRead;
		}

        /// <summary>
        /// Goes through the EndofQuestionActions getter, so reading this can fill in the default
        /// list. It is true only when a correct-answer step is switched on.
        /// </summary>
        public static bool EndOfQuestionHasShowAnswer
        {
            get
            {
                foreach (EndOfQuestionAction action in EndofQuestionActions)
                {
                    if(action.ActionOn && action is ActionCorrectAnswer)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Create an xml file with current attribute.
        /// </summary>
        /// <param name="filename"></param>
        public static void SetCurrent(string filename)
        {
            // Overwrites the marker file with a single Settings element whose current attribute
            // holds the path.
            XmlDocument doc = new XmlDocument();
            XmlElement settings = doc.CreateElement("Settings");
            settings.SetAttribute("current", filename);
            doc.AppendChild(settings);
            doc.Save(FileToStoreCurrent);
        }

        /// <summary>
        /// Reads from the same file as Set current writes, if the
        /// file exists and an attribite will be returned, otherwise
        /// the result string is returned empty.
        /// </summary>
        /// <returns></returns>
        public static string GetActiveConfig()
        {
            // External resources are not resolved. A missing file, a file that cannot be parsed,
            // or a first node that is not an element all give an empty string.
            string result = string.Empty;
            if (File.Exists(FileToStoreCurrent))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                try
                {
                    doc.Load(FileToStoreCurrent);
                    XmlElement element = doc.FirstChild as XmlElement;
                    result = element.GetAttribute("current");
                }
                catch { };
            }
            return result;
        }

        public static string FileToStoreCurrent
        {
            get
            {
                string configFile = Path.Combine(AppDataFolder, "settings.current");
                return configFile;
            }
        }

        public static bool IsActive(string configFile)
        {
            // The paths are compared ignoring case, so a path that differs only in letter case
            // still counts as active.
            return GetActiveConfig().Equals(configFile, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Replaces the default settings file with the given file and records the given path, not
        /// the copy, as current. Returns false and changes nothing when the file does not exist.
        /// </summary>
        public static bool Activate(string fullPath)
        {
            if (File.Exists(fullPath))
            {
                if (File.Exists(DefaultSettingsFile))
                {
                    File.Delete(DefaultSettingsFile);
                }
                File.Copy(fullPath, DefaultSettingsFile);
                SetCurrent(fullPath);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the default settings file into the Config folder under the same name, replacing
        /// any earlier copy. Returns the copy's path, or an empty string when there is no default
        /// file.
        /// </summary>
        public static string CloneDefaultConfig()
        {
            if (File.Exists(DefaultSettingsFile))
            {
                string toFile = Path.Combine(ConfigFolder, Path.GetFileName(DefaultSettingsFile));
                if (!Directory.Exists(ConfigFolder))
                {
                    Directory.CreateDirectory(ConfigFolder);
                }

                if (File.Exists(toFile))
                {
                    File.Delete(toFile);
                }
                File.Copy(DefaultSettingsFile, toFile);

                return toFile;
            }
            return string.Empty;
        }

        /// <summary>
        /// Does not create the folder; CloneDefaultConfig creates it before copying.
        /// </summary>
        public static string ConfigFolder
        {
            get
            {
                string result = Path.Combine(AppDataFolder, "Config");
                return result;
            }
        }
    }
}
