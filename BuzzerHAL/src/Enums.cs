namespace BuzzerHAL
{
    /// <summary>
    /// The buzzer systems. Setup loads a saved value with one set of names and saves it with the
    /// other, so the names of one device share a value. Saved by number in quizshow.settings.
    /// </summary>
    public enum Device
    {
        None = 0,
        Unknown = None,
        NONE = None,
        UDP_USB = 1,
        Sony5 = UDP_USB,
        UDP_RF = 2,
        SonyWireless = UDP_RF,
        RETROUSB = 3,
        GamePort = RETROUSB,
        CRS940 = 4,
        ReplyCRS940 = CRS940,
        KEYBOARD = 5,
        Keyboard = KEYBOARD,
        QXKEYPAD = 6,
        VirtualSonyKeypads = QXKEYPAD,
        RF217 = 7,
        RF215 = 8,
        RF317 = 9,
        X83 = 10,
        XG8 = 11,
        X61 = 12,
        iGroup = 13,
        iVote = 14,
        RTPG12 = 15
    }

    /// <summary>
    /// Buttons of the quizmaster's remote. The screens keep the last command in a field and
    /// compare it with their own "no command" name, so those names are 0, the field's default.
    /// </summary>
    public enum QuizMasterRemoteCommands
    {
        None = 0,
        NONE = None,
        Null = None,
        Empty = None,
        NoCommand = None,
        StartQuestion,
        StopQuestion,
        NextActivity,
        PreviousActivity,
        ShowQuestionDisplay,
        NextQuestion,
        PreviousQuestion,
        DisplayScores,
        StartBong,
        StopBong,
        NextRound,
        StartFunnyStuff,
        StopFunnyStuff,
        Blue,
        RetourBlauw,
        Pijl_Omlaag,
        Pijl_Omhoog,
        PijlRechts,
        roodGroen,
        roodGeel,
        Geel,
        Score,
        RetourSymbool,
        Zwarte_Rondje,
        BeginScroll,
        EndScroll,
        CancelQuiz,
        IndividualResults,
        NextTeam,
        PreviousTeam,
        Continue,
        Start,
        Next,
        Forward,
        Info,
        Play,
        OK,
        UP,
        DOWN,
        HOME,
        END,
        NEXT,
        PREV
    }

    /// <summary>Radio bands a wireless receiver keeps away from; same names and values as iQSettings'.</summary>
    public enum WifiAvoidanceEnum
    {
        None = 0,
        MidHigh,
        High,
        Mid,
        LowHigh,
        Low,
        LowMid
    }
}
