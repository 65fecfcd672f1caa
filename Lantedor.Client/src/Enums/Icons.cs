/*
 * Gives the client one named value per icon it can show, and ties each member to a string key in
 * the icon font through the IconSource attribute. Apart from its position-derived number, that key
 * is the only data a member carries. The attribute is member metadata, so getting a key means
 * reflecting over the enum field for that member. A value with no field of its own, such as a cast
 * of an out-of-range integer, therefore has no key. Many members are aliases that repeat an
 * earlier key under another name, and some names differ only in case. None and none both hold 0,
 * so turning 0 back into a name may give either spelling.
 */
using Lantedor.Client.Attributes;

namespace Lantedor.Client.Enums;

/// <summary>
/// Members take implicit sequential values, so inserting, removing or reordering one renumbers
/// every member after it. Append new icons at the end if any stored or transmitted value depends on
/// the numeric form. Each member other than None carries an IconSource attribute holding the glyph
/// key in the icon font. Several members share one key, so going from a key back to a member is not
/// one-to-one.
/// </summary>
public enum Icons
{
    /// <summary>
    /// None is 0, the default for any unset Icons field, and it carries no IconSource. Any lookup
    /// of the attribute must therefore handle a member that has none.
    /// </summary>
    None,

    /// <summary>
    /// Ack and CheckMark use the same glyph key, so changing it here does not change CheckMark.
    /// </summary>
    [IconSource("sc-check")]
    Ack,

    /// <summary>
    /// Alarm is 2, counted from None at 0 and Ack at 1. AlarmEvents, Alarm_QualificationInProcess
    /// and alarm repeat this key, so all four draw the same glyph while keeping their own numbers.
    /// </summary>
    [IconSource("sc-alarm")]
    Alarm,

    /// <summary>
    /// The key sc-role-gear is repeated by VideoAnalytics. It differs from sc-gear, which Settings,
    /// CogWheelSettings and settings share.
    /// </summary>
    [IconSource("sc-role-gear")]
    Analytics,

    [IconSource("sc-caret-left")]
    AngleLeft,

    [IconSource("sc-caret-right")]
    AngleRight,

    [IconSource("sc-angle-right-double")]
    AngleRightDouble,

    [IconSource("sc-ptz-down")]
    ArrowDown,

    [IconSource("sc-ptz-left")]
    ArrowLeft,

    /// <summary>
    /// The key is the one ArrowRight draws, which differs from the sc-ptz-* keys used by the other
    /// three arrow members.
    /// </summary>
    [IconSource("sc-next")]
    ArrowRight,

    [IconSource("sc-timeline-live")]
    ArrowRightThick,

    [IconSource("sc-ptz-up")]
    ArrowUp,

    /// <summary>
    /// Application follows ArrowUp rather than sitting in alphabetical order, and its value comes
    /// from that place: ArrowUp is 11, so Application is 12. Moving it before ArrowDown would make
    /// it 7 and push ArrowDown through ArrowUp up by one each.
    /// </summary>
    [IconSource("sc-pin-server")]
    Application,

    /// <summary>
    /// The key names a right-pointing arrow while the member is Back. Any direction flip is left to
    /// whatever renders the glyph.
    /// </summary>
    [IconSource("sc-arrow-right")]
    Back,

    [IconSource("sc-report-graph-columns")]
    BarChart,

    [IconSource("sc-bell")]
    Bell,

    [IconSource("sc-binoculars")]
    Binoculars,

    [IconSource("sc-book")]
    Bookmarks,

    [IconSource("sc-bookmark")]
    Bookmark,

    [IconSource("sc-area")]
    Building,

    [IconSource("sc-action")]
    Bullhorn,

    [IconSource("sc-burger")]
    Burger,

    [IconSource("sc-calendar-day")]
    Calendar,

    [IconSource("sc-camera")]
    Camera,

    [IconSource("sc-camera-wall")]
    CameraWall,

    [IconSource("sc-camera-multiple")]
    Cameras,

    [IconSource("sc-camera-sequence")]
    CameraSequence,

    [IconSource("sc-car")]
    Car,

    [IconSource("sc-change-picture")]
    ChangePicture,

    [IconSource("sc-graph-line")]
    ChartUpward,

    /// <summary>
    /// This key is the same as Ack's. The two members stay separate so that either one can be given
    /// its own glyph later.
    /// </summary>
    [IconSource("sc-check")]
    CheckMark,

