/*
 * Names 41 logon outcomes as string constants equal to their identifiers, lists them in Values,
 * and pairs each name with an integer in ResourceDict. Static field initializers run before the
 * static constructor, so ResourceDict already exists, empty, when the constructor fills it.
 * Reading a const does not run the constructor because constants are inlined, but touching Values
 * or ResourceDict does. Example: ResourceDict[LogonResult.Success] yields 679, while a string
 * outside the 41 names, or one differing only in case such as "success", makes the indexer throw
 * KeyNotFoundException, so TryGetValue fits received input.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class LogonResult
{
    /// <summary>
    /// Order matches the constant declarations and the Add calls below, and Values.Count is 41. The
    /// setter is private, but the List itself is mutable, so an Add or Remove by any caller changes
    /// it for every other reader.
    /// </summary>
    public static List<string> Values { get; private set; } = new List<string> { 
        Success,
        Failure,
        InvalidServerVersion,
        ConnectionLost,
        NewConnection,
        NewBackupConnection,
        InvalidCredentials,
        InsufficientPrivileges,
        InsufficientSecurityLevel,
        ConnectionAttempt,
        OperationTimeout,
        LicenseError,
        UnableToRetrievePrivileges,
        UnableToIdentifyClientApplication,
        NoAuthenticationAgent,
        TooManyAuthenticationAgents,
        AuthenticationAgentResponseTimeout,
        AuthenticationAgentImportFailure,
        UserAccountDisabledOrLocked,
        UserAndSupervisorOnDifferentDomains,
        AlreadyConnected,
        PasswordExpired,
        SpecifyDomain,
        DisallowedBySchedule,
        ExceededNumberOfWorkstations,
        CertificateRegistrationError,
        PasswordComplexityInsufficient,
        InvalidSupervisor,
        SupervisorPasswordIsEmpty,
        CantSuperviseSelf,
        DirectoryRedirect,
        LogonAborted,
        MissingRequestUserChangePassordEvent,
        LogonNegotiate,
        DirectoryCertificateNotTrusted,
        SessionExpired,
        InteractiveLogonRequired,
        InvalidServerEndpoint,
        BruteForceThrottling,
        DeniedByFirewall,
        ExternalPasswordExpired,
    };

    /// <summary>
    /// Keys use the default ordinal, case-sensitive string comparer. The numbers are not unique
    /// (see the -1 and 7287 entries below), so a map from number back to name would be ambiguous.
    /// </summary>
    public static Dictionary<string,int> ResourceDict { get; private set;} =new Dictionary<string,int> ();
    
    /// <summary>
    /// Each string equals its identifier, so the name seen in code is the exact text that Values
    /// holds and ResourceDict is keyed by.
    /// </summary>
    public const string Success = "Success";
    public const string Failure = "Failure";
    public const string InvalidServerVersion = "InvalidServerVersion";
    public const string ConnectionLost = "ConnectionLost";
    public const string NewConnection = "NewConnection";
    public const string NewBackupConnection = "NewBackupConnection";
    public const string InvalidCredentials = "InvalidCredentials";
    public const string InsufficientPrivileges = "InsufficientPrivileges";
    public const string InsufficientSecurityLevel = "InsufficientSecurityLevel";
    public const string ConnectionAttempt = "ConnectionAttempt";
    public const string OperationTimeout = "OperationTimeout";
    public const string LicenseError = "LicenseError";
    public const string UnableToRetrievePrivileges = "UnableToRetrievePrivileges";
    public const string UnableToIdentifyClientApplication = "UnableToIdentifyClientApplication";
    public const string NoAuthenticationAgent = "NoAuthenticationAgent";
    public const string TooManyAuthenticationAgents = "TooManyAuthenticationAgents";
    public const string AuthenticationAgentResponseTimeout = "AuthenticationAgentResponseTimeout";
    public const string AuthenticationAgentImportFailure = "AuthenticationAgentImportFailure";
    public const string UserAccountDisabledOrLocked = "UserAccountDisabledOrLocked";
    public const string UserAndSupervisorOnDifferentDomains = "UserAndSupervisorOnDifferentDomains";
    public const string AlreadyConnected = "AlreadyConnected";
    public const string PasswordExpired = "PasswordExpired";
    public const string SpecifyDomain = "SpecifyDomain";
    public const string DisallowedBySchedule = "DisallowedBySchedule";
    public const string ExceededNumberOfWorkstations = "ExceededNumberOfWorkstations";
    public const string CertificateRegistrationError = "CertificateRegistrationError";
    public const string PasswordComplexityInsufficient = "PasswordComplexityInsufficient";
    public const string InvalidSupervisor = "InvalidSupervisor";
    public const string SupervisorPasswordIsEmpty = "SupervisorPasswordIsEmpty";
    public const string CantSuperviseSelf = "CantSuperviseSelf";
    public const string DirectoryRedirect = "DirectoryRedirect";
    public const string LogonAborted = "LogonAborted";
    /// <summary>
    /// The string matches the identifier character for character, spelling included, so a received
    /// value must use this exact spelling to be found in Values or ResourceDict.
    /// </summary>
    public const string MissingRequestUserChangePassordEvent = "MissingRequestUserChangePassordEvent";
    public const string LogonNegotiate = "LogonNegotiate";
    public const string DirectoryCertificateNotTrusted = "DirectoryCertificateNotTrusted";
    public const string SessionExpired = "SessionExpired";
    public const string InteractiveLogonRequired = "InteractiveLogonRequired";
    public const string InvalidServerEndpoint = "InvalidServerEndpoint";
    public const string BruteForceThrottling = "BruteForceThrottling";
    public const string DeniedByFirewall = "DeniedByFirewall";
    public const string ExternalPasswordExpired = "ExternalPasswordExpired";

    /// <summary>
    /// Adds one entry for each name in Values, in the same order. Dictionary.Add throws
    /// ArgumentException on a repeated key, so a new constant needs exactly one Add here. A second
    /// Add for the same name would make the type initializer fail, and from then on every access to
    /// Values or ResourceDict would throw TypeInitializationException.
    /// </summary>
    static LogonResult()
    {
        // The numbers follow no order of their own: Success gives 679, Failure 672 and
        // NewConnection 5144, so nothing may assume they rise with list position.
        ResourceDict.Add(Success, 679);
        ResourceDict.Add(Failure, 672);
        ResourceDict.Add(InvalidServerVersion, 675);
        ResourceDict.Add(ConnectionLost, 671);
        ResourceDict.Add(NewConnection, 5144);
        ResourceDict.Add(NewBackupConnection, 676);
        ResourceDict.Add(InvalidCredentials, 674);
        ResourceDict.Add(InsufficientPrivileges, 673);
        ResourceDict.Add(InsufficientSecurityLevel, 9760);
        ResourceDict.Add(ConnectionAttempt, 680);
        ResourceDict.Add(OperationTimeout, 678);
        ResourceDict.Add(LicenseError, 974);
        ResourceDict.Add(UnableToRetrievePrivileges, 3958);
        ResourceDict.Add(UnableToIdentifyClientApplication, 4193);
        ResourceDict.Add(NoAuthenticationAgent, 2430);
        ResourceDict.Add(TooManyAuthenticationAgents, 2429);
        ResourceDict.Add(AuthenticationAgentResponseTimeout, 2431);
        ResourceDict.Add(AuthenticationAgentImportFailure, 2438);
        ResourceDict.Add(UserAccountDisabledOrLocked, 3936);
        ResourceDict.Add(UserAndSupervisorOnDifferentDomains, 7785);
        ResourceDict.Add(AlreadyConnected, 8536);
        ResourceDict.Add(PasswordExpired, 7287);
        ResourceDict.Add(SpecifyDomain, 7669);
        ResourceDict.Add(DisallowedBySchedule, 7289);
        ResourceDict.Add(ExceededNumberOfWorkstations, 7290);
        // CertificateRegistrationError, PasswordComplexityInsufficient and SessionExpired all map
        // to -1, so any code keyed on the number has one value standing for three names.
        ResourceDict.Add(CertificateRegistrationError, -1);
        ResourceDict.Add(PasswordComplexityInsufficient, -1);
        ResourceDict.Add(InvalidSupervisor, 7288);
        ResourceDict.Add(SupervisorPasswordIsEmpty, 9437);
        ResourceDict.Add(CantSuperviseSelf, 7576);
        ResourceDict.Add(DirectoryRedirect, 8204);
        ResourceDict.Add(LogonAborted, 8631);
        ResourceDict.Add(MissingRequestUserChangePassordEvent, 8632);
        ResourceDict.Add(LogonNegotiate, 11090);
        ResourceDict.Add(DirectoryCertificateNotTrusted, 12097);
        ResourceDict.Add(SessionExpired, -1);
        ResourceDict.Add(InteractiveLogonRequired, 14028);
        ResourceDict.Add(InvalidServerEndpoint, 14234);
        ResourceDict.Add(BruteForceThrottling, 14397);
        ResourceDict.Add(DeniedByFirewall, 14889);
        // ExternalPasswordExpired carries 7287, the same number as PasswordExpired, so a reverse
        // lookup from 7287 cannot tell the two apart.
        ResourceDict.Add(ExternalPasswordExpired, 7287);
    }
}
