using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    
    public  class HealthEventType
    {
        /// <summary>
        /// Constant Unknown for HealthEventType
        /// </summary>
        public const string Unknown = "Unknown";

        /// <summary>
        /// Constant ActiveAlarms for HealthEventType
        /// </summary>
        public const string ActiveAlarms = "ActiveAlarms";

        /// <summary>
        /// Constant ActiveAlarmsRecovered for HealthEventType
        /// </summary>
        public const string ActiveAlarmsRecovered = "ActiveAlarmsRecovered";

        /// <summary>
        /// Constant AgentStarted for HealthEventType
        /// </summary>
        public const string AgentStarted = "AgentStarted";

        /// <summary>
        /// Constant AgentStopped for HealthEventType
        /// </summary>
        public const string AgentStopped = "AgentStopped";

        /// <summary>
        /// Constant AgentStoppedUnexpectedly for HealthEventType
        /// </summary>
        public const string AgentStoppedUnexpectedly = "AgentStoppedUnexpectedly";

        /// <summary>
        /// Constant AllArchivingRestarted for HealthEventType
        /// </summary>
        public const string AllArchivingRestarted = "AllArchivingRestarted";

        /// <summary>
        /// Constant AllArchivingStopped for HealthEventType
        /// </summary>
        public const string AllArchivingStopped = "AllArchivingStopped";

        /// <summary>
        /// Constant ApplicationConnected for HealthEventType
        /// </summary>
        public const string ApplicationConnected = "ApplicationConnected";

        /// <summary>
        /// Constant ApplicationDisconnectedByUser for HealthEventType
        /// </summary>
        public const string ApplicationDisconnectedByUser = "ApplicationDisconnectedByUser";

        /// <summary>
        /// Constant ApplicationDisconnectedUnexpectedly for HealthEventType
        /// </summary>
        public const string ApplicationDisconnectedUnexpectedly = "ApplicationDisconnectedUnexpectedly";

        /// <summary>
        /// Constant ApplicationStarted for HealthEventType
        /// </summary>
        public const string ApplicationStarted = "ApplicationStarted";

        /// <summary>
        /// Constant ApplicationStoppedByUser for HealthEventType
        /// </summary>
        public const string ApplicationStoppedByUser = "ApplicationStoppedByUser";

        /// <summary>
        /// Constant ApplicationStoppedUnexpectedly for HealthEventType
        /// </summary>
        public const string ApplicationStoppedUnexpectedly = "ApplicationStoppedUnexpectedly";

        /// <summary>
        /// Constant ArchiveBackupFailure for HealthEventType
        /// </summary>
        public const string ArchiveBackupFailure = "ArchiveBackupFailure";

        /// <summary>
        /// Constant ArchiveBackupSuccess for HealthEventType
        /// </summary>
        public const string ArchiveBackupSuccess = "ArchiveBackupSuccess";

        /// <summary>
        /// Constant ArchiverTricklingFailure for HealthEventType
        /// </summary>
        public const string ArchiverTricklingFailure = "ArchiverTricklingFailure";

        /// <summary>
        /// Constant ArchiverTricklingPartialFailure for HealthEventType
        /// </summary>
        public const string ArchiverTricklingPartialFailure = "ArchiverTricklingPartialFailure";

        /// <summary>
        /// Constant ArchiverTricklingSuccess for HealthEventType
        /// </summary>
        public const string ArchiverTricklingSuccess = "ArchiverTricklingSuccess";

        /// <summary>
        /// Constant ArchiverTricklingRetry for HealthEventType
        /// </summary>
        public const string ArchiverTricklingRetry = "ArchiverTricklingRetry";

        /// <summary>
        /// Constant ArchiverTricklingCancel for HealthEventType
        /// </summary>
        public const string ArchiverTricklingCancel = "ArchiverTricklingCancel";

        /// <summary>
        /// Constant ArchiveConsolidationFailure for HealthEventType
        /// </summary>
        public const string ArchiveConsolidationFailure = "ArchiveConsolidationFailure";

        /// <summary>
        /// Constant ArchiveConsolidationPartialFailure for HealthEventType
        /// </summary>
        public const string ArchiveConsolidationPartialFailure = "ArchiveConsolidationPartialFailure";

        /// <summary>
        /// Constant ArchiveConsolidationSuccess for HealthEventType
        /// </summary>
        public const string ArchiveConsolidationSuccess = "ArchiveConsolidationSuccess";

        /// <summary>
        /// Constant CameraConnectionEstablished for HealthEventType
        /// </summary>
        public const string CameraConnectionEstablished = "CameraConnectionEstablished";

        /// <summary>
        /// Constant CameraConnectionStoppedByUser for HealthEventType
        /// </summary>
        public const string CameraConnectionStoppedByUser = "CameraConnectionStoppedByUser";

        /// <summary>
        /// Constant CameraConnectionStoppedUnexpectedly for HealthEventType
        /// </summary>
        public const string CameraConnectionStoppedUnexpectedly = "CameraConnectionStoppedUnexpectedly";

        /// <summary>
        /// Constant CameraRecordingProblem for HealthEventType
        /// </summary>
        public const string CameraRecordingProblem = "CameraRecordingProblem";

        /// <summary>
        /// Constant CameraRecordingRecovered for HealthEventType
        /// </summary>
        public const string CameraRecordingRecovered = "CameraRecordingRecovered";

        /// <summary>
        /// Constant ConnectionFailed for HealthEventType
        /// </summary>
        public const string ConnectionFailed = "ConnectionFailed";

        /// <summary>
        /// Constant ConnectionRestored for HealthEventType
        /// </summary>
        public const string ConnectionRestored = "ConnectionRestored";

        /// <summary>
        /// Constant DatabaseAutomaticBackupFailed for HealthEventType
        /// </summary>
        public const string DatabaseAutomaticBackupFailed = "DatabaseAutomaticBackupFailed";

        /// <summary>
        /// Constant DatabaseAutomaticBackupRecovered for HealthEventType
        /// </summary>
        public const string DatabaseAutomaticBackupRecovered = "DatabaseAutomaticBackupRecovered";

        /// <summary>
        /// Constant DatabaseFailoverMasterLost for HealthEventType
        /// </summary>
        public const string DatabaseFailoverMasterLost = "DatabaseFailoverMasterLost";

        /// <summary>
        /// Constant DatabaseFailoverMasterRecovered for HealthEventType
        /// </summary>
        public const string DatabaseFailoverMasterRecovered = "DatabaseFailoverMasterRecovered";

        /// <summary>
        /// Constant DatabaseLost for HealthEventType
        /// </summary>
        public const string DatabaseLost = "DatabaseLost";

        /// <summary>
        /// Constant DatabaseRecovered for HealthEventType
        /// </summary>
        public const string DatabaseRecovered = "DatabaseRecovered";

        /// <summary>
        /// Constant DatabaseRestoreFailure for HealthEventType
        /// </summary>
        public const string DatabaseRestoreFailure = "DatabaseRestoreFailure";

        /// <summary>
        /// Constant DatabaseRestoreSuccess for HealthEventType
        /// </summary>
        public const string DatabaseRestoreSuccess = "DatabaseRestoreSuccess";

        /// <summary>
        /// Constant DirectoryStarted for HealthEventType
        /// </summary>
        public const string DirectoryStarted = "DirectoryStarted";

        /// <summary>
        /// Constant DirectoryStoppedByUser for HealthEventType
        /// </summary>
        public const string DirectoryStoppedByUser = "DirectoryStoppedByUser";

        /// <summary>
        /// Constant DirectoryStoppedUnexpectedly for HealthEventType
        /// </summary>
        public const string DirectoryStoppedUnexpectedly = "DirectoryStoppedUnexpectedly";

        /// <summary>
        /// Constant HighCPUUsage for HealthEventType
        /// </summary>
        public const string HighCPUUsage = "HighCPUUsage";

        /// <summary>
        /// Constant HighCPUUsageRecovered for HealthEventType
        /// </summary>
        public const string HighCPUUsageRecovered = "HighCPUUsageRecovered";

        /// <summary>
        /// Constant HighMemoryUsage for HealthEventType
        /// </summary>
        public const string HighMemoryUsage = "HighMemoryUsage";

        /// <summary>
        /// Constant HighMemoryUsageRecovered for HealthEventType
        /// </summary>
        public const string HighMemoryUsageRecovered = "HighMemoryUsageRecovered";

        /// <summary>
        /// Constant LiveHealthMonitoringRecovered for HealthEventType
        /// </summary>
        public const string LiveHealthMonitoringRecovered = "LiveHealthMonitoringRecovered";

        /// <summary>
        /// Constant LiveHealthMonitoringStopped for HealthEventType
        /// </summary>
        public const string LiveHealthMonitoringStopped = "LiveHealthMonitoringStopped";

        /// <summary>
        /// Constant LowArchiveSpace for HealthEventType
        /// </summary>
        public const string LowArchiveSpace = "LowArchiveSpace";

        /// <summary>
        /// Constant LowArchiveSpaceRecovered for HealthEventType
        /// </summary>
        public const string LowArchiveSpaceRecovered = "LowArchiveSpaceRecovered";

        /// <summary>
        /// Constant LowDatabaseSpace for HealthEventType
        /// </summary>
        public const string LowDatabaseSpace = "LowDatabaseSpace";

        /// <summary>
        /// Constant LowDatabaseSpaceRecovered for HealthEventType
        /// </summary>
        public const string LowDatabaseSpaceRecovered = "LowDatabaseSpaceRecovered";

        /// <summary>
        /// Constant OffloadFailed for HealthEventType
        /// </summary>
        public const string OffloadFailed = "OffloadFailed";

        /// <summary>
        /// Constant OffloadRecovered for HealthEventType
        /// </summary>
        public const string OffloadRecovered = "OffloadRecovered";

        /// <summary>
        /// Constant PatrollerOffline for HealthEventType
        /// </summary>
        public const string PatrollerOffline = "PatrollerOffline";

        /// <summary>
        /// Constant PatrollerOnline for HealthEventType
        /// </summary>
        public const string PatrollerOnline = "PatrollerOnline";

        /// <summary>
        /// Constant POSDatabaseLost for HealthEventType
        /// </summary>
        public const string POSDatabaseLost = "POSDatabaseLost";

        /// <summary>
        /// Constant POSDatabaseRecovered for HealthEventType
        /// </summary>
        public const string POSDatabaseRecovered = "POSDatabaseRecovered";

        /// <summary>
        /// Constant RoleStarted for HealthEventType
        /// </summary>
        public const string RoleStarted = "RoleStarted";

        /// <summary>
        /// Constant RoleStoppedByUser for HealthEventType
        /// </summary>
        public const string RoleStoppedByUser = "RoleStoppedByUser";

        /// <summary>
        /// Constant RoleStoppedUnexpectedly for HealthEventType
        /// </summary>
        public const string RoleStoppedUnexpectedly = "RoleStoppedUnexpectedly";

        /// <summary>
        /// Constant RTPPacketLoss for HealthEventType
        /// </summary>
        public const string RTPPacketLoss = "RTPPacketLoss";

        /// <summary>
        /// Constant RTPPacketLossRecovered for HealthEventType
        /// </summary>
        public const string RTPPacketLossRecovered = "RTPPacketLossRecovered";

        /// <summary>
        /// Constant ServiceStarted for HealthEventType
        /// </summary>
        public const string ServiceStarted = "ServiceStarted";

        /// <summary>
        /// Constant ServiceStoppedByUser for HealthEventType
        /// </summary>
        public const string ServiceStoppedByUser = "ServiceStoppedByUser";

        /// <summary>
        /// Constant ServiceStoppedUnexpectedly for HealthEventType
        /// </summary>
        public const string ServiceStoppedUnexpectedly = "ServiceStoppedUnexpectedly";

        /// <summary>
        /// Constant SynchronizationFailed for HealthEventType
        /// </summary>
        public const string SynchronizationFailed = "SynchronizationFailed";

        /// <summary>
        /// Constant SynchronizationRecovered for HealthEventType
        /// </summary>
        public const string SynchronizationRecovered = "SynchronizationRecovered";

        /// <summary>
        /// Constant UnauthorizedDisk for HealthEventType
        /// </summary>
        public const string UnauthorizedDisk = "UnauthorizedDisk";

        /// <summary>
        /// Constant UnauthorizedDiskRecovered for HealthEventType
        /// </summary>
        public const string UnauthorizedDiskRecovered = "UnauthorizedDiskRecovered";

        /// <summary>
        /// Constant UnitConnectionFailed for HealthEventType
        /// </summary>
        public const string UnitConnectionFailed = "UnitConnectionFailed";

        /// <summary>
        /// Constant UnitConnectionRestored for HealthEventType
        /// </summary>
        public const string UnitConnectionRestored = "UnitConnectionRestored";

        /// <summary>
        /// Constant UnitConnectionStopped for HealthEventType
        /// </summary>
        public const string UnitConnectionStopped = "UnitConnectionStopped";

        /// <summary>
        /// Constant UnitTricklingFailure for HealthEventType
        /// </summary>
        public const string UnitTricklingFailure = "UnitTricklingFailure";

        /// <summary>
        /// Constant UnitTricklingPartialFailure for HealthEventType
        /// </summary>
        public const string UnitTricklingPartialFailure = "UnitTricklingPartialFailure";

        /// <summary>
        /// Constant UnitTricklingSuccess for HealthEventType
        /// </summary>
        public const string UnitTricklingSuccess = "UnitTricklingSuccess";

        /// <summary>
        /// Constant VideoSignalLoss for HealthEventType
        /// </summary>
        public const string VideoSignalLoss = "VideoSignalLoss";

        /// <summary>
        /// Constant VideoSignalRecovered for HealthEventType
        /// </summary>
        public const string VideoSignalRecovered = "VideoSignalRecovered";

        /// <summary>
        /// Constant UnitTimeDriftRecovered for HealthEventType
        /// </summary>
        public const string UnitTimeDriftRecovered = "UnitTimeDriftRecovered";

        /// <summary>
        /// Constant UnitTimeDrift for HealthEventType
        /// </summary>
        public const string UnitTimeDrift = "UnitTimeDrift";

        /// <summary>
        /// Constant TransmissionRecovered for HealthEventType
        /// </summary>
        public const string TransmissionRecovered = "TransmissionRecovered";

        /// <summary>
        /// Constant TransmissionLost for HealthEventType
        /// </summary>
        public const string TransmissionLost = "TransmissionLost";

        /// <summary>
        /// Constant EdgeStorageRecovered for HealthEventType
        /// </summary>
        public const string EdgeStorageRecovered = "EdgeStorageRecovered";

        /// <summary>
        /// Constant EdgeStorageFailure for HealthEventType
        /// </summary>
        public const string EdgeStorageFailure = "EdgeStorageFailure";

        /// <summary>
        /// Constant EdgeStorageRecordingRecovered for HealthEventType
        /// </summary>
        public const string EdgeStorageRecordingRecovered = "EdgeStorageRecordingRecovered";

        /// <summary>
        /// Constant EdgeStorageRecordingFailure for HealthEventType
        /// </summary>
        public const string EdgeStorageRecordingFailure = "EdgeStorageRecordingFailure";

        /// <summary>
        /// Constant CertificateValid for HealthEventType
        /// </summary>
        public const string CertificateValid = "CertificateValid";

        /// <summary>
        /// Constant CertificateWarning for HealthEventType
        /// </summary>
        public const string CertificateWarning = "CertificateWarning";

        /// <summary>
        /// Constant CertificateError for HealthEventType
        /// </summary>
        public const string CertificateError = "CertificateError";

        /// <summary>
        /// Constant ValidDriverPack for HealthEventType
        /// </summary>
        public const string ValidDriverPack = "ValidDriverPack";

        /// <summary>
        /// Constant InvalidDriverPack for HealthEventType
        /// </summary>
        public const string InvalidDriverPack = "InvalidDriverPack";

        /// <summary>
        /// Constant ArchivingNotMonitored for HealthEventType
        /// </summary>
        public const string ArchivingNotMonitored = "ArchivingNotMonitored";

        /// <summary>
        /// Constant ApplicationConnectionNotMonitored for HealthEventType
        /// </summary>
        public const string ApplicationConnectionNotMonitored = "ApplicationConnectionNotMonitored";

        /// <summary>
        /// Constant ApplicationNotMonitored for HealthEventType
        /// </summary>
        public const string ApplicationNotMonitored = "ApplicationNotMonitored";

        /// <summary>
        /// Constant ConnectionNotMonitored for HealthEventType
        /// </summary>
        public const string ConnectionNotMonitored = "ConnectionNotMonitored";

        /// <summary>
        /// Constant UnitConnectionNotMonitored for HealthEventType
        /// </summary>
        public const string UnitConnectionNotMonitored = "UnitConnectionNotMonitored";

        /// <summary>
        /// Constant DatabaseAutomaticBackupNotMonitored for HealthEventType
        /// </summary>
        public const string DatabaseAutomaticBackupNotMonitored = "DatabaseAutomaticBackupNotMonitored";

        /// <summary>
        /// Constant DatabaseNotMonitored for HealthEventType
        /// </summary>
        public const string DatabaseNotMonitored = "DatabaseNotMonitored";

        /// <summary>
        /// Constant HighCPUUsageNotMonitored for HealthEventType
        /// </summary>
        public const string HighCPUUsageNotMonitored = "HighCPUUsageNotMonitored";

        /// <summary>
        /// Constant HighMemoryUsageNotMonitored for HealthEventType
        /// </summary>
        public const string HighMemoryUsageNotMonitored = "HighMemoryUsageNotMonitored";

        /// <summary>
        /// Constant LowDatabaseSpaceNotMonitored for HealthEventType
        /// </summary>
        public const string LowDatabaseSpaceNotMonitored = "LowDatabaseSpaceNotMonitored";

        /// <summary>
        /// Constant OffloadNotMonitored for HealthEventType
        /// </summary>
        public const string OffloadNotMonitored = "OffloadNotMonitored";

        /// <summary>
        /// Constant PatrollerNotMonitored for HealthEventType
        /// </summary>
        public const string PatrollerNotMonitored = "PatrollerNotMonitored";

        /// <summary>
        /// Constant POSDatabaseNotMonitored for HealthEventType
        /// </summary>
        public const string POSDatabaseNotMonitored = "POSDatabaseNotMonitored";

        /// <summary>
        /// Constant RoleNotMonitored for HealthEventType
        /// </summary>
        public const string RoleNotMonitored = "RoleNotMonitored";

        /// <summary>
        /// Constant RTPPacketNotMonitored for HealthEventType
        /// </summary>
        public const string RTPPacketNotMonitored = "RTPPacketNotMonitored";

        /// <summary>
        /// Constant ServiceNotMonitored for HealthEventType
        /// </summary>
        public const string ServiceNotMonitored = "ServiceNotMonitored";

        /// <summary>
        /// Constant SynchronizationNotMonitored for HealthEventType
        /// </summary>
        public const string SynchronizationNotMonitored = "SynchronizationNotMonitored";

        /// <summary>
        /// Constant VideoSignalNotMonitored for HealthEventType
        /// </summary>
        public const string VideoSignalNotMonitored = "VideoSignalNotMonitored";

        /// <summary>
        /// Constant UnauthorizedDiskNotMonitored for HealthEventType
        /// </summary>
        public const string UnauthorizedDiskNotMonitored = "UnauthorizedDiskNotMonitored";

        /// <summary>
        /// Constant ActiveAlarmsNotMonitored for HealthEventType
        /// </summary>
        public const string ActiveAlarmsNotMonitored = "ActiveAlarmsNotMonitored";

        /// <summary>
        /// Constant DirectoryNotMonitored for HealthEventType
        /// </summary>
        public const string DirectoryNotMonitored = "DirectoryNotMonitored";

        /// <summary>
        /// Constant LowArchiveSpaceNotMonitored for HealthEventType
        /// </summary>
        public const string LowArchiveSpaceNotMonitored = "LowArchiveSpaceNotMonitored";

        /// <summary>
        /// Constant LiveHealthMonitoringNotMonitored for HealthEventType
        /// </summary>
        public const string LiveHealthMonitoringNotMonitored = "LiveHealthMonitoringNotMonitored";

        /// <summary>
        /// Constant DatabaseFailoverMasterNotMonitored for HealthEventType
        /// </summary>
        public const string DatabaseFailoverMasterNotMonitored = "DatabaseFailoverMasterNotMonitored";

        /// <summary>
        /// Constant DatabaseRestoreNotMonitored for HealthEventType
        /// </summary>
        public const string DatabaseRestoreNotMonitored = "DatabaseRestoreNotMonitored";

        /// <summary>
        /// Constant UnitTricklingNotMonitored for HealthEventType
        /// </summary>
        public const string UnitTricklingNotMonitored = "UnitTricklingNotMonitored";

        /// <summary>
        /// Constant ArchiveBackupNotMonitored for HealthEventType
        /// </summary>
        public const string ArchiveBackupNotMonitored = "ArchiveBackupNotMonitored";

        /// <summary>
        /// Constant AgentNotMonitored for HealthEventType
        /// </summary>
        public const string AgentNotMonitored = "AgentNotMonitored";

        /// <summary>
        /// Constant ArchiveConsolidationNotMonitored for HealthEventType
        /// </summary>
        public const string ArchiveConsolidationNotMonitored = "ArchiveConsolidationNotMonitored";

        /// <summary>
        /// Constant CameraRecordingNotMonitored for HealthEventType
        /// </summary>
        public const string CameraRecordingNotMonitored = "CameraRecordingNotMonitored";

        /// <summary>
        /// Constant CameraConnectionNotMonitored for HealthEventType
        /// </summary>
        public const string CameraConnectionNotMonitored = "CameraConnectionNotMonitored";

        /// <summary>
        /// Constant UnitTimeDriftNotMonitored for HealthEventType
        /// </summary>
        public const string UnitTimeDriftNotMonitored = "UnitTimeDriftNotMonitored";

        /// <summary>
        /// Constant TransmissionNotMonitored for HealthEventType
        /// </summary>
        public const string TransmissionNotMonitored = "TransmissionNotMonitored";

        /// <summary>
        /// Constant EdgeStorageNotMonitored for HealthEventType
        /// </summary>
        public const string EdgeStorageNotMonitored = "EdgeStorageNotMonitored";

        /// <summary>
        /// Constant EdgeStorageRecordingNotMonitored for HealthEventType
        /// </summary>
        public const string EdgeStorageRecordingNotMonitored = "EdgeStorageRecordingNotMonitored";

        /// <summary>
        /// Constant ArchiverTricklingNotMonitored for HealthEventType
        /// </summary>
        public const string ArchiverTricklingNotMonitored = "ArchiverTricklingNotMonitored";

        /// <summary>
        /// Constant CertificateNotMonitored for HealthEventType
        /// </summary>
        public const string CertificateNotMonitored = "CertificateNotMonitored";

        /// <summary>
        /// Constant DriverPackNotMonitored for HealthEventType
        /// </summary>
        public const string DriverPackNotMonitored = "DriverPackNotMonitored";

        /// <summary>
        /// Constant ScTokenValid for HealthEventType
        /// </summary>
        public const string ScTokenValid = "ScTokenValid";

        /// <summary>
        /// Constant ScTokenError for HealthEventType
        /// </summary>
        public const string ScTokenError = "ScTokenError";

        /// <summary>
        /// Constant ScTokenNotMonitored for HealthEventType
        /// </summary>
        public const string ScTokenNotMonitored = "ScTokenNotMonitored";

        /// <summary>
        /// Constant EntityOnline for HealthEventType
        /// </summary>
        public const string EntityOnline = "EntityOnline";
  
        /// <summary>
        /// Constant EntityOffline for HealthEventType
        /// </summary>
        public const string EntityOffline = "EntityOffline";

        /// <summary>
        /// Constant EntityNotMonitored for HealthEventType
        /// </summary>
        public const string EntityNotMonitored = "EntityNotMonitored";

        /// <summary>
        /// Constant OptimizedDirectoryStartupSucceeded for HealthEventType
        /// </summary>
        public const string OptimizedDirectoryStartupSucceeded = "OptimizedDirectoryStartupSucceeded";

        /// <summary>
        /// Constant OptimizedDirectoryStartupFailed for HealthEventType
        /// </summary>
        public const string OptimizedDirectoryStartupFailed = "OptimizedDirectoryStartupFailed";

        /// <summary>
        /// Constant OptimizedDirectoryStartupNotMonitored for HealthEventType
        /// </summary>
        public const string OptimizedDirectoryStartupNotMonitored = "OptimizedDirectoryStartupNotMonitored";

        /// <value>
        /// The <see cref="List{String}" /> value
        /// </value>
        public static List<string> Values { get; private set; } = new List<string>()
        {
            "Unknown",
            "ActiveAlarms",
            "ActiveAlarmsRecovered",
            "AgentStarted",
            "AgentStopped",
            "AgentStoppedUnexpectedly",
            "AllArchivingRestarted",
            "AllArchivingStopped",
            "ApplicationConnected",
            "ApplicationDisconnectedByUser",
            "ApplicationDisconnectedUnexpectedly",
            "ApplicationStarted",
            "ApplicationStoppedByUser",
            "ApplicationStoppedUnexpectedly",
            "ArchiveBackupFailure",
            "ArchiveBackupSuccess",
            "ArchiverTricklingFailure",
            "ArchiverTricklingPartialFailure",
            "ArchiverTricklingSuccess",
            "ArchiverTricklingRetry",
            "ArchiverTricklingCancel",
            "ArchiveConsolidationFailure",
            "ArchiveConsolidationPartialFailure",
            "ArchiveConsolidationSuccess",
            "CameraConnectionEstablished",
            "CameraConnectionStoppedByUser",
            "CameraConnectionStoppedUnexpectedly",
            "CameraRecordingProblem",
            "CameraRecordingRecovered",
            "ConnectionFailed",
            "ConnectionRestored",
            "DatabaseAutomaticBackupFailed",
            "DatabaseAutomaticBackupRecovered",
            "DatabaseFailoverMasterLost",
            "DatabaseFailoverMasterRecovered",
            "DatabaseLost",
            "DatabaseRecovered",
            "DatabaseRestoreFailure",
            "DatabaseRestoreSuccess",
            "DirectoryStarted",
            "DirectoryStoppedByUser",
            "DirectoryStoppedUnexpectedly",
            "HighCPUUsage",
            "HighCPUUsageRecovered",
            "HighMemoryUsage",
            "HighMemoryUsageRecovered",
            "LiveHealthMonitoringRecovered",
            "LiveHealthMonitoringStopped",
            "LowArchiveSpace",
            "LowArchiveSpaceRecovered",
            "LowDatabaseSpace",
            "LowDatabaseSpaceRecovered",
            "OffloadFailed",
            "OffloadRecovered",
            "PatrollerOffline",
            "PatrollerOnline",
            "POSDatabaseLost",
            "POSDatabaseRecovered",
            "RoleStarted",
            "RoleStoppedByUser",
            "RoleStoppedUnexpectedly",
            "RTPPacketLoss",
            "RTPPacketLossRecovered",
            "ServiceStarted",
            "ServiceStoppedByUser",
            "ServiceStoppedUnexpectedly",
            "SynchronizationFailed",
            "SynchronizationRecovered",
            "UnauthorizedDisk",
            "UnauthorizedDiskRecovered",
            "UnitConnectionFailed",
            "UnitConnectionRestored",
            "UnitConnectionStopped",
            "UnitTricklingFailure",
            "UnitTricklingPartialFailure",
            "UnitTricklingSuccess",
            "VideoSignalLoss",
            "VideoSignalRecovered",
            "UnitTimeDriftRecovered",
            "UnitTimeDrift",
            "TransmissionRecovered",
            "TransmissionLost",
            "EdgeStorageRecovered",
            "EdgeStorageFailure",
            "EdgeStorageRecordingRecovered",
            "EdgeStorageRecordingFailure",
            "CertificateValid",
            "CertificateWarning",
            "CertificateError",
            "ValidDriverPack",
            "InvalidDriverPack",
            "ArchivingNotMonitored",
            "ApplicationConnectionNotMonitored",
            "ApplicationNotMonitored",
            "ConnectionNotMonitored",
            "UnitConnectionNotMonitored",
            "DatabaseAutomaticBackupNotMonitored",
            "DatabaseNotMonitored",
            "HighCPUUsageNotMonitored",
            "HighMemoryUsageNotMonitored",
            "LowDatabaseSpaceNotMonitored",
            "OffloadNotMonitored",
            "PatrollerNotMonitored",
            "POSDatabaseNotMonitored",
            "RoleNotMonitored",
            "RTPPacketNotMonitored",
            "ServiceNotMonitored",
            "SynchronizationNotMonitored",
            "VideoSignalNotMonitored",
            "UnauthorizedDiskNotMonitored",
            "ActiveAlarmsNotMonitored",
            "DirectoryNotMonitored",
            "LowArchiveSpaceNotMonitored",
            "LiveHealthMonitoringNotMonitored",
            "DatabaseFailoverMasterNotMonitored",
            "DatabaseRestoreNotMonitored",
            "UnitTricklingNotMonitored",
            "ArchiveBackupNotMonitored",
            "AgentNotMonitored",
            "ArchiveConsolidationNotMonitored",
            "CameraRecordingNotMonitored",
            "CameraConnectionNotMonitored",
            "UnitTimeDriftNotMonitored",
            "TransmissionNotMonitored",
            "EdgeStorageNotMonitored",
            "EdgeStorageRecordingNotMonitored",
            "ArchiverTricklingNotMonitored",
            "CertificateNotMonitored",
            "DriverPackNotMonitored",
            "ScTokenValid",
            "ScTokenError",
            "ScTokenNotMonitored",
            "EntityOnline",
            "EntityOffline",
            "EntityNotMonitored",
            "OptimizedDirectoryStartupSucceeded",
            "OptimizedDirectoryStartupFailed",
            "OptimizedDirectoryStartupNotMonitored"
        };
    }

}