    [IconSource("sc-clock")]
    Clock,

    [IconSource("sc-close")]
    Close,

    [IconSource("sc-remove")]
    CloseCircled,

    [IconSource("sc-collapse")]
    Collapse,

    [IconSource("sc-co2")]
    CO2,

    /// <summary>
    /// Danger uses sc-warning, the key also held by Ic_FilledAttentionalert, StateWarning,
    /// unverified, Alert and Alert_icon. The member named Warning uses sc-error instead, so a
    /// member's name does not tell which of the two keys it draws.
    /// </summary>
    [IconSource("sc-warning")]
    Danger,

    [IconSource("sc-denied")]
    Denied,

    [IconSource("sc-dome-glass")]
    Dome,

    [IconSource("sc-door-closed")]
    DoorClosed,

    [IconSource("sc-door-locked")]
    DoorClosedLocked,

    [IconSource("sc-door-unlocked")]
    DoorClosedUnlocked,

    [IconSource("sc-door-open-1")]
    DoorOpened,

    [IconSource("sc-door-open-locked")]
    DoorOpenedLocked,

    [IconSource("sc-door-open-unlocked")]
    DoorOpenedUnlocked,

    [IconSource("sc-door-activity")]
    DoorPersonIn,

    /// <summary>
    /// TilePlugin reuses this key, so a change to the Earth glyph in the font also changes
    /// TilePlugin.
    /// </summary>
    [IconSource("sc-earth")]
    Earth,

    [IconSource("sc-edit")]
    Edit,

    [IconSource("sc-email")]
    Envelop,

    [IconSource("sc-expand")]
    Expand,

    [IconSource("sc-more")]
    Extra,

    [IconSource("sc-eye-on")]
    Eye,

    [IconSource("sc-eye-off")]
    EyeShut,

    [IconSource("sc-favorite-off")]
    FavoriteEmpty,

    [IconSource("sc-favorite-on")]
    FavoriteFull,

    [IconSource("sc-fence")]
    Fence,

    [IconSource("sc-filter")]
    Filter,

    [IconSource("sc-fire")]
    Fire,

    [IconSource("sc-flag")]
    Flag,

    [IconSource("sc-flash")]
    Flash,

    [IconSource("sc-folder")]
    Folder,

    [IconSource("sc-forced-entry")]
    ForcedEntry,

    [IconSource("sc-flip-camera")]
    FlipCamera,

    [IconSource("sc-focus-out")]
    FocusFar,

    [IconSource("sc-focus-near")]
    FocusNear,

    [IconSource("sc-camera-ghost")]
    GhostCamera,

    [IconSource("sc-gun")]
    Gun,

    [IconSource("sc-heart-rate")]
    Heartbeat,

    /// <summary>
    /// JumpFoward uses this same key, so both members render the same glyph.
    /// </summary>
    [IconSource("sc-history")]
    History,

    [IconSource("sc-home")]
    Home,

    [IconSource("sc-asset")]
    Hotlist,

    [IconSource("sc-info")]
    Info,

    [IconSource("sc-input-pin")]
    Input,

    [IconSource("sc-intrusion-1")]
    Intrusion1,

    [IconSource("sc-io-1")]
    IO1,

    [IconSource("sc-aperture-close")]
    IrisClose,

    [IconSource("sc-aperture-open")]
    IrisOpen,

    [IconSource("sc-plug-in")]
    Jigsaw,

    /// <summary>
    /// ACCESS_RULES_CONTROL repeats this exact key string, so both members resolve to one glyph.
    /// Changing the string here leaves the other member's attribute as it is.
    /// </summary>
    [IconSource("sc-sc-key")]
    Key,

    [IconSource("sc-joystick")]
    Joystick,

    /// <summary>
    /// This key is the 5-step rewind glyph, and JumpBack15 uses the separate 15-step key.
    /// </summary>
    [IconSource("sc-timeline-rewind-5")]
    JumpBack,

    [IconSource("sc-timeline-rewind-15")]
    JumpBack15,

    /// <summary>
    /// This key is shared with History, so the two members render identically.
    /// </summary>
    [IconSource("sc-history")]
    JumpFoward,

    [IconSource("sc-report-list")]
    List,

    [IconSource("sc-target-1")]
    LocateMe,

    [IconSource("sc-locate-me-1")]
    LocateMeArrow,

