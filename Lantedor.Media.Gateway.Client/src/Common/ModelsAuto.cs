namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// How we consider often the configuration setup
    /// </summary>
    public enum ConfigurationSource
    {
        /// <summary>
        /// UseSpecific requires explicit values, while the server default and input stream sources
        /// forbid them; see AreTranscodingParametersValid.
        /// </summary>
        Unspecified = 0,
        UseServerDefault = 1,
        UseInputStream = 2,
        UseSpecific = 3
    }

    /// <summary>
    /// Define the type of streaming command sent to the API
    /// </summary>
    public enum PlaybackCommandType
    {
        Play = 0,
        Pause = 1,
        Resume = 2,
        PlayNextFrame = 3,
        PlayPreviousFrame = 4,
    }

    /// <summary>
    /// Current state of the player
    /// </summary>
    public enum PlayerState
    {
        Stopped = 0,
        Buffering = 1,
        Playing = 2,
        Starting = 3,
        Paused = 4,
        Stopping = 5,
        Rewinding = 6,
        /// <summary>
        /// The two end states tell apart which end of the stream was reached, according to the play
        /// direction.
        /// </summary>
        BeginReached = 7, //End of stream when playing backward.
        EndReached = 8, //Means end of stream when playing forward.
        WaitingForArchiverData = 9,
        NoVideoSequenceAvailable = 10,
        AwaitingSynchronizedTime = 11,
        Error = 12,
        DelayedSeek = 13,
        InsufficientSecurityInformation = 14
    };

    /// <summary>
    /// Members marked PtzActivity are the commands that start a camera activity; the Start members
    /// end with their matching Stop member.
    /// </summary>
    public enum PtzCommandType
    {
        InvalidCommand = 0,
        ///<summary>
        /// The end of the zoom activity is represented by StopZoom command.
        /// <seealso cref="StopZoom"/> 
        /// </summary>
        [PtzActivity]
        StartZoom = 1,
        /// <summary>
        /// Members without a value follow the one before them, so inserting a member shifts every
        /// later number.
        /// </summary>
        StopZoom,
        ///<summary>
        /// The end of the panTilt activity is represented by StopPanTilt command.
        /// <seealso cref="StopPanTilt"/> 
        /// </summary>
        [PtzActivity]
        StartPanTilt,
        StopPanTilt,
        [PtzActivity]
        GoToPreset,
        SetPreset,
        ClearPreset,
        ///<summary>
        /// The end of the iris activity is represented by StopIris command.
        /// <seealso cref="StopIris"/> 
        /// </summary>
        [PtzActivity]
        StartIris,
        StopIris,
        ///<summary>
        /// The end of the focus activity is represented by StopFocus command.
        /// <seealso cref="StopFocus"/> 
        /// </summary>
        [PtzActivity]
        StartFocus,
        StopFocus,
        SetAuxiliary,
        ClearAuxiliary,
        StartPattern,
        StopPattern,
        [PtzActivity]
        RunPattern,
        ClearPattern,
        [PtzActivity]
        Flip,
        Enter,
        Home,
        MenuOn,
        MenuOff,
        MenuUp,
        MenuDown,
        MenuLeft,
        MenuRight,
        MenuNext,
        MenuPrevious,
        MenuStop,
        MenuCancel,
        MenuTextMode,
        SpecificCommand,
        Vcr,
        Eject,
        Stop,
        Record,
        Pause,
        Play,
        Rewind,
        Fastfoward,
        NextFrame,
        PrevKeyFrame,
        [PtzActivity]
        GoToPosition,
        [PtzActivity]
        RunTour,
        [PtzActivity]
        RunSequence,
        SetPositionZero,
        [PtzActivity]
        GoToAbsolutePosition,
        [PtzActivity]
        GoToRelativePosition,
        GetPosition,
        MenuUpUp,
        MenuDownUp,
        MenuLeftUp,
        MenuRightUp,
        MenuUpDown,
        MenuDownDown,
        MenuLeftDown,
        MenuRightDown,
        Alarm,
        Sequence,
        Clear,
        Set,
        First,
        MenuBank,
        MenuStart,
        MenuNumber,
        MenuExit,
        MenuScrollLeft,
        MenuScrollRight,
        MenuScrollUp,
        MenuScrollDown,
        Lock,
        OverrideLock,
        [PtzActivity]
        GoToNormalizedPosition,
        [PtzActivity]
        GoToImagePosition,
        /// <summary>
        /// Last command type
        /// </summary>
        /// <remarks>
        /// This has only been added to use a single bitfield
        /// to test supported command types.
        /// </remarks>
        LastCommand = 65535
    };
}
