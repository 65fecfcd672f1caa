/*
 * Holds fixed Guid identifiers for activity types as static readonly fields and gathers them into
 * the Values list. Each field is parsed from a braced hex string by the Guid constructor when the
 * type's static initializer runs, which happens before any of its members is first read. If one
 * string were malformed, that initializer would throw, and every later access to the class would
 * fail with a TypeInitializationException. Static initializers run in textual order, so Values,
 * declared after all the fields, is filled with the already parsed values. Values is written out
 * by hand rather than built by reflection, so each new field must also be added to it.
 */
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// Activity types known by the SDK.
    /// </summary>
    public static class KnownActivityTypes
    {
        /// <summary>
        /// None is the first entry in Values, so a membership check against Values accepts it like
        /// any other activity type.
        /// </summary>
        public static readonly Guid None = new Guid("{00000000-0000-0000-0000-000000000000}");
        /// <summary>
        /// The Guid constructor accepts this braced 32-digit form and reads the hex digits without
        /// regard to case. The lower-case strings further down therefore produce values that
        /// compare equal to the same digits written in upper case.
        /// </summary>
        public static readonly Guid EntityConnection = new Guid("{83DB5657-1E70-4364-85B4-C292EF0FBB49}");
        /// <summary>
        /// These three strings differ only in their last hex digit, but they are still distinct
        /// Guids because equality compares all 16 bytes. Swapping two of them between names would
        /// silently change which activity each name matches.
        /// </summary>
        public static readonly Guid LiveStreamingRequestedFederation = new Guid("{810A6806-BB8C-44E1-8E0C-5505E6588FC9}");
        public static readonly Guid PlaybackRequestedFederation = new Guid("{810A6806-BB8C-44E1-8E0C-5505E6588FC7}");
        public static readonly Guid EntityDisconnection = new Guid("{810A6806-BB8C-44E1-8E0C-5505E6588FC8}");
        public static readonly Guid SequencePaused = new Guid("{199979D7-95C9-446F-AF7B-9229458A818B}");
        public static readonly Guid SequenceResumed = new Guid("{FA0658B0-B8F5-4B51-AC15-56A9702F92B5}");
        public static readonly Guid Playback = new Guid("{19F074CE-DB09-404A-A96C-377EFDEA78C3}");
        public static readonly Guid PrintSnapshot = new Guid("{EBC904AC-A79C-427B-9D9C-36618D466B6A}");
        public static readonly Guid SaveSnapshot = new Guid("{8C57DAE3-F586-42B8-8E49-007F97100595}");
        public static readonly Guid PtzCommands = new Guid("{C3538100-0B6B-4B0B-9238-B6D9CE3C0D73}");
        public static readonly Guid PtzLocked = new Guid("{9433770C-5A5F-465B-BAE9-7A352E91E5B8}");
        public static readonly Guid PtzZoomByUser = new Guid("{C591C995-2CDC-4B83-867A-8D5D6A9AD4EF}");
        public static readonly Guid PtzZoomByUserStopped = new Guid("{3FE83EDA-6539-4203-9895-1A105E7B6CE6}");
        public static readonly Guid PtzActivated = new Guid("{263CE33E-52FF-498D-B1DD-78EFB832B845}");
        public static readonly Guid VideoExport = new Guid("{0CC65A44-CBCF-429F-AFA8-093006C13C5F}");
        public static readonly Guid EnableVisualTracking = new Guid("{2E4EB6A8-426E-498D-8F2E-C76A6E842F67}");
        public static readonly Guid DisableVisualTracking = new Guid("{B689A5C1-DAB3-49C6-9863-16149129F85A}");
        public static readonly Guid PlaybackBookmarkAdded = new Guid("{E650DFC1-A0FD-4A04-A586-FC7C69FDA3C5}");
        public static readonly Guid PlaybackBookmarkModified = new Guid("{B43383DC-9911-4702-B906-AE5645A026F2}");
        public static readonly Guid PlaybackBookmarkDeleted = new Guid("{45C3CB6E-4CAA-4BBB-A04C-0B3C7225C460}");
        public static readonly Guid RebootVideoUnit = new Guid("{1278F3E3-3570-4345-B3EC-94527FEAC463}");
        public static readonly Guid IdentifyVideoUnit = new Guid("{1C427C4C-219A-47F7-AD3F-7B3650C2B6D7}");
        public static readonly Guid GenerateReport = new Guid("{2F8FCAD4-8FE3-4F4E-84A1-50960DE38EA7}");
        public static readonly Guid PrintReport = new Guid("{41F901F2-5471-4B23-9D27-EE6FA0FE2D14}");
        public static readonly Guid ExportReport = new Guid("{46EF48D3-9113-4338-B159-23D235158960}");
        public static readonly Guid PrintHitEvidenceReport = new Guid("{B8558908-0E63-4B8A-9E17-0930103ED429}");
        public static readonly Guid DismissHealthEvent = new Guid("{F2990A97-DE02-41D9-92D7-485C8F77B02C}");
        public static readonly Guid PlateFiltering = new Guid("{DF92643F-1929-45F5-9806-E6C8F772763D}");
        public static readonly Guid PlateEditor = new Guid("{7E09D0DC-74E5-4DB6-B990-F5CB89118CFB}");
        public static readonly Guid ApplicationUpdate = new Guid("{4C39FDA4-193D-47E1-9B42-0309835F6862}");
        public static readonly Guid CardHolderCredentialRequest = new Guid("{947D8EFD-18CA-4873-9605-2752D20053B2}");
        public static readonly Guid CardHolderCredentialRequestCancellation = new Guid("{C928F02C-8B6E-4E10-8ADC-54034ADCEDD7}");
        public static readonly Guid CardHolderCredentialRequestCompletion = new Guid("{0035194C-48CC-4DA8-987C-3634A1667177}");
        public static readonly Guid BadgePrint = new Guid("{29B50D23-FF2E-49FA-AE3D-E2344BFFC7C6}");
        public static readonly Guid AnalogMonitorConnection = new Guid("{5A229FF8-1D93-4975-9CF0-A77B0816B67A}");
        public static readonly Guid AnalogMonitorDisconnection = new Guid("{005AD46A-4DD2-429A-A803-AAD975D84D3D}");
        public static readonly Guid SetThreatLevel = new Guid("{5DCF427B-7CC2-49ED-BC4B-0A49C65C84FB}");
        public static readonly Guid ResetThreatLevel = new Guid("{1BB49331-CBC1-4A6E-95B0-552955111EEA}");
        public static readonly Guid SubscribeRemoteSecurityDesk = new Guid("{2C724AFC-3A8C-4955-8377-F1590EE2D5B8}");
        public static readonly Guid UnsubscribeRemoteSecurityDesk = new Guid("{056D2773-85B4-46E4-B235-31DFDDF73D11}");
        public static readonly Guid UserLogon = new Guid("{6D31F3BA-CE47-4334-A4C2-0FD108536C4D}");
        public static readonly Guid UserLogoff = new Guid("{55CAC5B7-8C6B-4D43-9BF7-EA621EA3D8C7}");
        public static readonly Guid CameraBlock = new Guid("{D7D15780-D4F9-45C2-9C5C-34F8CCF1C56D}");
        public static readonly Guid CameraUnblock = new Guid("{7B1BA0CD-3026-4FA6-81F9-1DD165D77DA4}");
        public static readonly Guid VideoArchiveDeleted = new Guid("{5AD7D3C0-9E1C-4267-9EB4-B4EE52F9AF1B}");
        public static readonly Guid TriggerOutput = new Guid("{39CC5265-2E0E-46E0-A457-84A78333746E}");
        /// <summary>
        /// Guid equality compares values, not references, so an identifier received from a response
        /// matches these fields through == or Equals. This holds however the received text was
        /// cased or braced before it was parsed.
        /// </summary>
        public static readonly Guid AcknowledgeAlarm = new Guid("{D4328EC7-FF4D-4A30-8FD7-F7FA4E43842C}");
        public static readonly Guid ForceAcknowledgeAlarm = new Guid("{10CAF1E6-A86F-4EE5-86B3-68487ED0D960}");
        public static readonly Guid ForceAcknowledgeAllAlarm = new Guid("{97B212C9-AD8B-4F4C-A66D-A97D964FD8B8}");
        public static readonly Guid TriggerAlarm = new Guid("{4063BB2B-34B8-4641-B20E-CC5FAC991538}");
        public static readonly Guid SnoozeAlarm = new Guid("{F31CF30F-E9D7-46C1-8504-5AEF620433ED}");
        public static readonly Guid ForwardAlarm = new Guid("{65D23E1B-049F-4905-9973-BF14CD472C5B}");
        public static readonly Guid AlarmContextEdited = new Guid("{1B71A6C2-4EAC-4647-BBAC-7CCB4AED859C}");
        public static readonly Guid ArchiverTricklingStarted = new Guid("{E2471D4B-06AF-4C29-BF5A-8C2CDCA01261}");
        public static readonly Guid ArchiverTricklingStopped = new Guid("{E2E165A0-6E8E-47D5-B999-BD0DB7E5A980}");
        public static readonly Guid UnitTricklingStarted = new Guid("{16222E51-F574-40BE-B52B-2EBD8D69890C}");
        public static readonly Guid UnitTricklingStopped = new Guid("{2C378DE0-5808-44CB-BFE5-300500892BA7}");
        public static readonly Guid ArchiveBackupStarted = new Guid("{62FEB45D-A048-4639-9E08-B53F962D937D}");
        public static readonly Guid ArchiveBackupStopped = new Guid("{7317C2C4-B2AE-4C05-B2B3-6DF597F2C78E}");
        public static readonly Guid ArchiveRestoreStarted = new Guid("{891D99E5-09C2-4523-84A9-7594BE8EEFE3}");
        public static readonly Guid ArchiveRestoreStopped = new Guid("{A15510B7-53C1-4135-B0D2-ED0E96A83FB0}");
        public static readonly Guid ArmZone = new Guid("{30F1FFA7-E4E8-4E90-8015-4FB1FD0E58E3}");
        public static readonly Guid DisarmZone = new Guid("{4AD2D48F-4BDD-4DEA-916B-7AB4389817CF}");
        public static readonly Guid MasterArmIntrusionArea = new Guid("{234B5509-021A-4F79-A53F-3A05FC29FFC2}");
        public static readonly Guid PerimeterArmIntrusionArea = new Guid("{F62AE361-3649-42FE-A162-26EBBF3ACC70}");
        public static readonly Guid DisarmIntrusionArea = new Guid("{351C896B-9229-43E3-B4D8-D46E2A862E65}");
        /// <summary>
        /// The switch to lower-case hex here has no effect on the value. Guid.ToString() always
        /// formats lower case without braces, so matching should compare parsed Guids rather than
        /// raw strings.
        /// </summary>
        public static readonly Guid TriggerIntrusionArea = new Guid("{96aa2f34-d00b-4e07-984b-64ced44ee3f1}");
        public static readonly Guid ShuntDevice = new Guid("{c7ba11f1-0a40-436c-a2af-06a410b3c539}");
        public static readonly Guid ForgiveAntipassbackViolation = new Guid("{9c191448-30a5-4aaa-9563-522191cd5b0e}");
        public static readonly Guid DoorManuallyUnlocked = new Guid("{ef8b907d-02e0-4578-85ba-0e620550f16a}");
        public static readonly Guid DoorMaintenanceModeSet = new Guid("{580df2f2-2bf3-40ed-af9f-e7dbce06d264}");
        public static readonly Guid DoorMaintenanceModeCancelled = new Guid("{45aa2559-1e0f-41f5-a6b9-54e8711163d7}");
        public static readonly Guid LockingOverrideOfDoorUnlockSchedule = new Guid("{4a33ba1f-4a38-482a-ba86-bf0f70d143f7}");
        public static readonly Guid LprUnitTriggerRead = new Guid("{83cb87ac-d735-4403-a556-9720ddb7d643}");
        public static readonly Guid UnlockingOverrideOfDoorUnlockingSchedule = new Guid("{d451fa85-fc79-45cb-8106-694b811bd510}");
        public static readonly Guid UnlockScheduleOverrideCancelled = new Guid("{81c93dc3-829a-4615-880b-29f8bf63c9b4}");
        public static readonly Guid PrintReadEvidenceReport = new Guid("{ca9bebc0-2a6b-4076-adbc-46ef35a64295}");
        public static readonly Guid ReconnectVideoUnit = new Guid("{39c07848-9340-40f0-ba76-b57538582601}");
        public static readonly Guid EditRead = new Guid("{f5a7b69e-c852-4a15-97c6-c8eb93259786}");
        public static readonly Guid UserLogonFailed = new Guid("{20f11487-085a-4785-834b-8e41cdcdd616}");
        public static readonly Guid StartProtectSequence = new Guid("{360c9788-9321-42a1-9458-5f95fcf54225}");
        public static readonly Guid StopProtectSequence = new Guid("{3feea78d-2159-48ef-a639-347a45453044}");
        public static readonly Guid VideoRequestNotSuccessful = new Guid("{c54c90e7-9501-4108-81e6-6c81f80d555f}");
        public static readonly Guid RebootAccessControlUnit = new Guid("{e473cf71-50df-4422-9990-60d10ad26426}");
        public static readonly Guid AccessControlUnitManualSyncStarted = new Guid("{3ff46baa-baaa-4b92-a14e-be79c1cf4097}");
        public static readonly Guid SilenceIntrusionAreaAlarm = new Guid("{440beb3f-62ae-4bd9-93fd-0a0f522a69a2}");
        public static readonly Guid AcknowledgeIntrusionAreaAlarm = new Guid("{2cfa81af-4755-4fe0-b3ab-d764aa5f1f1d}");
        public static readonly Guid DeleteLprHit = new Guid("{83890d91-2100-4159-b2d5-f56d50ce772e}");
        public static readonly Guid ProtectLprEvent = new Guid("{a563d740-0e9e-48c1-b78d-ada8b39015cd}");
        public static readonly Guid UnprotectLprEvent = new Guid("{a9a50475-1386-4732-aef0-e0e956a28923}");
        public static readonly Guid TriggerPastReadMatching = new Guid("{54217383-838e-4b79-bf79-e34c95dc963b}");
        public static readonly Guid ResetParkingZoneInventory = new Guid("{4e6949a7-1063-4163-bde5-c0533909e2fc}");
        /// <summary>
        /// Upper-case hex in the middle of the lower-case run parses to an ordinary value. Mixed
        /// casing is not a reason to rewrite a string, and changing any digit while doing so would
        /// change the identifier.
        /// </summary>
        public static readonly Guid SetParkingZoneOccupancy = new Guid("{5B79A3EC-8A83-457B-97CC-5DFAB382B117}");
        public static readonly Guid BandwidthLimitExceeded = new Guid("{76cc9c4b-0525-431f-920e-3cbfe099ba81}");
        public static readonly Guid ArchiveConsolidationStarted = new Guid("{8cc17f3e-1f17-47c6-8f87-df43489a14d3}");
        public static readonly Guid ArchiveConsolidationStopped = new Guid("{34e5453b-738f-4f33-845f-f92cabcbc85b}");
        public static readonly Guid ManualRecordingStarted = new Guid("{30b4fc0f-ebdb-4c2e-82e5-03b4d955e214}");
        public static readonly Guid ManualRecordingStopped = new Guid("{45d37ee1-3b75-47f3-bcad-d741f5e84423}");
        public static readonly Guid CloseParkingSessions = new Guid("{8CEBC363-1CAF-4B9C-96A0-DCB7DEBF1E96}");
        public static readonly Guid EnforceInLotViolation = new Guid("{3b043894-c577-4648-891a-8659d47ba0be}");
        public static readonly Guid AccessControlUnitFirmwareUpgradeScheduled = new Guid("{9a943f88-6722-401b-b6a5-7c0aebfe8118}");
        public static readonly Guid AccessControlUnitPlatformUpgradeScheduled = new Guid("{e3d1db87-c868-4425-8090-cff323ebfffe}");
        public static readonly Guid AccessControlUnitFirmwareUpgradeCancelled = new Guid("{553591f3-1da6-45ee-8d5d-35fa08792ffa}");
        public static readonly Guid LprUnitFirmwareUpgradeCancelled = new Guid("{E703446D-A527-418A-9F18-A84B51D48CF7}");
        public static readonly Guid DoorExplicitlyUnlocked = new Guid("{c76ac1c8-3cdc-495b-9aaf-b95b7a59da30}");
        public static readonly Guid UnlockAllPerimeterDoorsOfArea = new Guid("{eeb869ed-4ce4-4e46-b06d-2a5e41800730}");
        public static readonly Guid CardholderRemovedFromArea = new Guid("{f4cfde5f-35c0-403a-965c-38431aaa2db5}");
        public static readonly Guid CardholderAddedToArea = new Guid("{923E8A12-D6A6-48FC-80F7-60E441653E54}");
        public static readonly Guid PeopleCountReset = new Guid("{c01696a4-d90d-469d-96e3-8711ffa0c662}");
        public static readonly Guid LprUnitFirmwareUpgradeScheduled = new Guid("{BA33A112-D077-4A3E-927A-44F26C846DE7}");
        public static readonly Guid AccessControlUnitAndDownstreamFirmwareUpgradeScheduled = new Guid("{121ef4e3-7dd1-42d9-aaf1-03108336504f}");
        public static readonly Guid AccessControlDownstreamFirmwareUpgradeScheduled = new Guid("{517c0b70-9ae1-4592-9d80-c70182c56626}");
        public static readonly Guid EnableAccessControlUnitSupportLogs = new Guid("{4469B60F-792E-46B8-8DFD-A6F7016E3A28}");
        public static readonly Guid DisableAccessControlUnitSupportLogs = new Guid("{4D235B90-0C4F-4825-80A9-1044B189981A}");
        public static readonly Guid PrivacyProtectionRemoved = new Guid("{a800a931-f8cf-4d72-aa22-75d4029f2fda}");
        public static readonly Guid TrustedUnitCertificateReset = new Guid("{47b86c20-d5bf-46b1-aae4-3bbf6e68f621}");
        public static readonly Guid LockingOverrideOfFloorAccessSchedule = new Guid("{86d3192c-1400-46b7-aa9f-fd2f459f3305}");
        public static readonly Guid UnlockingOverrideOfFloorAccessSchedule = new Guid("{a2226025-0eab-4d71-bdad-293e2162d2c5}");
        public static readonly Guid OverrideOfFloorAccessScheduleCancelled = new Guid("{fb23bc03-e49a-4623-b7ae-e41ea24a3d56}");
        public static readonly Guid BypassIntrusionArea = new Guid("{6DA3F55E-5415-4849-A1C9-5C8891C3E264}");
        public static readonly Guid UnbypassIntrusionArea = new Guid("{EDC70AF7-1957-48FC-ADD7-E9C4B1A019C2}");
        public static readonly Guid RevokeKeyStream = new Guid("{C18BEF83-4E43-4C4F-AF6C-8E49BBF9B729}");
        public static readonly Guid MacroStarted = new Guid("{CD4C2E25-D1A1-4EEB-B5CE-79438CCF9B2B}");
        public static readonly Guid MacroAborted = new Guid("{7DBBDED7-1657-468B-8591-C489DAEE5EB6}");
        public static readonly Guid ChangeUnitPassword = new Guid("{7D893319-1230-4492-849B-9608B32A3356}");
        public static readonly Guid ExportUnitPasswords = new Guid("{2719C702-8986-46AF-A353-A9D598451EA8}");
        public static readonly Guid SetMinimumSecurityClearance = new Guid("{d43bd7c1-cdc7-4afa-bb0f-18272e8949cd}");
        public static readonly Guid GetPasswordChangeAttempts = new Guid("{F6BE558B-1487-41FE-B4D0-E7480325AB7E}");
        public static readonly Guid RecoverUnitPassword = new Guid("{578672B1-69B2-4FD0-AA7A-CF37EEF38E94}");
        public static readonly Guid UpdateUnitCertificate = new Guid("{DACBDE63-85FD-48B5-BF5B-3C878D99860C}");
        public static readonly Guid RetrievedCloudArchives = new Guid("{A8D85A45-5AFE-46BC-9358-E268D8D9A92D}");
        public static readonly Guid CustomAction = new Guid("{94e7ec85-7e29-47f0-be15-bb6690876059}");
        public static readonly Guid CorrelationSearch = new Guid("{4E8C62E3-0145-48F0-A4AE-326B923A735A}");
        public static readonly Guid ModifiedIngestionRecord = new Guid("{BB5D784B-8A89-4210-A0CD-8EE8EE5D1336}");
        public static readonly Guid ExportDESFireCryptoKeys = new Guid("{44F8AB9C-3EEC-4A7F-858F-35605B4E05DD}");
        public static readonly Guid ExportDESFireConfigurationsToUnit = new Guid("{4325CA4B-7EB0-4357-B194-FE3B61E2B7E9}");
        public static readonly Guid ExportDESFireConfigurationsToFile = new Guid("{8A711286-60A2-46C2-8916-E902A2E446DB}");
        public static readonly Guid EncodedCardDESFire = new Guid("{3B8E17ED-B828-41C0-8D7E-67879DCF8926}");
        public static readonly Guid EncodedCardDESFireTest = new Guid("{C9367E6E-2E72-44F1-B182-466356C82329}");
        public static readonly Guid ImportedDESFireConfigurations = new Guid("{B2600485-5943-4EDF-89DD-74DC88C1808F}");
        public static readonly Guid SetReaderMode = new Guid("{5AC1943C-04FB-42DE-9F3E-A34AAC95CF58}");
        public static readonly Guid RemoveUnitFromCertificateManagement = new Guid("{94ADB80B-A718-42FD-A762-C1E833B0C627}");
        public static readonly Guid SendEmailReport = new Guid("{1D345EC7-4E7E-4F66-8DDE-28D20DDA749A}");
        public static readonly Guid SendEmail = new Guid("{ACB894CD-3A94-42BB-B498-78809D643B17}");
        public static readonly Guid SendEmailSnapshot = new Guid("{49ECA648-CB54-448F-8CE3-F66DFE2EC921}");
        public static readonly Guid AutomationActionExecuted = new Guid("{F3919536-E139-4EDE-B084-2A4F4B205F47}");
        public static readonly Guid AutomationResponseStarted = new Guid("{6F3FBBC4-A143-46DD-9B6A-3F882D4304F8}");
        public static readonly Guid AutomationResponseCompleted = new Guid("{132C7455-5B68-43C5-84C9-D3759B0D4CD5}");
        public static readonly Guid AutomationRuleTriggered = new Guid("{5D9E75D6-15BB-4EDE-9CCF-39448DA2F8C7}");
        public static readonly Guid AutomationResponseAborted = new Guid("{D4133C5B-4C09-40AE-B768-66F3448F1AEA}");
        public static readonly Guid TransferVideo = new Guid("{FBA50AA2-E368-47AE-8E81-33B86713DE7E}");
        public static readonly Guid ShuntInputs = new Guid("{246E706E-8727-4FDA-B851-2DA157109D44}");
        public static readonly Guid UnshuntInputs = new Guid("{957E87C7-99CC-482C-ADBD-2BA768BB69F7}");
        public static readonly Guid ImageExported = new Guid("{C54CDAD3-E76F-4C98-B1BA-C426C77D6EED}");
        /// <summary>
        /// This is the last field before the blank line. The list below still continues straight on
        /// from here, so the gap has no effect on Values.
        /// </summary>
        public static readonly Guid ArchivedVisitorsDeleted = new Guid("{FAF64D18-4585-4A90-863B-0AAF030B98BB}");

        /// <summary>
        /// The fields after the blank line are listed at the end of Values in this same order. A
        /// field added in either group is missing from Values until it is also appended to the list
        /// by hand.
        /// </summary>
        public static readonly Guid NetworkSaved = new Guid("{8C5FA286-BA08-4134-8278-082542400B49}");
        public static readonly Guid NetworkLoaded = new Guid("{64172584-EB2F-4333-89F7-BDF7F5167A72}");
        public static readonly Guid UpdateRequested = new Guid("{F17CF440-5811-4CAB-824F-064A69049627}");
        public static readonly Guid UpdateDeclined = new Guid("{C8E4E3F0-DFA1-448C-9626-5CB4DF0FCF65}");
        public static readonly Guid ReconnectLprUnit = new Guid("{4FBB8741-E56D-4F17-BC24-BE45E5F3B3EB}");
        public static readonly Guid RequestTemporaryVideoUnitCredentials = new Guid("{58D599C1-556D-4212-A166-F87243CD04FF}");
        public static readonly Guid PivmCardExtractionStarted = new Guid("{3B3749FA-6769-4FB4-9690-7F4365F9B170}");
        public static readonly Guid PivmCardAuthenticationFailed = new Guid("{1D6FCFAF-B67D-4F62-A00C-65C893FDD02C}");
        public static readonly Guid PivmCardExtractionCompleted = new Guid("{748AA2A9-EF7D-4AC9-A405-1B3D8B883FFC}");
        public static readonly Guid PivmCardExtractionCancelled = new Guid("{94F06E5E-4678-4269-B981-88D6DB57299F}");
        public static readonly Guid MobileCredentialBatchEnrollmentStarted = new Guid("{8A8CBE02-0F63-4106-941F-9BEA47200B2B}");
        public static readonly Guid MobileCredentialInvitationResent = new Guid("{C37E97A4-07E3-4AD0-99E8-0E1CAFC1C5B3}");
        public static readonly Guid MobileCredentialInvitationCanceled = new Guid("{AB9B24FC-7129-4F97-83B6-0BC1EC9C0195}");
        /// <summary>
        /// This is the last field declared before Values. Because static initialization follows
        /// textual order, Values must stay below every field it lists. If it were moved above them,
        /// it would capture default Guids instead of the parsed identifiers.
        /// </summary>
        public static readonly Guid MatcherRestApiRequest = new Guid("{11FBC721-81FF-4E0C-902D-FDB0B1DA16E1}");

        /// <summary>
        /// List of known activities.
        /// </summary>
        public static System.Collections.Generic.List<Guid> Values { get; private set; } = new System.Collections.Generic.List<Guid>()
        {
            None,
            EntityConnection,
            LiveStreamingRequestedFederation,
            PlaybackRequestedFederation,
            EntityDisconnection,
            SequencePaused,
            SequenceResumed,
            Playback,
            PrintSnapshot,
            SaveSnapshot,
            PtzCommands,
            PtzLocked,
            PtzZoomByUser,
            PtzZoomByUserStopped,
            PtzActivated,
            VideoExport,
            EnableVisualTracking,
            DisableVisualTracking,
            PlaybackBookmarkAdded,
            PlaybackBookmarkModified,
            PlaybackBookmarkDeleted,
            RebootVideoUnit,
            IdentifyVideoUnit,
            GenerateReport,
            PrintReport,
            ExportReport,
            PrintHitEvidenceReport,
            DismissHealthEvent,
            PlateFiltering,
            PlateEditor,
            ApplicationUpdate,
            CardHolderCredentialRequest,
            CardHolderCredentialRequestCancellation,
            CardHolderCredentialRequestCompletion,
            BadgePrint,
            AnalogMonitorConnection,
            AnalogMonitorDisconnection,
            SetThreatLevel,
            ResetThreatLevel,
            SubscribeRemoteSecurityDesk,
            UnsubscribeRemoteSecurityDesk,
            UserLogon,
            UserLogoff,
            CameraBlock,
            CameraUnblock,
            VideoArchiveDeleted,
            TriggerOutput,
            AcknowledgeAlarm,
            ForceAcknowledgeAlarm,
            ForceAcknowledgeAllAlarm,
            TriggerAlarm,
            SnoozeAlarm,
            ForwardAlarm,
            AlarmContextEdited,
            ArchiverTricklingStarted,
            ArchiverTricklingStopped,
            UnitTricklingStarted,
            UnitTricklingStopped,
            ArchiveBackupStarted,
            ArchiveBackupStopped,
            ArchiveRestoreStarted,
            ArchiveRestoreStopped,
            ArmZone,
            DisarmZone,
            MasterArmIntrusionArea,
            PerimeterArmIntrusionArea,
            DisarmIntrusionArea,
            TriggerIntrusionArea,
            ShuntDevice,
            ForgiveAntipassbackViolation,
            DoorManuallyUnlocked,
            DoorMaintenanceModeSet,
            DoorMaintenanceModeCancelled,
            LockingOverrideOfDoorUnlockSchedule,
            LprUnitTriggerRead,
            UnlockingOverrideOfDoorUnlockingSchedule,
            UnlockScheduleOverrideCancelled,
            PrintReadEvidenceReport,
            ReconnectVideoUnit,
            EditRead,
            UserLogonFailed,
            StartProtectSequence,
            StopProtectSequence,
            VideoRequestNotSuccessful,
            RebootAccessControlUnit,
            AccessControlUnitManualSyncStarted,
            SilenceIntrusionAreaAlarm,
            AcknowledgeIntrusionAreaAlarm,
            DeleteLprHit,
            ProtectLprEvent,
            UnprotectLprEvent,
            TriggerPastReadMatching,
            ResetParkingZoneInventory,
            SetParkingZoneOccupancy,
            BandwidthLimitExceeded,
            ArchiveConsolidationStarted,
            ArchiveConsolidationStopped,
            ManualRecordingStarted,
            ManualRecordingStopped,
            CloseParkingSessions,
            EnforceInLotViolation,
            AccessControlUnitFirmwareUpgradeScheduled,
            AccessControlUnitPlatformUpgradeScheduled,
            AccessControlUnitFirmwareUpgradeCancelled,
            LprUnitFirmwareUpgradeCancelled,
            DoorExplicitlyUnlocked,
            UnlockAllPerimeterDoorsOfArea,
            CardholderRemovedFromArea,
            CardholderAddedToArea,
            PeopleCountReset,
            LprUnitFirmwareUpgradeScheduled,
            AccessControlUnitAndDownstreamFirmwareUpgradeScheduled,
            AccessControlDownstreamFirmwareUpgradeScheduled,
            EnableAccessControlUnitSupportLogs,
            DisableAccessControlUnitSupportLogs,
            PrivacyProtectionRemoved,
            TrustedUnitCertificateReset,
            LockingOverrideOfFloorAccessSchedule,
            UnlockingOverrideOfFloorAccessSchedule,
            OverrideOfFloorAccessScheduleCancelled,
            BypassIntrusionArea,
            UnbypassIntrusionArea,
            RevokeKeyStream,
            MacroStarted,
            MacroAborted,
            ChangeUnitPassword,
            ExportUnitPasswords,
            SetMinimumSecurityClearance,
            GetPasswordChangeAttempts,
            RecoverUnitPassword,
            UpdateUnitCertificate,
            RetrievedCloudArchives,
            CustomAction,
            CorrelationSearch,
            ModifiedIngestionRecord,
            ExportDESFireCryptoKeys,
            ExportDESFireConfigurationsToUnit,
            ExportDESFireConfigurationsToFile,
            EncodedCardDESFire,
            EncodedCardDESFireTest,
            ImportedDESFireConfigurations,
            SetReaderMode,
            RemoveUnitFromCertificateManagement,
            SendEmailReport,
            SendEmail,
            SendEmailSnapshot,
            AutomationActionExecuted,
            AutomationResponseStarted,
            AutomationResponseCompleted,
            AutomationRuleTriggered,
            AutomationResponseAborted,
            TransferVideo,
            ShuntInputs,
            UnshuntInputs,
            ImageExported,
            ArchivedVisitorsDeleted,
            NetworkSaved,
            NetworkLoaded,
            UpdateRequested,
            UpdateDeclined,
            ReconnectLprUnit,
            RequestTemporaryVideoUnitCredentials,
            PivmCardExtractionStarted,
            PivmCardAuthenticationFailed,
            PivmCardExtractionCompleted,
            PivmCardExtractionCancelled,
            MobileCredentialBatchEnrollmentStarted,
            MobileCredentialInvitationResent,
            MobileCredentialInvitationCanceled,
            MatcherRestApiRequest
        };
    }
}