    [IconSource("sc-locate-me-2")]
    LocateMeArrow2,

    [IconSource("sc-locate-me")]
    LocateMeArrow3,

    [IconSource("sc-map-pin")]
    Location,

    [IconSource("sc-lock")]
    Lock,

    [IconSource("sc-lpr-unit")]
    Lpr,

    [IconSource("sc-map")]
    Map,

    [IconSource("sc-pin-map-pin")]
    MapPin,

    [IconSource("sc-macro")]
    Macro,

    [IconSource("sc-menu")]
    Menu,

    [IconSource("sc-message")]
    Message,

    [IconSource("sc-ptz-zoom-out")]
    Minus,

    [IconSource("sc-airport-passenger")]
    Motion,

    [IconSource("sc-motion-sensor")]
    MotionSensor,

    [IconSource("sc-timeline-frame-next")]
    NextSegment,

    [IconSource("sc-ellipsis-vertical")]
    Options,

    [IconSource("sc-output-pin")]
    Output,

    [IconSource("sc-overtime")]
    OvertimeRule,

    [IconSource("sc-patroller")]
    Patroller,

    [IconSource("sc-timeline-pause")]
    Pause,

    [IconSource("sc-permit")]
    Permit,

    [IconSource("sc-permit-restriction")]
    PermitRestriction,

    [IconSource("sc-tile-preview-left-on")]
    PictureInPicture,

    [IconSource("sc-timeline-play")]
    Play,

    /// <summary>
    /// Plus draws the PTZ zoom-in key, which Add and AddMedium repeat. Minus, its counterpart, uses
    /// sc-ptz-zoom-out, while IconUnassignment32 uses a separate sc-minus key.
    /// </summary>
    [IconSource("sc-ptz-zoom-in")]
    Plus,

    [IconSource("sc-timeline-frame-previous")]
    PreviousSegment,

    [IconSource("sc-polygon")]
    Polygon,

    [IconSource("sc-help")]
    QuestionMark,

    [IconSource("sc-timeline-record")]
    Record,

    [IconSource("sc-zone")]
    Rectangle,

    [IconSource("sc-send")]
    Send,

    [IconSource("sc-pin-server2")]
    Server,

    [IconSource("sc-gear")]
    Settings,

    [IconSource("sc-share")]
    Share,

    [IconSource("sc-notepad-2")]
    Summary,

    [IconSource("sc-sliders")]
    Sliders,

    [IconSource("sc-threat")]
    SirenBright,

    [IconSource("sc-snapshot")]
    Snapshot,

    [IconSource("sc-step-back")]
    StepBack,

    [IconSource("sc-tile3x3")]
    TileSquare,

    [IconSource("sc-tile1x3x3")]
    TilePattern,

    /// <summary>
    /// This key is shared with Earth, so the two members render the same glyph.
    /// </summary>
    [IconSource("sc-earth")]
    TilePlugin,

    [IconSource("sc-torch-on")]
    TorchOn,

    [IconSource("sc-torch-off")]
    TorchOff,

    [IconSource("sc-clear")]
    Trash,

    [IconSource("sc-unlock")]
    Unlock,

    [IconSource("sc-user")]
    User,

    [IconSource("sc-people")]
    Users,

    [IconSource("sc-search")]
    Search,
    
    [IconSource("sc-sign-out")]
    SignOut,

    [IconSource("sc-sort-down")]
    SortDown,

    [IconSource("sc-swap")]
    Swap,

    [IconSource("sc-pin-1")]
    ThumbTack,

    /// <summary>
    /// Warning draws sc-error, the same key as ErrorCircle and StateError, not the sc-warning key
    /// that Danger and StateWarning use.
    /// </summary>
    [IconSource("sc-error")]
    Warning,

    [IconSource("sc-volume-mute")]
    VolumeMute,

    [IconSource("sc-volume-low")]
    VolumeLow,

    [IconSource("sc-volume-loud")]
    VolumeLoud,

    [IconSource("sc-window")]
    Window,

    [IconSource("sc-external-link")]
    ExternalLink,

    [IconSource("sc-hang-up")]
    HangUp,

    [IconSource("sc-keypad")]
    Keypad,

    [IconSource("sc-pick-up")]
    PickUp,

    [IconSource("sc-microphone")]
    Microphone,

    [IconSource("sc-micro-off")]
    MicroOff,

    [IconSource("sc-wall-intercom")]
    WallIntercom,

