namespace iQSetup
{
    /// <summary>
    /// Strongly typed access to the texts and images of Resource1.resx.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource1
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resource1()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("iQSetup.Resource1", typeof(Resource1).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AskSave
        {
            get { return ResourceManager.GetString("AskSave", resourceCulture); }
        }

        internal static string AssignToTeam
        {
            get { return ResourceManager.GetString("AssignToTeam", resourceCulture); }
        }

        internal static string Avatar
        {
            get { return ResourceManager.GetString("Avatar", resourceCulture); }
        }

        internal static string CannotDeleteActiveConfig
        {
            get { return ResourceManager.GetString("CannotDeleteActiveConfig", resourceCulture); }
        }

        internal static string ConfirmReset
        {
            get { return ResourceManager.GetString("ConfirmReset", resourceCulture); }
        }

        internal static string CorfirmDeleteConfig
        {
            get { return ResourceManager.GetString("CorfirmDeleteConfig", resourceCulture); }
        }

        internal static string EndOfQuestionAction
        {
            get { return ResourceManager.GetString("EndOfQuestionAction", resourceCulture); }
        }

        internal static string EndOfQuestionActionSequence
        {
            get { return ResourceManager.GetString("EndOfQuestionActionSequence", resourceCulture); }
        }

        internal static string EndOfQuestionActionToggle
        {
            get { return ResourceManager.GetString("EndOfQuestionActionToggle", resourceCulture); }
        }

        internal static string EnteredKeypadsNotValid
        {
            get { return ResourceManager.GetString("EnteredKeypadsNotValid", resourceCulture); }
        }

        internal static string ErrorMinimalTwoTeamsActive
        {
            get { return ResourceManager.GetString("ErrorMinimalTwoTeamsActive", resourceCulture); }
        }

        internal static string ErrorRemoveTeamTwoTeamsActive
        {
            get { return ResourceManager.GetString("ErrorRemoveTeamTwoTeamsActive", resourceCulture); }
        }

        internal static string ErrorTeamEmpty
        {
            get { return ResourceManager.GetString("ErrorTeamEmpty", resourceCulture); }
        }

        internal static string Group
        {
            get { return ResourceManager.GetString("Group", resourceCulture); }
        }

        internal static string GroupOthers
        {
            get { return ResourceManager.GetString("GroupOthers", resourceCulture); }
        }

        internal static string GroupSlide
        {
            get { return ResourceManager.GetString("GroupSlide", resourceCulture); }
        }

        internal static string Keypads
        {
            get { return ResourceManager.GetString("Keypads", resourceCulture); }
        }

        internal static string MessageRemove
        {
            get { return ResourceManager.GetString("MessageRemove", resourceCulture); }
        }

        internal static string MessageSaveNoTeams
        {
            get { return ResourceManager.GetString("MessageSaveNoTeams", resourceCulture); }
        }

        internal static string MissingAvatarDir
        {
            get { return ResourceManager.GetString("MissingAvatarDir", resourceCulture); }
        }

        internal static string Mp3Sounds
        {
            get { return ResourceManager.GetString("Mp3Sounds", resourceCulture); }
        }

        internal static string Name
        {
            get { return ResourceManager.GetString("Name", resourceCulture); }
        }

        internal static string NoAvatarsFound
        {
            get { return ResourceManager.GetString("NoAvatarsFound", resourceCulture); }
        }

        internal static string NoDuplicateNamesAllowed
        {
            get { return ResourceManager.GetString("NoDuplicateNamesAllowed", resourceCulture); }
        }

        internal static string PercentageOnetoHundred
        {
            get { return ResourceManager.GetString("PercentageOnetoHundred", resourceCulture); }
        }

        internal static string Plays
        {
            get { return ResourceManager.GetString("Plays", resourceCulture); }
        }

        internal static string SaveSettingFile
        {
            get { return ResourceManager.GetString("SaveSettingFile", resourceCulture); }
        }

        internal static string SelectSoundFile
        {
            get { return ResourceManager.GetString("SelectSoundFile", resourceCulture); }
        }

        internal static string SettingsActivated
        {
            get { return ResourceManager.GetString("SettingsActivated", resourceCulture); }
        }

        internal static string SettingsFilter
        {
            get { return ResourceManager.GetString("SettingsFilter", resourceCulture); }
        }

        internal static string SoundFragment
        {
            get { return ResourceManager.GetString("SoundFragment", resourceCulture); }
        }

        internal static string Team
        {
            get { return ResourceManager.GetString("Team", resourceCulture); }
        }

        internal static string TeamGridHeaderKeypadId
        {
            get { return ResourceManager.GetString("TeamGridHeaderKeypadId", resourceCulture); }
        }

        internal static string TeamsSlide
        {
            get { return ResourceManager.GetString("TeamsSlide", resourceCulture); }
        }

        internal static string TooltipWelcome
        {
            get { return ResourceManager.GetString("TooltipWelcome", resourceCulture); }
        }

        internal static string UseDuringQuiz
        {
            get { return ResourceManager.GetString("UseDuringQuiz", resourceCulture); }
        }

        internal static string WarningChangeAvatarDir
        {
            get { return ResourceManager.GetString("WarningChangeAvatarDir", resourceCulture); }
        }

        internal static string WarningChangeBuzzerSystem
        {
            get { return ResourceManager.GetString("WarningChangeBuzzerSystem", resourceCulture); }
        }

        internal static string WarningRemoveGroup
        {
            get { return ResourceManager.GetString("WarningRemoveGroup", resourceCulture); }
        }

        internal static string WarningRemoveTeam
        {
            get { return ResourceManager.GetString("WarningRemoveTeam", resourceCulture); }
        }

        internal static string WavAndMp3Sounds
        {
            get { return ResourceManager.GetString("WavAndMp3Sounds", resourceCulture); }
        }

        internal static string WavSounds
        {
            get { return ResourceManager.GetString("WavSounds", resourceCulture); }
        }

        internal static string iQSetup
        {
            get { return ResourceManager.GetString("iQSetup", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap accept_32
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("accept_32", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Cancel2_32
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Cancel2_32", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap delete_32
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("delete_32", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap buzzwired
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("buzzwired", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap buzzwireless
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("buzzwireless", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap gameport
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("gameport", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap keyboard
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("keyboard", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap NoBuzzer
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("NoBuzzer", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap reply
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("reply", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap rf215
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("rf215", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap rf217
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("rf217", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap rf317
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("rf317", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap virtualkeypads
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("virtualkeypads", resourceCulture))); }
        }
    }
}
