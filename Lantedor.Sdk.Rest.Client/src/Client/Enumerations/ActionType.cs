/*
 * Names each action type as a string constant and maps every one of them to an integer id, so
 * callers can work with readable names and still get the number for a name. Values lists the names
 * in declaration order. The static constructor fills InternalIdDict once, before the first use of
 * either static property. The const fields are fixed at compile time, and reading them does not
 * run that constructor, so only Values and InternalIdDict depend on it. Names, list entries and
 * dictionary entries are three hand-kept copies that must stay in step.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
	/// <summary>
	/// Works as a string-valued enumeration with a side table of ids and has no instance state;
	/// list position and id are unrelated, so neither can be derived from the other.
	/// </summary>
	public class ActionType
    {
	    /// <summary>
	    /// Each constant's value equals its identifier, and that string serves both as the Values
	    /// entry and as the dictionary key.
	    /// </summary>
	    public const string None = "None";
		public const string ForwardAlarm = "ForwardAlarm";
		public const string SendMessage = "SendMessage";
		public const string PlaySound = "PlaySound";
		public const string DisplayEntity = "DisplayEntity";
		public const string CorrelationSendDatums = "CorrelationSendDatums";
		public const string Custom = "Custom";
		public const string EmergencyDoorReset = "EmergencyDoorReset";
		public const string EmergencyDoorKeepAlive = "EmergencyDoorKeepAlive";
		public const string DoorStartTest = "DoorStartTest";
		public const string AckIntrusionAlarm = "AckIntrusionAlarm";
		public const string AbortMacro = "AbortMacro";
		public const string ArmIntrusionArea = "ArmIntrusionArea";
		public const string ChangePasswordResult = "ChangePasswordResult";
		public const string ClearTasks = "ClearTasks";
		public const string SetTileContent = "SetTileContent";
		public const string CustomAcknowledgeAlarm = "CustomAcknowledgeAlarm";
		public const string DisarmIntrusionArea = "DisarmIntrusionArea";
		public const string EditAlarmContext = "EditAlarmContext";
		public const string ExternalSystemEditAlarmContext = "ExternalSystemEditAlarmContext";
		public const string ShuntDevice = "ShuntDevice";
		public const string SendEmailReport = "SendEmailReport";
		public const string SendEmailSnapshotReport = "SendEmailSnapshotReport";
		public const string ExecuteCustomAlarmPanelAction = "ExecuteCustomAlarmPanelAction";
		public const string RunMacro = "RunMacro";
		public const string ExportReport = "ExportReport";
		public const string AntiPassbackExemption = "AntiPassbackExemption";
		public const string GenerateAndChangePassword = "GenerateAndChangePassword";
		public const string UnitAssistantMessage = "UnitAssistantMessage";
		public const string RenewExpiringCertificates = "RenewExpiringCertificates";
		public const string GetPasswordAttempts = "GetPasswordAttempts";
		public const string GetPasswordAttemptsResult = "GetPasswordAttemptsResult";
		public const string RecoverPassword = "RecoverPassword";
		public const string RecoverPasswordResult = "RecoverPasswordResult";
		public const string GetTileContent = "GetTileContent";
		public const string Open = "Open";
		public const string UnlockPerimeterDoorsOfArea = "UnlockPerimeterDoorsOfArea";
		public const string OverrideLockingSchedule = "OverrideLockingSchedule";
		public const string PostponeIntrusionAreaArming = "PostponeIntrusionAreaArming";
		public const string ProtectLprEvent = "ProtectLprEvent";
		public const string PtzCommand = "PtzCommand";
		public const string PeopleCountReset = "PeopleCountReset";
		public const string ModifyPeopleCount = "ModifyPeopleCount";
		public const string ResetParkingZoneInventory = "ResetParkingZoneInventory";
		public const string SendEmail = "SendEmail";
		public const string SetAccessPermissionLevel = "SetAccessPermissionLevel";
		public const string SetDoorMaintenanceMode = "SetDoorMaintenanceMode";
		public const string SetParkingZoneOccupancy = "SetParkingZoneOccupancy";
		public const string SetReaderMode = "SetReaderMode";
		public const string SetReaderShunted = "SetReaderShunted";
		public const string SetThreatLevel = "SetThreatLevel";
		public const string SetUserLevel = "SetUserLevel";
		public const string ShowOriginalStreamsForAllTiles = "ShowOriginalStreamsForAllTiles";
		public const string ShowProtectedStreamsForAllTiles = "ShowProtectedStreamsForAllTiles";
		public const string SilenceBuzzer = "SilenceBuzzer";
		public const string SoundBuzzer = "SoundBuzzer";
		public const string StartOfflineSynchronization = "StartOfflineSynchronization";
		public const string StartRecording = "StartRecording";
		public const string StopRecording = "StopRecording";
		public const string TriggerIntrusionAlarm = "TriggerIntrusionAlarm";
		public const string TriggerOutput = "TriggerOutput";
		public const string LprUnitTriggerRead = "LprUnitTriggerRead";
		public const string TriggerPastReadMatching = "TriggerPastReadMatching";
		public const string ExternalSystemTriggerSynchronization = "ExternalSystemTriggerSynchronization";
		public const string UnprotectLprEvent = "UnprotectLprEvent";
		public const string EnforceParkingZoneViolation = "EnforceParkingZoneViolation";
		public const string BypassInput = "BypassInput";
		public const string FederatedCommunicationsAction = "FederatedCommunicationsAction";
		public const string SilenceIntrusionAlarm = "SilenceIntrusionAlarm";
		public const string UnbypassInput = "UnbypassInput";
		public const string IdentityManualConfirmation = "IdentityManualConfirmation";
		public const string EmergencyDoorUnlockPostpone = "EmergencyDoorUnlockPostpone";
		public const string EmergencyDoorGrantRex = "EmergencyDoorGrantRex";
		public const string AddBookmark = "AddBookmark";
		public const string ArmZone = "ArmZone";
		public const string DeleteBookmark = "DeleteBookmark";
		public const string DisarmZone = "DisarmZone";
		public const string DisplayOnAnalogMonitor = "DisplayOnAnalogMonitor";
		public const string EditBookmark = "EditBookmark";
		public const string GoHome = "GoHome";
		public const string GotoPreset = "GotoPreset";
		public const string BoostQualityOnMotion = "BoostQualityOnMotion";
		public const string BoostQualityManual = "BoostQualityManual";
		public const string UnitReset = "UnitReset";
		public const string BoostQualityAsScheduled = "BoostQualityAsScheduled";
		public const string RunPattern = "RunPattern";
		public const string ExecuteActionPlan = "ExecuteActionPlan";
		public const string TriggerAlarm = "TriggerAlarm";

		/// <summary>
		/// Order follows the constants: index 0 is None and index 1 is ForwardAlarm, but
		/// ForwardAlarm's id is 28677, so an index into this list cannot stand in for an id.
		/// Membership tests are ordinal and case-sensitive, so "sendemail" is not found.
		/// </summary>
		public static List<string> Values { get; private set; } = new List<string> { "None", "ForwardAlarm", "SendMessage", "PlaySound", "DisplayEntity", "CorrelationSendDatums", "Custom", "EmergencyDoorReset", "EmergencyDoorKeepAlive", "DoorStartTest", "AckIntrusionAlarm", "AbortMacro", "ArmIntrusionArea", "ChangePasswordResult", "ClearTasks", "SetTileContent", "CustomAcknowledgeAlarm", "DisarmIntrusionArea", "EditAlarmContext", "ExternalSystemEditAlarmContext", "ShuntDevice", "SendEmailReport", "SendEmailSnapshotReport", "ExecuteCustomAlarmPanelAction", "RunMacro", "ExportReport", "AntiPassbackExemption", "GenerateAndChangePassword", "UnitAssistantMessage", "RenewExpiringCertificates", "GetPasswordAttempts", "GetPasswordAttemptsResult", "RecoverPassword", "RecoverPasswordResult", "GetTileContent", "Open", "UnlockPerimeterDoorsOfArea", "OverrideLockingSchedule", "PostponeIntrusionAreaArming", "ProtectLprEvent", "PtzCommand", "PeopleCountReset", "ModifyPeopleCount", "ResetParkingZoneInventory", "SendEmail", "SetAccessPermissionLevel", "SetDoorMaintenanceMode", "SetParkingZoneOccupancy", "SetReaderMode", "SetReaderShunted", "SetThreatLevel", "SetUserLevel", "ShowOriginalStreamsForAllTiles", "ShowProtectedStreamsForAllTiles", "SilenceBuzzer", "SoundBuzzer", "StartOfflineSynchronization", "StartRecording", "StopRecording", "TriggerIntrusionAlarm", "TriggerOutput", "LprUnitTriggerRead", "TriggerPastReadMatching", "ExternalSystemTriggerSynchronization", "UnprotectLprEvent", "EnforceParkingZoneViolation", "BypassInput", "FederatedCommunicationsAction", "SilenceIntrusionAlarm", "UnbypassInput", "IdentityManualConfirmation", "EmergencyDoorUnlockPostpone", "EmergencyDoorGrantRex", "AddBookmark", "ArmZone", "DeleteBookmark", "DisarmZone", "DisplayOnAnalogMonitor", "EditBookmark", "GoHome", "GotoPreset", "BoostQualityOnMotion", "BoostQualityManual", "UnitReset", "BoostQualityAsScheduled", "RunPattern", "ExecuteActionPlan", "TriggerAlarm" };

		/// <summary>
		/// Keyed by the name strings with the default ordinal, case-sensitive comparer:
		/// InternalIdDict["SendEmail"] gives 1, while InternalIdDict["sendemail"] or any name not
		/// added throws KeyNotFoundException, and TryGetValue returns false instead. Its
		/// initializer runs before the static constructor body, so the dictionary exists, empty,
		/// when the Add calls start. The setter is private, but the Dictionary stays writable, so
		/// outside Add or Remove calls change the mapping for all readers.
		/// </summary>
		public static Dictionary<string, int> InternalIdDict { get; private set; } = new Dictionary<string, int>();

		/// <summary>
		/// Fills InternalIdDict with one Add per constant. Add throws ArgumentException on a key
		/// already present, so if two constants shared a string or a name were added twice, the
		/// constructor would fail and every later use of Values or InternalIdDict would throw
		/// TypeInitializationException. Add checks only keys, not ids, so a repeated id would be
		/// accepted without error. The order of the Add calls has no effect on lookups.
		/// </summary>
		static ActionType()
        {
            // None maps to 0; the other ids do not follow list position, for example Custom,
            // seventh in the list, maps to 11.
            InternalIdDict.Add(None, 0);
            InternalIdDict.Add(ForwardAlarm, 28677);
            InternalIdDict.Add(SendMessage, 4097);
            InternalIdDict.Add(PlaySound, 4098);
            InternalIdDict.Add(DisplayEntity, 24577);
            InternalIdDict.Add(CorrelationSendDatums, 155905);
            InternalIdDict.Add(Custom, 11);
            // EmergencyDoorReset, EmergencyDoorKeepAlive and DoorStartTest take the adjacent ids
            // 90117 to 90119, but nothing here relies on that adjacency.
            InternalIdDict.Add(EmergencyDoorReset, 90117);
            InternalIdDict.Add(EmergencyDoorKeepAlive, 90118);
            InternalIdDict.Add(DoorStartTest, 90119);
            InternalIdDict.Add(AckIntrusionAlarm, 98313);
            InternalIdDict.Add(AbortMacro, 69634);
            InternalIdDict.Add(ArmIntrusionArea, 98304);
            InternalIdDict.Add(ChangePasswordResult, 20499);
            InternalIdDict.Add(ClearTasks, 94209);
            InternalIdDict.Add(SetTileContent, 24591);
            InternalIdDict.Add(CustomAcknowledgeAlarm, 28676);
            InternalIdDict.Add(DisarmIntrusionArea, 98305);
            InternalIdDict.Add(EditAlarmContext, 28679);
            InternalIdDict.Add(ExternalSystemEditAlarmContext, 36883);
            InternalIdDict.Add(ShuntDevice, 90114);
            InternalIdDict.Add(SendEmailReport, 73728);
            InternalIdDict.Add(SendEmailSnapshotReport, 73731);
            InternalIdDict.Add(ExecuteCustomAlarmPanelAction, 98311);
            InternalIdDict.Add(RunMacro, 69633);
            InternalIdDict.Add(ExportReport, 73730);
            // Small ids such as 10 here and 11 for Custom appear alongside five- and six-digit
            // ones, so the table gives no width or range against which to check ids.
            InternalIdDict.Add(AntiPassbackExemption, 10);
            InternalIdDict.Add(GenerateAndChangePassword, 20498);
            InternalIdDict.Add(UnitAssistantMessage, 159745);
            InternalIdDict.Add(RenewExpiringCertificates, 20500);
            InternalIdDict.Add(GetPasswordAttempts, 20502);
            InternalIdDict.Add(GetPasswordAttemptsResult, 20503);
            InternalIdDict.Add(RecoverPassword, 20504);
            InternalIdDict.Add(RecoverPasswordResult, 20505);
            InternalIdDict.Add(GetTileContent, 24589);
            InternalIdDict.Add(Open, 12289);
            InternalIdDict.Add(UnlockPerimeterDoorsOfArea, 12292);
            InternalIdDict.Add(OverrideLockingSchedule, 90113);
            InternalIdDict.Add(PostponeIntrusionAreaArming, 98307);
            InternalIdDict.Add(ProtectLprEvent, 86016);
            InternalIdDict.Add(PtzCommand, 32770);
            InternalIdDict.Add(PeopleCountReset, 12290);
            InternalIdDict.Add(ModifyPeopleCount, 24588);
            InternalIdDict.Add(ResetParkingZoneInventory, 86027);
            // Similar names carry unrelated ids: SendEmail is 1, while SendEmailReport is 73728
            // and SendEmailSnapshotReport is 73731, so an id cannot be inferred from a name's
            // prefix.
            InternalIdDict.Add(SendEmail, 1);
            InternalIdDict.Add(SetAccessPermissionLevel, 139522);
            InternalIdDict.Add(SetDoorMaintenanceMode, 90112);
            InternalIdDict.Add(SetParkingZoneOccupancy, 86029);
            InternalIdDict.Add(SetReaderMode, 139524);
            InternalIdDict.Add(SetReaderShunted, 139525);
            InternalIdDict.Add(SetThreatLevel, 139523);
            InternalIdDict.Add(SetUserLevel, 139521);
            InternalIdDict.Add(ShowOriginalStreamsForAllTiles, 24600);
            InternalIdDict.Add(ShowProtectedStreamsForAllTiles, 24601);
            // The adds follow no numeric order: SilenceBuzzer gets 5 and is added before
            // SoundBuzzer, which gets 4.
            InternalIdDict.Add(SilenceBuzzer, 5);
            InternalIdDict.Add(SoundBuzzer, 4);
            InternalIdDict.Add(StartOfflineSynchronization, 20487);
            InternalIdDict.Add(StartRecording, 16385);
            InternalIdDict.Add(StopRecording, 16386);
            InternalIdDict.Add(TriggerIntrusionAlarm, 98306);
            InternalIdDict.Add(TriggerOutput, 65537);
            InternalIdDict.Add(LprUnitTriggerRead, 86018);
            InternalIdDict.Add(TriggerPastReadMatching, 86026);
            InternalIdDict.Add(ExternalSystemTriggerSynchronization, 36871);
            InternalIdDict.Add(UnprotectLprEvent, 86025);
            InternalIdDict.Add(EnforceParkingZoneViolation, 86028);
            InternalIdDict.Add(BypassInput, 98314);
            InternalIdDict.Add(FederatedCommunicationsAction, 155649);
            InternalIdDict.Add(SilenceIntrusionAlarm, 98312);
            InternalIdDict.Add(UnbypassInput, 98315);
            InternalIdDict.Add(IdentityManualConfirmation, 12293);
            InternalIdDict.Add(EmergencyDoorUnlockPostpone, 90116);
            InternalIdDict.Add(EmergencyDoorGrantRex, 90115);
            InternalIdDict.Add(AddBookmark, 16387);
            InternalIdDict.Add(ArmZone, 102400);
            InternalIdDict.Add(DeleteBookmark, 16390);
            InternalIdDict.Add(DisarmZone, 102401);
            InternalIdDict.Add(DisplayOnAnalogMonitor, 139265);
            InternalIdDict.Add(EditBookmark, 16389);
            InternalIdDict.Add(GoHome, 32780);
            InternalIdDict.Add(GotoPreset, 16388);
            InternalIdDict.Add(BoostQualityOnMotion, 32772);
            InternalIdDict.Add(BoostQualityManual, 32773);
            InternalIdDict.Add(UnitReset, 20481);
            InternalIdDict.Add(BoostQualityAsScheduled, 32771);
            InternalIdDict.Add(RunPattern, 32769);
            // ExecuteActionPlan has the largest id in the table, 196608, which fits easily in an
            // int.
            InternalIdDict.Add(ExecuteActionPlan, 196608);
            // TriggerAlarm is the last constant and the last entry; a new action type needs its
            // const, its Values string and an Add here.
            InternalIdDict.Add(TriggerAlarm, 28673);
        }
	}
}