    [IconSource("sc-outgoing-call")]
    OutgoingCall,

    [IconSource("sc-incoming-call")]
    IncomingCall,

    [IconSource("sc-call-transfer")]
    CallTransfer,

    [IconSource("sc-specificTime")]
    SpecificTime,

    [IconSource("sc-cardholder")]
    Cardholder,

    [IconSource("sc-user-cardholder")]
    UserCardholder,

    [IconSource("sc-visitor")]
    Visitor,

    [IconSource("sc-plate-number")]
    PlateNumber,

    /// <summary>
    /// From here the names follow other naming schemes, with upper case, underscores and size
    /// suffixes such as 32. Most of these members reuse a key an earlier member already has. A few,
    /// such as AlarmSound, Default or MultiTile, bring keys that appear nowhere above.
    /// </summary>
    [IconSource("sc-sc-key")]
    ACCESS_RULES_CONTROL,

    [IconSource("sc-action")]
    ActionPlanV2,

    [IconSource("sc-ptz-zoom-in")]
    Add,

    [IconSource("sc-ptz-zoom-in")]
    AddMedium,

    [IconSource("sc-alarm")]
    AlarmEvents,

    [IconSource("sc-sound-on")]
    AlarmSound,

    [IconSource("sc-alarm")]
    Alarm_QualificationInProcess,

    [IconSource("sc-plate")]
    AlprImageManager,

    /// <summary>
    /// ArrowBack takes the caret key of AngleLeft and g01_Navigate_Back, not the sc-ptz-left key of
    /// ArrowLeft, so these two left-pointing members look different.
    /// </summary>
    [IconSource("sc-caret-left")]
    ArrowBack,

    [IconSource("sc-swap")]
    ArrowsRotate,

    /// <summary>
    /// CameraPtz shares sc-joystick with Joystick, so a PTZ control and the joystick member render
    /// the same glyph.
    /// </summary>
    [IconSource("sc-joystick")]
    CameraPtz,

    [IconSource("sc-user-cardholder")]
    CardholderCardRequest,

    [IconSource("sc-people")]
    CardholderGroupList,

    [IconSource("sc-plate-number")]
    CardholderLicensePlateReader,

    [IconSource("sc-report-list")]
    CardholderList,

    [IconSource("sc-keypad")]
    CardholderPIN,

    [IconSource("sc-help")]
    CardholderUndecodedWiegand,

    [IconSource("sc-check")]
    Check,

    [IconSource("sc-caret-down")]
    ChevronDown,

    [IconSource("sc-caret-right")]
    ChevronRight,

    [IconSource("sc-unlock")]
    CircleLockUnlocked,

    [IconSource("sc-gear")]
    CogWheelSettings,

    [IconSource("sc-wall-intercom")]
    ContactIntercom,

    [IconSource("sc-pin-server")]
    ContactWorkstation,

    /// <summary>
    /// Default is an ordinary icon with its own nonzero value and key. The default value of an
    /// Icons variable is still None, not this member.
    /// </summary>
    [IconSource("sc-modal")]
    Default,

    [IconSource("sc-io-1")]
    Device,

    [IconSource("sc-camera")]
    DeviceSecurityCamera,

    [IconSource("sc-full-screen")]
    Display,

    [IconSource("sc-door-closed")]
    Door,

    [IconSource("sc-error")]
    ErrorCircle,

    [IconSource("sc-bell")]
    Event,

    [IconSource("sc-info")]
    EventInfo,

    [IconSource("sc-eye-off")]
    EyeCancel,

    [IconSource("sc-more")]
    GenW_3Dot,

    [IconSource("sc-plate")]
    HitMatch,

    [IconSource("sc-asset")]
    HotlistRule,

    [IconSource("sc-warning")]
    Ic_FilledAttentionalert,

    [IconSource("sc-check")]
    Ic_Validate,

    [IconSource("sc-forced-entry")]
    IconBurglaryInput,

    [IconSource("sc-door-closed")]
    IconDoorInput,

    [IconSource("sc-fence")]
    IconFenceInput,

    [IconSource("sc-fire")]
    IconFireInput,

    [IconSource("sc-co2")]
    IconGasInput,

    /// <summary>
    /// sc-intrusion here is a different key from sc-intrusion-1 on Intrusion1. Intrusion shares
    /// this one.
    /// </summary>
    [IconSource("sc-intrusion")]
    IconIntrusionAlarm,

