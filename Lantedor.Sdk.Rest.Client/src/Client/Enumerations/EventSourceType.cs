/*
 * Lists event-source kinds as string constants whose values equal their own identifiers through
 * nameof. It collects them into Values, starting with Unknown, for callers that need to enumerate
 * every kind.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class EventSourceType
{
    /// <summary>
    /// Constants declared below can be used here because const values are resolved at compile time.
    /// The private setter keeps other classes from replacing the list, and entries keep the written
    /// order.
    /// </summary>
    public static List<string> Values { get; private set; } = new List<string>()
    {
        Unknown,
        ImpersonatedSource,
        AccessControlUnit,
        AccessManager,
        ActiveDirectory,
        Archiver,
        AuxiliaryArchiver,
        Camera,
        Directory,
        DirectoryFailover,
        LantedorServer,
        HealthMonitor,
        IntrusionDetectionUnit,
        IntrusionManager,
        LPRManager,
        LPRUnit,
        MediaRouter,
        OmnicastFederation,
        Patroller,
        PointOfSale,
        ReportManager,
        SecurityCenterFederation,
        SecurityDesk,
        VideoUnit,
        ZoneManager,
        MapManager,
        IncidentManager,
        Plugin,
        Generic,
        WebApplication,
        MediaGateway,
        GlobalCardHolderSynchronisation
    };
    /// <summary>
    /// Each value is the identifier text, so renaming a constant also changes the string it stands
    /// for. LPRUnit, for example, is the text "LPRUnit" with exactly that casing.
    /// </summary>
    public const string Unknown = nameof(Unknown);
    public const string ImpersonatedSource = nameof(ImpersonatedSource);
    public const string AccessControlUnit = nameof(AccessControlUnit);
    public const string AccessManager = nameof(AccessManager);
    public const string ActiveDirectory = nameof(ActiveDirectory);
    public const string Archiver = nameof(Archiver);
    public const string AuxiliaryArchiver = nameof(AuxiliaryArchiver);
    public const string Camera = nameof(Camera);
    public const string Directory = nameof(Directory);
    public const string DirectoryFailover = nameof(DirectoryFailover);
    public const string LantedorServer = nameof(LantedorServer);
    public const string HealthMonitor = nameof(HealthMonitor);
    public const string IntrusionDetectionUnit = nameof(IntrusionDetectionUnit);
    public const string IntrusionManager = nameof(IntrusionManager);
    public const string LPRManager = nameof(LPRManager);
    public const string LPRUnit = nameof(LPRUnit);
    public const string MediaRouter = nameof(MediaRouter);
    public const string OmnicastFederation = nameof(OmnicastFederation);
    public const string Patroller = nameof(Patroller);
    public const string PointOfSale = nameof(PointOfSale);
    public const string ReportManager = nameof(ReportManager);
    public const string SecurityCenterFederation = nameof(SecurityCenterFederation);
    public const string SecurityDesk = nameof(SecurityDesk);
    public const string VideoUnit = nameof(VideoUnit);
    public const string ZoneManager = nameof(ZoneManager);
    public const string MapManager = nameof(MapManager);
    public const string IncidentManager = nameof(IncidentManager);


    /// <summary>
    /// The constants from Plugin onward also close the Values list, after IncidentManager, in the
    /// same order as declared here.
    /// </summary>
    public const string Plugin = nameof(Plugin);
    public const string Generic = nameof(Generic);
    public const string WebApplication = nameof(WebApplication);
    public const string MediaGateway = nameof(MediaGateway);
    public const string GlobalCardHolderSynchronisation = nameof(GlobalCardHolderSynchronisation);
}