    [IconSource("sc-case")]
    IconMissionControlIncident16,

    [IconSource("sc-motion-sensor")]
    IconMotionSensorInput,

    [IconSource("sc-threat-1")]
    IconPanicInput,

    [IconSource("sc-output-pin")]
    IconPoweredOutput,

    [IconSource("sc-minus")]
    IconUnassignment32,

    [IconSource("sc-denied")]
    IconUnavailable32,

    [IconSource("sc-input-pin")]
    IconVirtualInput,

    [IconSource("sc-window")]
    IconWindowInput,

    [IconSource("sc-flag")]
    IncidentTrigger,

    [IconSource("sc-folder")]
    IncidentTypes,

    [IconSource("sc-case")]
    Incidents,

    [IconSource("sc-input-pin")]
    Inputs,

    [IconSource("sc-intrusion")]
    Intrusion,

    [IconSource("sc-output-pin")]
    IntrusionDetectionRelay,

    [IconSource("sc-zone")]
    IntrusionDetectionZone,

    [IconSource("sc-logout")]
    LeftOnRectangle,

    [IconSource("sc-book")]
    Library,

    [IconSource("sc-sliders")]
    LiveStreamSetting,

    [IconSource("sc-map")]
    LngRoute,

    [IconSource("sc-lock")]
    LockFilledStandalone,

    [IconSource("sc-lock")]
    LockSettings,

    [IconSource("sc-map-pin")]
    Mappin,

    [IconSource("sc-filter")]
    MenuFilter,

    /// <summary>
    /// MultiTile and tileView_32x32 share sc-tile2x2, a key distinct from the 3x3 keys of
    /// TileSquare and TilePattern.
    /// </summary>
    [IconSource("sc-tile2x2")]
    MultiTile,

    [IconSource("sc-output-pin")]
    OutputDevice,

    [IconSource("sc-overtime")]
    Overtime,

    [IconSource("sc-permit-restriction")]
    PermitRestrictionRule,

    [IconSource("sc-user")]
    Person,

    [IconSource("sc-user")]
    PersonAlertFilled,

    [IconSource("sc-user-cardholder")]
    PersonSearchFilled,

    [IconSource("sc-report-list")]
    ReportPage,

    [IconSource("sc-calendar")]
    Schedule,

    [IconSource("sc-people")]
    Security_AccessControl_Crowd_Krowd4_32,

    [IconSource("sc-permit")]
    SharedPermit,

    [IconSource("sc-error")]
    StateError,

    [IconSource("sc-warning")]
    StateWarning,

    [IconSource("sc-check")]
    Success_R,

    [IconSource("sc-door-unlocked")]
    ToggleDoorUnlock,

    [IconSource("sc-denied")]
    ToggleDoorUnlockDenied,

    [IconSource("sc-people")]
    UsersSales,

    [IconSource("sc-check")]
    ValidateCircleDark,

    [IconSource("sc-camera")]
    Video,

    [IconSource("sc-role-gear")]
    VideoAnalytics,

    /// <summary>
    /// This key, sc-dome, is not the sc-dome-glass key that Dome uses, so the two dome members draw
    /// different glyphs.
    /// </summary>
    [IconSource("sc-dome")]
    Video_CPTZ32,

    [IconSource("sc-camera")]
    Video_Camera,

    [IconSource("sc-camera-sequence")]
    Video_Diaporama32,

    [IconSource("sc-pick-up")]
    action_call,

    /// <summary>
    /// alarm and Alarm differ only in letter case, so they are two members with two values that
    /// share one key. Parsing a name into Icons must keep exact case to land on a particular one of
    /// them.
    /// </summary>
    [IconSource("sc-alarm")]
    alarm,

    [IconSource("sc-monitoring-notifications-off")]
    alarm_off,

    [IconSource("sc-search")]
    b28_Search,

    [IconSource("sc-filter")]
    b38_Filter,

    [IconSource("sc-edit")]
    e_edit,

    [IconSource("sc-caret-left")]
    g01_Navigate_Back,

    [IconSource("sc-caret-right")]
    g03_Chevron_Right,

    [IconSource("sc-denied")]
    restricted,

    [IconSource("sc-gear")]
    settings,

    [IconSource("sc-volume-mute")]
    silence,

    [IconSource("sc-threat")]
    siren,

    /// <summary>
    /// siren_mute takes the volume-mute key of VolumeMute and silence rather than the sc-threat key
    /// of siren and SirenBright.
    /// </summary>
    [IconSource("sc-volume-mute")]
    siren_mute,

    [IconSource("sc-tile2x2")]
    tileView_32x32,

    [IconSource("sc-unlock")]
    unlock,

    [IconSource("sc-warning")]
    unverified,

    [IconSource("sc-warning")]
    Alert,

    [IconSource("sc-angle-right-double")]
    AngleDoubleRight,

    [IconSource("sc-caret-down")]
    AngleDown,

    [IconSource("sc-cardholder")]
    BadgeBadge,

    [IconSource("sc-close")]
    CANCEL,

    /// <summary>
    /// Call repeats sc-pick-up, the key of PickUp, action_call and Phone. CallEnd pairs with
    /// HangUp's sc-hang-up.
    /// </summary>
    [IconSource("sc-pick-up")]
    Call,

    [IconSource("sc-hang-up")]
    CallEnd,

    [IconSource("sc-call-transfer")]
    CallMovingMedium,

    [IconSource("sc-people")]
    CardholderGroup,

    [IconSource("sc-graph-line")]
    ChartLine,

    [IconSource("sc-caret-right")]
    Chevron,

    [IconSource("sc-caret-up")]
    ChevronUp,

    [IconSource("sc-timeline-record")]
    Circle,

    [IconSource("sc-caret-down")]
    Down,

    [IconSource("sc-check")]
    IconCheckmarkCircle,

    [IconSource("sc-cardholder")]
    IconParamCardMagStripe,

    [IconSource("sc-pin-server")]
    LogoInputServer,

    /// <summary>
    /// Mobile uses sc-user, the person glyph also on User, Person and PersonAlertFilled, not any
    /// phone or call key.
    /// </summary>
    [IconSource("sc-user")]
    Mobile,

    [IconSource("sc-more")]
    More,

    [IconSource("sc-more")]
    MoreActionOption,

    [IconSource("sc-ellipsis-vertical")]
    MoreVertical,

    [IconSource("sc-pick-up")]
    Phone,

    [IconSource("sc-snapshot")]
    SNAPSHOT,

    /// <summary>
    /// Star and StarFilled repeat FavoriteFull's sc-favorite-on key, and StarOutline repeats
    /// FavoriteEmpty's sc-favorite-off, so the star and favorite names pair up on the same two
    /// glyphs.
    /// </summary>
    [IconSource("sc-favorite-on")]
    Star,

    [IconSource("sc-favorite-on")]
    StarFilled,

    [IconSource("sc-favorite-off")]
    StarOutline,

    [IconSource("sc-flip-camera")]
    SwitchCamera,

    [IconSource("sc-area")]
    area,

    [IconSource("sc-cardholder")]
    badge,

    [IconSource("sc-map")]
    map,

    /// <summary>
    /// Area, area and Building all carry sc-area. Area and area differ only by case, yet each has
    /// its own value. MultipleEntities uses the separate sc-area-big key.
    /// </summary>
    [IconSource("sc-area")]
    Area,

    [IconSource("sc-area-big")]
    MultipleEntities,

    [IconSource("sc-call-transfer")]
    Transfer,

    /// <summary>
    /// Hold shares sc-timeline-pause with Pause, so a held call and paused playback show one glyph.
    /// </summary>
    [IconSource("sc-timeline-pause")]
    Hold,

    [IconSource("sc-camera")]
    VideoCamera,

    [IconSource("sc-volume-loud")]
    Speaker,

    /// <summary>
    /// Backspace reuses Trash's sc-clear key, so both draw the same clear glyph.
    /// </summary>
    [IconSource("sc-clear")]
    Backspace,

    [IconSource("sc-incoming-call")]
    Mobile_telephone_pass_icon,

    [IconSource("sc-outgoing-call")]
    Mobile_telephone_fail_icon,

    [IconSource("sc-warning")]
    Alert_icon,

    /// <summary>
    /// Chevron_Small_Right is the last member numbered by position, so it holds the highest value.
    /// The none member after it is set to 0, so a member appended after none would continue from
    /// there and take 1, the value of Ack. New members belong before none.
    /// </summary>
    [IconSource("sc-caret-right")]
    Chevron_Small_Right,

    /// <summary>
    /// Same value as None: no icon.
    /// </summary>
    none = None
}
