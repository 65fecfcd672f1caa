using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Standard.Client.Enumerations
{
    /// <summary>
    /// List of all Security Center privileges
    /// </summary>
    public class Privileges
    {
        /// <summary>
        /// Identifier for privilege "Run Config Tool"
        /// </summary>
        public const string RunConfigToolPrivilege = "{1b03c89e-0b02-4d68-b281-ef5a4f76146c}";
        /// <summary>
        /// Identifier for privilege "Run Security Desk"
        /// </summary>
        public const string RunSecurityDeskPrivilege = "{5c9348a7-faa7-4aa1-b8a9-d0761a7be118}";
        /// <summary>
        /// Identifier for privilege "SDK Logon"
        /// </summary>
        public const string SdkLogonPrivilege = "{7ab29b46-f363-4cad-9e05-1bcb9b65d49c}";
        /// <summary>
        /// Identifier for privilege "Web Client Connection"
        /// </summary>
        public const string WebClientConnectionPrivilege = "{a21a5c23-d214-420d-a3d9-b146f2b4e589}";
        /// <summary>
        /// Identifier for privilege "Federation Logon"
        /// </summary>
        public const string FederationLogonPrivilege = "{5603c2ff-8ae6-41ad-9381-1d73f65150c0}";
        /// <summary>
        /// Identifier for privilege "Cardholder Sync Logon"
        /// </summary>
        public const string GlobalCardholderSynchronizerLogonPrivilege = "{a3b53d78-d8ec-4e96-a416-686adb6f7a08}";
        /// <summary>
        /// Identifier for privilege "Mobile Client Logon"
        /// </summary>
        public const string MobileClientLogonPrivilege = "{99d21656-4500-4044-b715-6737f65796b2}";
        /// <summary>
        /// Identifier for privilege "Mobile Live and Recording"
        /// </summary>
        public const string MobileLiveRecordingPrivilege = "{C565D09F-F74B-4876-98DE-5C6890BCABE8}";
        /// <summary>
        /// Identifier for privilege "Patroller Client Logon"
        /// </summary>
        public const string PatrollerLogonPrivilege = "{d15f80ae-3c83-47a1-ba82-8d3d83638bf6}";
        /// <summary>
        /// Identifier for privilege "Access Detailed Plate Reads and Hits"
        /// </summary>
        public const string PatrollerAccessReadsHitsPrivilege = "{9439076d-2ba1-4cea-9053-5f843483ce8c}";
        /// <summary>
        /// Identifier for privilege "View Schedules"
        /// </summary>
        public const string ViewSchedulesPrivilege = "{2c144bd7-62c4-4b34-86e4-94065d9ab2c6}";
        /// <summary>
        /// Identifier for privilege "Modify Schedules"
        /// </summary>
        public const string ModifySchedulesPrivilege = "{f58e60a8-96ab-461e-86c3-81fac184d186}";
        /// <summary>
        /// Identifier for privilege "Add Schedules"
        /// </summary>
        public const string AddSchedulesPrivilege = "55744566-9300-4290-adde-27f7cdf79b73";
        /// <summary>
        /// Identifier for privilege "Delete Schedules"
        /// </summary>
        public const string DeleteSchedulesPrivilege = "6958b88f-a415-4584-b372-79effd8360a8";
        /// <summary>
        /// Identifier for privilege "View Access Control Units"
        /// </summary>
        public const string ViewAccessControlUnitsPrivilege = "{061254aa-420f-4b93-834a-a5fe78ccb803}";
        /// <summary>
        /// Identifier for privilege "Access Control Unit firmware upgrade"
        /// </summary>
        public const string AccessControlUnitFirmwareUpgradePrivilege = "{1E1363B5-EE7D-4160-9BB4-289568D921F8}";
        /// <summary>
        /// Identifier for privilege "Modify Access Control Units"
        /// </summary>
        public const string ModifyAccessControlUnitsPrivilege = "{d82d8205-27ea-43b4-883e-078c5f96c0df}";
        /// <summary>
        /// Identifier for privilege "Add Access Control Units"
        /// </summary>
        public const string AddAccessControlUnitsPrivilege = "81658baa-eb21-4eb8-b8ff-0703fb636053";
        /// <summary>
        /// Identifier for privilege "Delete Access Control Units"
        /// </summary>
        public const string DeleteAccessControlUnitsPrivilege = "d80b69a6-22e3-44bb-84da-483184075330";
        /// <summary>
        /// Identifier for privilege "Reset Access Control Units"
        /// </summary>
        public const string ResetAccessControlUnitsPrivilege = "{4ad98314-bbc8-4e34-add3-3e161ecf2f7c}";
        /// <summary>
        /// Identifier for privilege "View Patrollers"
        /// </summary>
        public const string ViewPatrollersPrivilege = "{c578093d-278f-4ddd-b1fd-b951176b301f}";
        /// <summary>
        /// Identifier for privilege "Modify Patrollers"
        /// </summary>
        public const string ModifyPatrollersPrivilege = "{55e8ecb2-38d8-4266-8bee-6985735f4435}";
        /// <summary>
        /// Identifier for privilege "Delete Patrollers"
        /// </summary>
        public const string DeletePatrollersPrivilege = "62a7121a-045d-45da-a4bd-a8454c51bae0";
        /// <summary>
        /// Identifier for privilege "View LPR Units"
        /// </summary>
        public const string ViewLprUnitsPrivilege = "{45d906c7-c003-415f-9817-1364ead1911e}";
        /// <summary>
        /// Identifier for privilege "Modify LPR Units"
        /// </summary>
        public const string ModifyLprUnitsPrivilege = "{6e845236-b4fb-4985-916f-add9576fef95}";
        /// <summary>
        /// Identifier for privilege "Add LPR Units"
        /// </summary>
        public const string AddLprUnitsPrivilege = "074901e5-6f0c-45ce-a4b1-40659f7b662e";
        /// <summary>
        /// Identifier for privilege "Delete LPR Units"
        /// </summary>
        public const string DeleteLprUnitsPrivilege = "bea73aba-85b0-479c-abaa-c5dadb7ccd89";
        /// <summary>
        /// Identifier for privilege "Reset LPR Units"
        /// </summary>
        public const string ResetLprUnitsPrivilege = "{4eb74ff3-358b-4d3f-81a8-5f0db66e8191}";
        /// <summary>
        /// Identifier for privilege "Trigger a Read on an LPR Unit"
        /// </summary>
        public const string TriggerReadLprUnitsPrivilege = "90aab494-7a91-48b8-903e-0407ef365b4a";
        /// <summary>
        /// Identifier for privilege "LPR Unit Firmware Upgrade"
        /// </summary>
        public const string LprUnitFirmwareUpgradePrivilege = "{9732C0C4-A2ED-4C58-87D1-B24093546ABF}";
        /// <summary>
        /// Identifier for privilege "View Platelist Entries"
        /// </summary>
        public const string ViewPlatelistEntriesPrivilege = "{2dbd02c0-b1a8-11e2-9e96-0800200c9a66}";
        /// <summary>
        /// Identifier for privilege "Modify Platelist Entries"
        /// </summary>
        public const string ModifyPlatelistEntriesPrivilege = "{42da6fd0-b1a8-11e2-9e96-0800200c9a66}";
        /// <summary>
        /// Identifier for privilege "Delete Platelist Entries"
        /// </summary>
        public const string DeletePlatelistEntriesPrivilege = "{6a678f10-b1a8-11e2-9e96-0800200c9a66}";
        /// <summary>
        /// Identifier for privilege "Add Platelist Entries"
        /// </summary>
        public const string AddPlatelistEntriesPrivilege = "{ae37ad50-b1a9-11e2-9e96-0800200c9a66}";
        /// <summary>
        /// Identifier for privilege "View Cardholders"
        /// </summary>
        public const string ViewCardholdersPrivilege = "{db9d9c99-f571-4202-b768-d5585b6e1614}";
        /// <summary>
        /// Identifier for privilege "Modify Cardholders"
        /// </summary>
        public const string ModifyCardholdersPrivilege = "{af0902fb-34ba-427a-b246-52b5643b3d4d}";
        /// <summary>
        /// Identifier for privilege "Add Cardholders"
        /// </summary>
        public const string AddCardholdersPrivilege = "2cb1308f-1e15-4a5d-897f-876004020366";
        /// <summary>
        /// Identifier for privilege "Delete Cardholders"
        /// </summary>
        public const string DeleteCardholdersPrivilege = "b50a0b91-eddd-4c60-8725-744c304210b5";
        /// <summary>
        /// Identifier for privilege "View Cardholder Groups"
        /// </summary>
        public const string ViewCardholderGroupsPrivilege = "{b4ce6ce5-a190-48e4-b5bc-0b37a0716133}";
        /// <summary>
        /// Identifier for privilege "Change Cardholder Options"
        /// </summary>
        public const string ChangeCardholderOptionsPrivilege = "{dbc4ac46-af54-416c-8494-a4393899f5b0}";
        /// <summary>
        /// Identifier for privilege "Modify Cardholder Groups"
        /// </summary>
        public const string ModifyCardholderGroupsPrivilege = "{7e6d62f7-abeb-4a41-b42e-1c7f2942c42e}";
        /// <summary>
        /// Identifier for privilege "Add Cardholder Groups"
        /// </summary>
        public const string AddCardholderGroupsPrivilege = "760a7174-939f-425a-aeb1-993597d746d7";
        /// <summary>
        /// Identifier for privilege "Delete Cardholder Groups"
        /// </summary>
        public const string DeleteCardholderGroupsPrivilege = "28f168c1-e170-4f65-9e7d-b379aeeb9209";
        /// <summary>
        /// Identifier for privilege "Modify Cardholder Group Custom Fields"
        /// </summary>
        public const string ModifyCardholderGroupCustomFieldsPrivilege = "{c3942c62-c474-4683-a424-f05b136a38ae}";
        /// <summary>
        /// Identifier for privilege "View Credentials"
        /// </summary>
        public const string ViewCredentialsPrivilege = "{7209fb2d-1943-4ce5-b8ec-24c22c68f60d}";
        /// <summary>
        /// Identifier for privilege "Modify Credentials"
        /// </summary>
        public const string ModifyCredentialsPrivilege = "{6cc7d53b-3087-47a7-af91-5db1cbfcd812}";
        /// <summary>
        /// Identifier for privilege "Add Credentials"
        /// </summary>
        public const string AddCredentialsPrivilege = "38de2e34-3746-4922-9e10-db87407393da";
        /// <summary>
        /// Identifier for privilege "Delete Credentials"
        /// </summary>
        public const string DeleteCredentialsPrivilege = "3dc50349-a0aa-41dc-8bee-6eb2645fb5b8";
        /// <summary>
        /// Identifier for privilege "Modify Credential Information"
        /// </summary>
        public const string ModifyCredentialInformationPrivilege = "{e0ef3539-8ed3-4bd2-9768-dac7bf87d985}";
        /// <summary>
        /// Identifier for privilege "View Access Rules"
        /// </summary>
        public const string ViewAccessRulesPrivilege = "{dcf2d1d1-5c2a-4fec-abb2-2b0a16c9b165}";
        /// <summary>
        /// Identifier for privilege "Modify Access Rules"
        /// </summary>
        public const string ModifyAccessRulesPrivilege = "{30b467a6-696a-4753-bfee-078561c1e2ff}";
        /// <summary>
        /// Identifier for privilege "Create Access Rules"
        /// </summary>
        public const string AddAccessRulesPrivilege = "c05f27d3-708e-412d-a2c3-e95374860227";
        /// <summary>
        /// Identifier for privilege "Delete Access Rules"
        /// </summary>
        public const string DeleteAccessRulesPrivilege = "b2609562-e0fb-4cd2-9f96-909f42f141d6";
        /// <summary>
        /// Identifier for privilege "View Alarms"
        /// </summary>
        public const string ViewAlarmsPrivilege = "{0cfe2198-ce16-48af-8f0b-fc029330e8e0}";
        /// <summary>
        /// Identifier for privilege "Modify Alarms"
        /// </summary>
        public const string ModifyAlarmsPrivilege = "{b0f6025f-a29a-43c7-bfc8-6c6f77a2b70a}";
        /// <summary>
        /// Identifier for privilege "Add Alarms"
        /// </summary>
        public const string AddAlarmsPrivilege = "068c4d28-fa2c-4900-a815-a0d5e7cec431";
        /// <summary>
        /// Identifier for privilege "Delete Alarms"
        /// </summary>
        public const string DeleteAlarmsPrivilege = "a1bfe350-3a63-41dc-84d5-e4b0e1954852";
        /// <summary>
        /// Identifier for privilege "View Monitor Groups"
        /// </summary>
        public const string ViewMonitorGroupsPrivilege = "{58314ca5-1eb4-4707-b2f9-ba9b1a591f60}";
        /// <summary>
        /// Identifier for privilege "Modify Monitor Groups"
        /// </summary>
        public const string ModifyMonitorGroupsPrivilege = "{706d38cd-120d-431d-9bc3-64d6a3ee1e9b}";
        /// <summary>
        /// Identifier for privilege "Add Monitor Groups"
        /// </summary>
        public const string AddMonitorGroupsPrivilege = "368a50d1-2d60-4110-984d-61cc4b3bd2cd";
        /// <summary>
        /// Identifier for privilege "Delete Monitor Groups"
        /// </summary>
        public const string DeleteMonitorGroupsPrivilege = "19536631-4287-4781-8517-4d32c04d9cb2";
        /// <summary>
        /// Identifier for privilege "View Cameras"
        /// </summary>
        public const string ViewCamerasPrivilege = "{7902233c-5e84-4de1-ae6e-7803ddf42384}";
        /// <summary>
        /// Identifier for privilege "Modify Cameras"
        /// </summary>
        public const string ModifyCamerasPrivilege = "{529a30e2-802c-4a6f-9a89-f1eacccd8bfb}";
        /// <summary>
        /// Identifier for privilege "Add Cameras"
        /// </summary>
        public const string AddCamerasPrivilege = "35914b9d-215c-4d60-bda1-69eb2f8c3ee7";
        /// <summary>
        /// Identifier for privilege "Delete Cameras"
        /// </summary>
        public const string RemoveCamerasPrivilege = "f877f653-4a5a-481b-b19c-3a474b570d93";
        /// <summary>
        /// Identifier for privilege "Delete Cameras and Archived Videos"
        /// </summary>
        public const string RemoveCamerasAndArchivesPrivilege = "8a01559c-1d1d-4d0e-8281-bf554a76ad29";
        /// <summary>
        /// Identifier for privilege "View Analog Monitors"
        /// </summary>
        public const string ViewAnalogMonitorsPrivilege = "{1402c8e5-4240-4fe1-ac60-2f39f5dca0d2}";
        /// <summary>
        /// Identifier for privilege "Modify Analog Monitors"
        /// </summary>
        public const string ModifyAnalogMonitorsPrivilege = "{2260887a-7915-4b19-aaa8-30eaa519cfe9}";
        /// <summary>
        /// Identifier for privilege "Add Analog Monitors"
        /// </summary>
        public const string AddAnalogMonitorsPrivilege = "36aded3f-ffce-411d-8f26-5deb233baaae";
        /// <summary>
        /// Identifier for privilege "Delete Analog Monitors"
        /// </summary>
        public const string RemoveAnalogMonitorsPrivilege = "96624b6c-4c1a-459d-832f-880053a3a752";
        /// <summary>
        /// Identifier for privilege "View Output Behaviors"
        /// </summary>
        public const string ViewOutputBehaviorsPrivilege = "{2e01687e-8049-4ca5-9c17-947a8da71abe}";
        /// <summary>
        /// Identifier for privilege "Modify Output Behaviors"
        /// </summary>
        public const string ModifyOutputBehaviorsPrivilege = "{cc3d4209-4ef4-4310-9ac6-371985a49ed9}";
        /// <summary>
        /// Identifier for privilege "Add Output Behaviors"
        /// </summary>
        public const string AddOutputBehaviorsPrivilege = "0b5e1bca-6146-414b-b99d-19bcc39fe588";
        /// <summary>
        /// Identifier for privilege "Delete Output Behaviors"
        /// </summary>
        public const string DeleteOutputBehaviorsPrivilege = "2ce859b1-0ebb-4524-8419-26e3c20a045d";
        /// <summary>
        /// Identifier for privilege "View Doors"
        /// </summary>
        public const string ViewDoorsPrivilege = "{c546db4d-ef5e-4ad1-a727-7690a19af891}";
        /// <summary>
        /// Identifier for privilege "Modify Doors"
        /// </summary>
        public const string ModifyDoorsPrivilege = "{7d5fbfa3-5b0d-4e1d-b80c-6ef089902793}";
        /// <summary>
        /// Identifier for privilege "Add Doors"
        /// </summary>
        public const string AddDoorsPrivilege = "bc963fd6-dcf3-45a6-bacd-be0c3552c552";
        /// <summary>
        /// Identifier for privilege "Delete Doors"
        /// </summary>
        public const string DeleteDoorsPrivilege = "b4aacc63-062a-4820-b3ed-9b048073d35b";
        /// <summary>
        /// Identifier for privilege "View Areas"
        /// </summary>
        public const string ViewAreasPrivilege = "{6095e91e-25bb-430d-a9db-16fe6af51bdc}";
        /// <summary>
        /// Identifier for privilege "Modify Areas"
        /// </summary>
        public const string ModifyAreasPrivilege = "{d4586106-f2fb-4b29-8f03-4efeafc36e5f}";
        /// <summary>
        /// Identifier for privilege "Add Areas"
        /// </summary>
        public const string AddAreasPrivilege = "5156ab27-869d-4455-9fa8-caa853abcf13";
        /// <summary>
        /// Identifier for privilege "Delete Areas"
        /// </summary>
        public const string DeleteAreasPrivilege = "46e9fa16-7679-4755-9778-e8d61473fe46";
        /// <summary>
        /// Identifier for privilege "View Elevators"
        /// </summary>
        public const string ViewElevatorsPrivilege = "{133c66ce-afb6-44ef-ada7-eefc76406370}";
        /// <summary>
        /// Identifier for privilege "Modify Elevators"
        /// </summary>
        public const string ModifyElevatorsPrivilege = "{8f830ceb-6452-451e-b2a0-a82425892b63}";
        /// <summary>
        /// Identifier for privilege "Add Elevators"
        /// </summary>
        public const string AddElevatorsPrivilege = "4fdb33c9-0f1b-41fc-b01c-c833e78cd2d5";
        /// <summary>
        /// Identifier for privilege "Delete Elevators"
        /// </summary>
        public const string DeleteElevatorsPrivilege = "93a63331-b30e-4da6-9b2b-3b4f8448a820";
        /// <summary>
        /// Identifier for privilege "View Zones"
        /// </summary>
        public const string ViewZonesPrivilege = "{0e8e9e32-feab-45ee-8805-c51e627d67bb}";
        /// <summary>
        /// Identifier for privilege "Modify Zones"
        /// </summary>
        public const string ModifyZonesPrivilege = "{88051d44-ffd1-4dcd-a0d5-a613202e2470}";
        /// <summary>
        /// Identifier for privilege "Add Zones"
        /// </summary>
        public const string AddZonesPrivilege = "9738ba2a-e011-4b18-bee6-06c2929659c6";
        /// <summary>
        /// Identifier for privilege "Delete Zones"
        /// </summary>
        public const string DeleteZonesPrivilege = "95ffc35a-9def-48a0-99dd-b35835aff65c";
        /// <summary>
        /// Identifier for privilege "View Assets"
        /// </summary>
        public const string ViewAssetsPrivilege = "{3d96d4e8-e2b7-4d0e-8e8e-653cf91777b5}";
        /// <summary>
        /// Identifier for privilege "Modify Assets"
        /// </summary>
        public const string ModifyAssetsPrivilege = "{02a4ce8c-bb1d-465d-b533-8e989725eddf}";
        /// <summary>
        /// Identifier for privilege "Add Assets"
        /// </summary>
        public const string AddAssetsPrivilege = "023f5365-971f-4ac2-8512-80b841b8b523";
        /// <summary>
        /// Identifier for privilege "Delete Assets"
        /// </summary>
        public const string DeleteAssetsPrivilege = "22937789-fafa-451e-8d02-bb4dd1dce8fd";
        /// <summary>
        /// Identifier for privilege "View scheduled Tasks"
        /// </summary>
        public const string ViewScheduledTasksPrivilege = "{9f63265d-e419-4e00-b0e5-a11308513b01}";
        /// <summary>
        /// Identifier for privilege "Modify scheduled Tasks"
        /// </summary>
        public const string ModifyScheduledTasksPrivilege = "{67878339-bc75-47c4-ad5a-75163c4e1cc9}";
        /// <summary>
        /// Identifier for privilege "Add scheduled Tasks"
        /// </summary>
        public const string AddScheduledTasksPrivilege = "09a919ac-2e6b-4828-937a-25c74102eb6f";
        /// <summary>
        /// Identifier for privilege "Delete scheduled Tasks"
        /// </summary>
        public const string DeleteScheduledTasksPrivilege = "57a3e65a-3eac-4c67-83f7-272b492f1e34";
        /// <summary>
        /// Identifier for privilege "View macros"
        /// </summary>
        public const string ViewMacroPrivilege = "{80073FCA-31E8-499B-BE88-E2DC9884EBEC}";
        /// <summary>
        /// Identifier for privilege "Delete macros"
        /// </summary>
        public const string DeleteMacroPrivilege = "6BE427B3-63DF-4BEC-BE8F-4C3D54BEDA13";
        /// <summary>
        /// Identifier for privilege "View Maps"
        /// </summary>
        public const string ViewMapsPrivilege = "{f645d890-21a4-4bb8-82ff-1c58e2cd4a94}";
        /// <summary>
        /// Identifier for privilege "Modify Maps"
        /// </summary>
        public const string ModifyMapsPrivilege = "{1eca9a86-5cfb-4cb1-8088-4ae5bb1ac8da}";
        /// <summary>
        /// Identifier for privilege "Add tile plugins"
        /// </summary>
        public const string AddTilePluginsPrivilege = "3bbdfcfd-bcfd-4ce5-9438-9bc0f3777840";
        /// <summary>
        /// Identifier for privilege "Delete tile plugins"
        /// </summary>
        public const string DeleteTilePluginsPrivilege = "a4eba300-e848-4e94-9bf1-ea1118ce704b";
        /// <summary>
        /// Identifier for privilege "View Badge Templates"
        /// </summary>
        public const string ViewBadgeTemplatesPrivilege = "{eeb68039-a326-4942-914d-86695839f66a}";
        /// <summary>
        /// Identifier for privilege "Modify Badge Templates"
        /// </summary>
        public const string ModifyBadgeTemplatesPrivilege = "{2353e6de-28a3-4e7f-9ebe-9f363a234147}";
        /// <summary>
        /// Identifier for privilege "Add Badge Templates"
        /// </summary>
        public const string AddBadgeTemplatesPrivilege = "64d81a2f-d488-49e0-82fd-b3cdcccbd51f";
        /// <summary>
        /// Identifier for privilege "Delete Badge Templates"
        /// </summary>
        public const string DeleteBadgeTemplatesPrivilege = "a7ac056d-ee0e-46ad-9f28-1324c2f34990";
        /// <summary>
        /// Identifier for privilege "View User Tasks"
        /// </summary>
        public const string ViewUserTasksPrivilege = "{a1df9a01-0366-4ced-bd8c-23fe2346d47b}";
        /// <summary>
        /// Identifier for privilege "Modify User Tasks"
        /// </summary>
        public const string ModifyUserTasksPrivilege = "{75e6e5d6-3c4f-4f99-951d-5ac2bf712254}";
        /// <summary>
        /// Identifier for privilege "Add Public Task"
        /// </summary>
        public const string AddPublicTasksPrivilege = "36d52030-82b5-45e0-8d68-508f8f606d32";
        /// <summary>
        /// Identifier for privilege "Delete Public Tasks"
        /// </summary>
        public const string DeletePublicTasksPrivilege = "f16e162a-496d-4a2d-89ee-512b406151c4";
        /// <summary>
        /// Identifier for privilege "Manage Private Tasks"
        /// </summary>
        public const string ManagePrivateTasksPrivilege = "{db60a94a-157e-4e16-b766-f0f6617b6106}";
        /// <summary>
        /// Identifier for privilege "View LPR Watchlists"
        /// </summary>
        public const string ViewLprRulesPrivilege = "{4c94becf-928b-4882-af43-26135c0f70e8}";
        /// <summary>
        /// Identifier for privilege "Modify LPR Watchlists"
        /// </summary>
        public const string ModifyLprRulesPrivilege = "{25f576c9-a8c6-4662-8473-481d62e31d8d}";
        /// <summary>
        /// Identifier for privilege "Add LPR Watchlists"
        /// </summary>
        public const string AddLprRulesPrivilege = "900bf477-cf76-4195-872b-3442be255b00";
        /// <summary>
        /// Identifier for privilege "Delete LPR Watchlists"
        /// </summary>
        public const string DeleteLprRulesPrivilege = "ef5dc4f4-b37a-40aa-bc0e-2e4667eac9b7";
        /// <summary>
        /// Identifier for privilege "View Cash Registers"
        /// </summary>
        public const string ViewCashRegistersPrivilege = "{6e13c216-842a-4404-9f2a-eb4af9e66302}";
        /// <summary>
        /// Identifier for privilege "Modify Cash Registers"
        /// </summary>
        public const string ModifyCashRegistersPrivilege = "{a748a4c4-9c4c-41e9-89e6-1654ec9a3b3c}";
        /// <summary>
        /// Identifier for privilege "View Parking Facilities"
        /// </summary>
        public const string ViewParkingZonesPrivilege = "90EE64F0-B58A-43FF-97C4-C8D4B5D319DA";
        /// <summary>
        /// Identifier for privilege "Modify Parking Facilities"
        /// </summary>
        public const string ModifyParkingZonesPrivilege = "C400F81E-6DAC-4C29-AA28-3B394A645FB7";
        /// <summary>
        /// Identifier for privilege "Add Parking Facilities"
        /// </summary>
        public const string AddParkingZonesPrivilege = "F2845732-6A0B-4B40-B663-EBB76CCDE345";
        /// <summary>
        /// Identifier for privilege "Delete Parking Facilities"
        /// </summary>
        public const string DeleteParkingZonesPrivilege = "B98E5CA0-2953-4707-ADE5-C77956D16823";
        /// <summary>
        /// Identifier for privilege "View Parking Rules"
        /// </summary>
        public const string ViewParkingZoneRulesPrivilege = "765E576E-28E9-4CDC-BD46-87B172166FA0";
        /// <summary>
        /// Identifier for privilege "Modify Parking Rules"
        /// </summary>
        public const string ModifyParkingZoneRulesPrivilege = "7A9401C5-B324-4ECE-97BB-12EF2C25CFE5";
        /// <summary>
        /// Identifier for privilege "Add Parking Rules"
        /// </summary>
        public const string AddParkingZoneRulesPrivilege = "06678D9E-45A0-4A87-9D1A-EBA377C55FC3";
        /// <summary>
        /// Identifier for privilege "Delete Parking Rules"
        /// </summary>
        public const string DeleteParkingZoneRulesPrivilege = "6336F269-DA0B-4D9B-8E01-31FC59E14D53";
        /// <summary>
        /// Identifier for privilege "View Visitors"
        /// </summary>
        public const string ViewVisitorsPrivilege = "{75be2d69-ed8b-411c-9cad-74bc623b65d2}";
        /// <summary>
        /// Identifier for privilege "Modify Visitors"
        /// </summary>
        public const string ModifyVisitorsPrivilege = "{206d057c-da4d-41d7-8090-a90b1bc340d3}";
        /// <summary>
        /// Identifier for privilege "View Intrusion Detection Units"
        /// </summary>
        public const string ViewIntrusionUnitsPrivilege = "{eb7ea22e-5354-434d-bb21-1788a673df8f}";
        /// <summary>
        /// Identifier for privilege "Modify Intrusion Detection Units"
        /// </summary>
        public const string ModifyIntrusionUnitsPrivilege = "{af87c076-1fc8-4e83-a1aa-230cd3b443f6}";
        /// <summary>
        /// Identifier for privilege "Reset Intrusion Detection Units"
        /// </summary>
        public const string ResetIntrusionUnitsPrivilege = "{e0781bad-bf71-4b3c-8f66-1c237b98e82c}";
        /// <summary>
        /// Identifier for privilege "Intrusion Detection Unit Firmware Upgrade"
        /// </summary>
        public const string IntrusionUnitFirmwareUpgradePrivilege = "{e26597c7-079f-4a39-94c6-43325a359a45}";
        /// <summary>
        /// Identifier for privilege "Add Intrusion Detection Units"
        /// </summary>
        public const string AddIntrusionDetectionUnitsPrivilege = "425aa8b3-d8ce-4b08-a7f1-6fd5f34b13b3";
        /// <summary>
        /// Identifier for privilege "Delete Intrusion Detection Units"
        /// </summary>
        public const string DeleteIntrusionDetectionUnitsPrivilege = "2ca82e1a-3636-4e2e-b7ac-ca76e188e4e3";
        /// <summary>
        /// Identifier for privilege "View Intrusion Detection Areas"
        /// </summary>
        public const string ViewIntrusionAreasPrivilege = "{29bc30eb-34d0-45d5-a00f-82384a89f8b3}";
        /// <summary>
        /// Identifier for privilege "Modify Intrusion Detection Areas"
        /// </summary>
        public const string ModifyIntrusionAreasPrivilege = "{a62806d8-b763-47ff-8de3-44153aa37b5a}";
        /// <summary>
        /// Identifier for privilege "Add Intrusion Detection Areas"
        /// </summary>
        public const string AddIntrusionDetectionAreasPrivilege = "87c80cef-a817-4a52-9fa6-fb25c2c67ccc";
        /// <summary>
        /// Identifier for privilege "Delete Intrusion Detection Areas"
        /// </summary>
        public const string DeleteIntrusionDetectionAreasPrivilege = "933cb83d-f10d-40c5-a866-297654bdebff";
        /// <summary>
        /// Identifier for privilege "Bypass and arm Intrusion Detection Areas"
        /// </summary>
        public const string BypassArmIntrusionAreaPrivilege = "59418401-D108-45DA-9A27-B03B93283E6A";
        /// <summary>
        /// Identifier for privilege "Modify Camera Sequences"
        /// </summary>
        public const string ModifyCameraSequencePrivilege = "{5651fd52-bfe0-4f8b-9d09-995af6e993de}";
        /// <summary>
        /// Identifier for privilege "Add Camera Sequence"
        /// </summary>
        public const string AddCameraSequencesPrivilege = "be80714a-1577-4450-a396-1b92d4ac6779";
        /// <summary>
        /// Identifier for privilege "Delete Camera Sequence"
        /// </summary>
        public const string DeleteCameraSequencesPrivilege = "74242111-4b2b-411a-8379-addb03863aa3";
        /// <summary>
        /// Identifier for privilege "View Video Units"
        /// </summary>
        public const string ViewVideoUnitsPrivilege = "{66e541a1-4235-4b69-b42a-d380a3e53a00}";
        /// <summary>
        /// Identifier for privilege "Video Unit firmware upgrade"
        /// </summary>
        public const string VideoUnitFirmwareUpgradePrivilege = "{a0d971b8-43c6-46ab-bb87-b89b7fedce92}";
        /// <summary>
        /// Identifier for privilege "Modify Video Units"
        /// </summary>
        public const string ModifyVideoUnitsPrivilege = "{1f4ca9c1-edba-42cf-815f-5f0d67a616fb}";
        /// <summary>
        /// Identifier for privilege "Add Video Units"
        /// </summary>
        public const string AddVideoUnitsPrivilege = "511683a9-927f-497e-a55a-02f47856dcf7";
        /// <summary>
        /// Identifier for privilege "Delete Video Units"
        /// </summary>
        public const string DeleteVideoUnitsPrivilege = "ba25487b-556c-486b-8474-acce15be7268";
        /// <summary>
        /// Identifier for privilege "Reset Video Units"
        /// </summary>
        public const string ResetVideoUnitsPrivilege = "{adfa60d7-ca0b-443a-adf6-44c2d5c57ca0}";
        /// <summary>
        /// Identifier for privilege "Reconnect Video Units"
        /// </summary>
        public const string ReconnectVideoUnitsPrivilege = "{e8fb098e-2d60-4024-be9d-9cfc57fc6348}";
        /// <summary>
        /// Identifier for privilege "Add Cash Registers"
        /// </summary>
        public const string AddCashRegistersPrivilege = "29c56041-1d1f-4a99-beeb-0b83b1f89b8d";
        /// <summary>
        /// Identifier for privilege "Delete Cash Registers"
        /// </summary>
        public const string DeleteCashRegistersPrivilege = "68621ff5-0144-475a-baaa-6be8b27258f9";
        /// <summary>
        /// Identifier for privilege "Incidents Reports"
        /// </summary>
        public const string IncidentsReportPrivilege = "{aa8d65c3-23b5-4922-af48-978478b031ea}";
        /// <summary>
        /// Identifier for privilege "Activity Trails Reports"
        /// </summary>
        public const string ActivityTrailsReportPrivilege = "{d295c62b-031f-4022-b829-5baf2ee29a6a}";
        /// <summary>
        /// Identifier for privilege "Audit Trails Reports"
        /// </summary>
        public const string AuditTrailsReportPrivilege = "{91cec224-f624-43e0-8a96-c3edeed49906}";
        /// <summary>
        /// Identifier for privilege "TimeAttendance Reports"
        /// </summary>
        public const string TimeAttendanceReportPrivilege = "{29ff9fe0-76f1-4379-8dbc-a61c5615db5a}";
        /// <summary>
        /// Identifier for privilege "Cardholder Activity Reports"
        /// </summary>
        public const string CardholderActivityReportPrivilege = "{565b1d24-6d68-4866-a32e-a9d3834c215e}";
        /// <summary>
        /// Identifier for privilege "Door Activity Reports"
        /// </summary>
        public const string DoorActivityReportPrivilege = "{6fb20d7c-4153-4d96-80db-53b6322ccfc9}";
        /// <summary>
        /// Identifier for privilege "Area Activity Reports"
        /// </summary>
        public const string AreaActivityReportPrivilege = "{7062d6c4-2a6e-45bd-a457-ef2658acb299}";
        /// <summary>
        /// Identifier for privilege "Elevator Activity Reports"
        /// </summary>
        public const string ElevatorActivityReportPrivilege = "{a24a523a-ff83-4d83-9cff-a9cde38a4247}";
        /// <summary>
        /// Identifier for privilege "Area Presence Reports"
        /// </summary>
        public const string AreaPresenceReportPrivilege = "{ad479241-e91a-4ec7-994b-a8b4720f88d9}";
        /// <summary>
        /// Identifier for privilege "Intrusion Detection Area Activity Reports"
        /// </summary>
        public const string IntrusionAreaActivityReportPrivilege = "{ab07b90e-c866-418d-b8a5-33632d9925c6}";
        /// <summary>
        /// Identifier for privilege "Intrusion Detection Unit Activity Reports"
        /// </summary>
        public const string IntrusionUnitActivityReportPrivilege = "{8b297c18-3bff-44bd-9b01-14caf51dbdf3}";
        /// <summary>
        /// Identifier for privilege "Credential Activity Reports"
        /// </summary>
        public const string CredentialActivityReportPrivilege = "{ef9822d8-c7e6-465e-bb3d-d5f730bebd71}";
        /// <summary>
        /// Identifier for privilege "RequestPin Report"
        /// </summary>
        public const string CredentialRequestHistoryReportPrivilege = "{fa60a172-33e1-433e-aaff-cdbe0355706d}";
        /// <summary>
        /// Identifier for privilege "Visitor Activity Reports"
        /// </summary>
        public const string VisitorActivityReportPrivilege = "{483f3bf3-76cc-43b1-b0f8-0afa84df8560}";
        /// <summary>
        /// Identifier for privilege "Asset Activity Reports"
        /// </summary>
        public const string AssetActivityReportPrivilege = "{85fe2ea0-79d2-47d9-b115-8dd138232964}";
        /// <summary>
        /// Identifier for privilege "Asset Inventory Report"
        /// </summary>
        public const string AssetInventoryReportPrivilege = "{c13cd251-e948-4ef8-9297-cf372b89ed1b}";
        /// <summary>
        /// Identifier for privilege "Unit Activity Reports"
        /// </summary>
        public const string UnitActivityReportPrivilege = "{86f3aee4-f211-4d79-a518-015bd76c12c9}";
        /// <summary>
        /// Identifier for privilege "Zone Activity Reports"
        /// </summary>
        public const string ZoneActivityReportPrivilege = "{be5a78be-42a5-43e1-8e83-ee96f4354af7}";
        /// <summary>
        /// Identifier for privilege "Hits Report"
        /// </summary>
        public const string HitsReportPrivilege = "{b046c1a8-2bea-4bb1-8502-b24b324815b2}";
        /// <summary>
        /// Identifier for privilege "Plate Reads Report"
        /// </summary>
        public const string PlateReadsReportPrivilege = "{9bf029f4-5402-45be-b283-9fc5cd5da7cb}";
        /// <summary>
        /// Identifier for privilege "Identical Plate Read Report"
        /// </summary>
        public const string IdenticalPlateReadReportPrivilege = "{9FEAFF70-19E6-4285-8369-6CE7014853F5}";
        /// <summary>
        /// Identifier for privilege "Read Hits Per LPR Zone Report"
        /// </summary>
        public const string ReadHitsPerLprZoneReportPrivilege = "{6214650b-ec4a-44ba-880d-b062516f71a2}";
        /// <summary>
        /// Identifier for privilege "Read Hits Per Day Report"
        /// </summary>
        public const string ReadHitsPerDayReportPrivilege = "{494213e6-29c3-40b3-8ad2-7f06f238ba37}";
        /// <summary>
        /// Identifier for privilege "Reads Grouping Report"
        /// </summary>
        public const string ReadsGroupingReportPrivilege = "{ef66d716-3274-4911-8d49-3000401dbb72}";
        /// <summary>
        /// Identifier for privilege "Hits Grouping Report"
        /// </summary>
        public const string HitsGroupingReportPrivilege = "{e8f4ab25-1862-4ab3-b7f3-deaf4dcec699}";
        /// <summary>
        /// Identifier for privilege "Hits Per Type Report"
        /// </summary>
        public const string HitsPerTypeReportPrivilege = "{4a7300cc-4b9b-41b3-afc4-6d5775c001a7}";
        /// <summary>
        /// Identifier for privilege "Hits Per Age Report"
        /// </summary>
        public const string HitsPerAgeReportPrivilege = "{c07c1654-1f6e-4177-bdaa-6f01100fa4e1}";
        /// <summary>
        /// Identifier for privilege "LPR Zone Occupation Report"
        /// </summary>
        public const string LprZoneOccupationReportPrivilege = "{f16a4577-9c4b-48c0-a303-eceae4454edf}";
        /// <summary>
        /// Identifier for privilege "Login Per Patroller Report"
        /// </summary>
        public const string LoginPerPatrollerReportPrivilege = "{ca036ede-0384-4005-85f1-3e80a8e4e73f}";
        /// <summary>
        /// Identifier for privilege "Daily Usage Per Patroller Report"
        /// </summary>
        public const string DailyUsagePerPatrollerReportPrivilege = "{f4536854-85bb-4c7f-a3da-cd2ab5928907}";
        /// <summary>
        /// Identifier for privilege "Parking Facility Activities Report"
        /// </summary>
        public const string ParkingZoneActivitiesReportPrivilege = "{2673BE4A-7A50-4BC9-9CFC-9587E1C915D5}";
        /// <summary>
        /// Identifier for privilege "Parking Sessions Report"
        /// </summary>
        public const string ParkingSessionsReportPrivilege = "{FDD35074-4638-4676-BDC6-BC25892C1DE3}";
        /// <summary>
        /// Identifier for privilege "Video Archive Report"
        /// </summary>
        public const string VideoArchiveReportPrivilege = "{48d9e227-bf6b-43dc-9d87-a979eff584d3}";
        /// <summary>
        /// Identifier for privilege "Video Bookmark Report"
        /// </summary>
        public const string VideoBookmarkReportPrivilege = "{8507bc2c-eee9-45f1-a4c6-ad57ce96aa28}";
        /// <summary>
        /// Identifier for privilege "Video Motion Search Report"
        /// </summary>
        public const string VideoMotionSearchReportPrivilege = "{342fd39a-c51e-4035-9a66-56c520a0524a}";
        /// <summary>
        /// Identifier for privilege "Forensic Search Report"
        /// </summary>
        public const string ForensicSearchReportPrivilege = "{1959de48-e6cb-4101-92e7-4138629c0805}";
        /// <summary>
        /// Identifier for privilege "Camera Activity Report"
        /// </summary>
        public const string CameraActivityReportPrivilege = "{7c2d3803-46b0-4e75-ae9c-9f1b0d4525ac}";
        /// <summary>
        /// Identifier for privilege "Camera Configuration Report"
        /// </summary>
        public const string CameraConfigurationReportPrivilege = "{e758e10e-4e43-485e-a58d-94d7f580e848}";
        /// <summary>
        /// Identifier for privilege "Archiver Events Report"
        /// </summary>
        public const string ArchiverEventsReportPrivilege = "{ed0c2693-d659-42c9-b8b9-86e3b5a26b98}";
        /// <summary>
        /// Identifier for privilege "Video Files Report"
        /// </summary>
        public const string VideoFilesReportPrivilege = "{a3893b07-bf15-4a74-b6a2-f4638e54b690}";
        /// <summary>
        /// Identifier for privilege "Point OfSale Report"
        /// </summary>
        public const string PointOfSaleReportPrivilege = "{d5d3180b-fba4-4dc0-9b0a-25034ad29431}";
        /// <summary>
        /// Identifier for privilege "IO Configuration Report"
        /// </summary>
        public const string IOConfigurationReportPrivilege = "{954ce185-0804-4c49-9f8a-115db58c9425}";
        /// <summary>
        /// Identifier for privilege "Visitor reports"
        /// </summary>
        public const string VisitorReportPrivilege = "{808cf8a9-6a61-4c3c-b896-661fe54e455d}";
        /// <summary>
        /// Identifier for privilege "Access Report"
        /// </summary>
        public const string AccessReportPrivilege = "ca874005-80bd-431d-a876-6ecc1347787c";
        /// <summary>
        /// Identifier for privilege "Access Enhanced Report"
        /// </summary>
        public const string EnhancedAccessReportPrivilege = "414e1b3b-bd80-43cb-ac94-382d5c550a51";
        /// <summary>
        /// Identifier for privilege "Access Control Health Report"
        /// </summary>
        public const string HealthReportPrivilege = "801f604f-adf9-4c7e-8be4-9c3ab616181e";
        /// <summary>
        /// Identifier for privilege "Access Control Health History Report"
        /// </summary>
        public const string AccessControlHealthHistoryPrivilege = "37fbb79f-f3b0-4428-8a3a-8dda32a47b25";
        /// <summary>
        /// Identifier for privilege "Access Troubleshooter Report"
        /// </summary>
        public const string AccessTroubleshooterReportPrivilege = "4c13baf8-cbdc-41a7-8ad4-55aa362670ac";
        /// <summary>
        /// Identifier for privilege "Access Rules Report"
        /// </summary>
        public const string AccessRulesConfigurationReportPrivilege = "e9c20842-0c57-4ee5-956c-fae167c6442e";
        /// <summary>
        /// Identifier for privilege "Cardholders Report"
        /// </summary>
        public const string CardholdersConfigurationReportPrivilege = "631856a9-cb26-4961-a287-19dd930699d3";
        /// <summary>
        /// Identifier for privilege "Credentials Report"
        /// </summary>
        public const string CredentialsConfigurationReportPrivilege = "76221cc8-61f7-46b0-9b05-65570700121f";
        /// <summary>
        /// Identifier for privilege "Units Report"
        /// </summary>
        public const string UnitsConfigurationReportPrivilege = "60fc8dd2-db70-49d1-963d-f27db38ea724";
        /// <summary>
        /// Identifier for privilege "View Alarm Reports"
        /// </summary>
        public const string AlarmReportPrivilege = "d72f6995-548c-4c38-a4fa-0fddd2a7674d";
        /// <summary>
        /// Identifier for privilege "View Correlation Reports"
        /// </summary>
        public const string CorrelationReportPrivilege = "905C2049-CA05-4A91-AD7C-2AF373999102";
        /// <summary>
        /// Identifier for privilege "Cardholder Management role"
        /// </summary>
        public const string CardholderCreatorPrivilege = "dc0c0983-c737-4aa7-ba1e-798c4010c4e5";
        /// <summary>
        /// Identifier for privilege "Credential Management role"
        /// </summary>
        public const string CredentialManagementPrivilege = "e06ecf58-bfce-42c6-890a-c4761158bd20";
        /// <summary>
        /// Identifier for privilege "People Counting role"
        /// </summary>
        public const string PeopleCountingPrivilege = "65534082-58a9-49db-911e-25d959171b69";
        /// <summary>
        /// Identifier for privilege "Surveillance role"
        /// </summary>
        public const string SurveillancePrivilege = "e6206b60-23e8-4466-8493-1418f088e7a9";
        /// <summary>
        /// Identifier for privilege "Change Cardholder status"
        /// </summary>
        public const string ChangeCardholderStatusPrivilege = "d7e0e682-f7d0-4a14-8014-c8f77d02c429";
        /// <summary>
        /// Identifier for privilege "Modify card holder name"
        /// </summary>
        public const string ModifyCardholderNamePrivilege = "4ea35b1b-f92f-4577-a56d-cc2cf0bca985";
        /// <summary>
        /// Identifier for privilege "Modify Cardholder Custom Fields"
        /// </summary>
        public const string ModifyCardholderCustomFieldsPrivilege = "6420fd0b-a9c3-40fe-8626-09d3e032710c";
        /// <summary>
        /// Identifier for privilege "Modify card holder picture"
        /// </summary>
        public const string ModifyCardholderPicturePrivilege = "a7bb370f-431b-4137-9000-b1bf9b1cf09e";
        /// <summary>
        /// Identifier for privilege "Change Credential Status"
        /// </summary>
        public const string ChangeCredentialStatusPrivilege = "14634e51-f8a0-4a46-b60a-e2fbc8f6cebc";
        /// <summary>
        /// Identifier for privilege "Modify Credential Name"
        /// </summary>
        public const string ModifyCredentialNamePrivilege = "7aa63f35-93c4-49f0-ba0f-86720c81259a";
        /// <summary>
        /// Identifier for privilege "Modify Credential Association"
        /// </summary>
        public const string ModifyCredentialAssociationToCardholderPrivilege = "915093f3-63aa-4778-958f-c03de46de8d2";
        /// <summary>
        /// Identifier for privilege "Modify Credential Custom Fields"
        /// </summary>
        public const string ModifyCredentialCustomFieldsPrivilege = "18873b3f-74c0-45bc-ba04-613020c52a7a";
        /// <summary>
        /// Identifier for privilege "Print Badges"
        /// </summary>
        public const string PrintBadgesPrivilege = "a74c018d-a184-4833-a0a0-dd2d716254f3";
        /// <summary>
        /// Identifier for privilege "Check-In Visitors"
        /// </summary>
        public const string CheckInVisitorsPrivilege = "d85b4380-16ee-4cef-ac41-a1795216c397";
        /// <summary>
        /// Identifier for privilege "Check-Out Visitors"
        /// </summary>
        public const string CheckOutVisitorsPrivilege = "a9920d27-cae1-401d-b000-42cbf123f632";
        /// <summary>
        /// Identifier for privilege "Modify Visitor Custom Fields"
        /// </summary>
        public const string ModifyVisitorsCustomFieldsPrivilege = "c277723c-5109-4a1c-a172-f78a4460dce0";
        /// <summary>
        /// Identifier for privilege "Modify Visitor Picture"
        /// </summary>
        public const string ModifyVisitorPicturePrivilege = "b2df9787-6678-41ac-b4cf-d28012c4686d";
        /// <summary>
        /// Identifier for privilege "Save andprint snapshots"
        /// </summary>
        public const string SaveAndPrintSnapshotsPrivilege = "09f6cec5-c339-4248-b675-3ef52fd5883a";
        /// <summary>
        /// Identifier for privilege "Use Audio"
        /// </summary>
        public const string UseAudioPrivilege = "18a3a89c-5c63-462f-8853-2f4c5fb00078";
        /// <summary>
        /// Identifier for privilege "Set PTZ Pattern"
        /// </summary>
        public const string SetPtzPatternPrivilege = "0bb88e83-1ade-4d26-a891-fadff836c1c6";
        /// <summary>
        /// Identifier for privilege "Use PTZ Auxiliaries"
        /// </summary>
        public const string UsePtzAuxiliariesPrivilege = "fe698f1c-f6ef-4965-814d-486140b9579e";
        /// <summary>
        /// Identifier for privilege "Enables Set PTZ Auxiliaries command"
        /// </summary>
        public const string SetPtzAuxiliariesPrivilege = "4a6535ec-2879-4999-afb6-c4adc8216e78";
        /// <summary>
        /// Identifier for privilege "Snooze alarms"
        /// </summary>
        public const string SnoozeAlarmsPrivilege = "ef45f8eb-0ee2-49a1-87b6-08c1c034fca9";
        /// <summary>
        /// Identifier for privilege "Forward alarms"
        /// </summary>
        public const string ForwardAlarmsPrivilege = "{6cef2b0f-aed4-4f83-9144-4f58d60e720b}";
        /// <summary>
        /// Identifier for privilege "Forcebly Acknowledge an Alarm"
        /// </summary>
        public const string ForceAckAlarmPrivilege = "E0AC9C66-2561-4D6D-95AB-40118CD5CD5A";
        /// <summary>
        /// Identifier for privilege "Inventory report"
        /// </summary>
        public const string InventoryReportPrivilege = "e949531f-58ae-432d-b7f5-48b9defa2a62";
        /// <summary>
        /// Identifier for privilege "View Incident report in SC Report Manager"
        /// </summary>
        public const string IncidentReportMCPrivilege = "{b9f4ed40-d6b0-4088-9a3e-2cbca0690ae6}";
        /// <summary>
        /// Identifier for privilege "View Incident and Incident List report tiles in SC Report Manager"
        /// </summary>
        public const string IncidentBaseReportMCPrivilege = "{3A0B09A4-2486-497C-AF57-26D7445045A7}";
        /// <summary>
        /// Identifier for privilege "View Incident Profiles report tile in SC Report Manager"
        /// </summary>
        public const string IncidentProfilesReportMCPrivilege = "{5E1BAC29-40B4-49DD-8074-449DD2929EE9}";
        /// <summary>
        /// Identifier for privilege "View Logical view task"
        /// </summary>
        public const string LogicalViewTaskPrivilege = "{83468c8f-4453-4ead-ada8-50878dd03d32}";
        /// <summary>
        /// Identifier for privilege "View Diagram Designer task"
        /// </summary>
        public const string MapDesignerTaskPrivilege = "{80d89b24-5d2f-45fb-a54a-49b2b3102e02}";
        /// <summary>
        /// Identifier for privilege "View Map Monitoring task"
        /// </summary>
        public const string MapMonitoringTaskPrivilege = "{17574dde-92d5-430b-b4ab-24b50b48d063}";
        /// <summary>
        /// Identifier for privilege "Edit layers option"
        /// </summary>
        public const string MapEditLayersPrivilege = "{17876748-50C9-4F36-97F0-F0862D38967E}";
        /// <summary>
        /// Identifier for privilege "View System task"
        /// </summary>
        public const string SystemTaskPrivilege = "{4110908d-d55a-4af4-85d5-9404fe449a9a}";
        /// <summary>
        /// Identifier for privilege "View System Status task"
        /// </summary>
        public const string SystemStatusTaskPrivilege = "25bc8760-d4b9-4e8c-b127-ad7a407f179b";
        /// <summary>
        /// Identifier for privilege "View Video Management task"
        /// </summary>
        public const string VideoManagementTaskPrivilege = "{b9956702-71f4-4085-a57b-5b0833286552}";
        /// <summary>
        /// Identifier for privilege "View Access Control task"
        /// </summary>
        public const string AccessControlTaskPrivilege = "{585a4682-6c5a-4eed-b1c8-eec4dce4bb7b}";
        /// <summary>
        /// Identifier for privilege "View Intrusion Detection task"
        /// </summary>
        public const string IntrusionDetectionTaskPrivilege = "{4c17b488-3c76-463b-bf89-e4faa317f115}";
        /// <summary>
        /// Identifier for privilege "View Remote Security Desk task"
        /// </summary>
        public const string RemoteSecurityDeskTaskPrivilege = "9de5a91b-df80-4fcb-9395-c6c9ae27f3cf";
        /// <summary>
        /// Identifier for privilege "View LPR task"
        /// </summary>
        public const string LprTaskPrivilege = "{3e366ef8-2a77-4873-8215-306ba312fb16}";
        /// <summary>
        /// Identifier for privilege "View Plugin task"
        /// </summary>
        public const string PluginTaskPrivilege = "{413c53d7-fdb5-43ba-aee7-17ab5f69705e}";
        /// <summary>
        /// Identifier for privilege "View Incident Monitoring Task"
        /// </summary>
        public const string IncidentMonitoringTaskPrivilege = "{5bd2cd08-6084-4aa2-8fb0-ca0a8f6d1030}";
        /// <summary>
        /// Identifier for privilege "View Incident Configuration Task"
        /// </summary>
        public const string IncidentConfigurationTaskPrivilege = "{FDF1988A-F8BB-437A-82B2-798C261986F7}";
        /// <summary>
        /// Identifier for privilege "View Custom Fields panel"
        /// </summary>
        public const string GeneralSettingsCustomFieldsPrivilege = "3A454E27-4952-480F-9712-9ED8351B882A";
        /// <summary>
        /// Identifier for privilege "View Events panel"
        /// </summary>
        public const string GeneralSettingsEventsPrivilege = "4AAE9E60-D959-48D3-A728-11727A20A333";
        /// <summary>
        /// Identifier for privilege "View Actions panel"
        /// </summary>
        public const string GeneralSettingsActionsPrivilege = "49FAC58F-F8F5-4232-9812-74C8FDBCA001";
        /// <summary>
        /// Identifier for privilege "View Logical IDs panel"
        /// </summary>
        public const string GeneralSettingsLogicalIdPrivilege = "7F3B935F-3E50-4722-B78B-06E1746406CC";
        /// <summary>
        /// Identifier for privilege "View Passwords panel"
        /// </summary>
        public const string GeneralSettingsPasswordSettingsPrivilege = "988127A3-3B05-40AA-B62C-DB80D1587FA8";
        /// <summary>
        /// Identifier for privilege "View Activity Trail panel"
        /// </summary>
        public const string GeneralSettingsActivityTrailsPrivilege = "2EAFBADC-ED8B-4D5A-AF18-4E800060D760";
        /// <summary>
        /// Identifier for privilege "View Audio Panel"
        /// </summary>
        public const string GeneralSettingsAudioPrivilege = "DD28CB8D-837B-4540-B203-9775FEDD9EA8";
        /// <summary>
        /// Identifier for privilege "View Incident Categories panel"
        /// </summary>
        public const string GeneralSettingsIncidentCategoriesPrivilege = "8077AA4B-2085-48B6-9AEC-B3B88288EF7A";
        /// <summary>
        /// Identifier for privilege "View Features panel"
        /// </summary>
        public const string GeneralSettingsFeaturesPrivilege = "AD8C5C4C-8AD2-4E8F-923A-1D46B44B17E8";
        /// <summary>
        /// Identifier for privilege "Allow Alarm Management"
        /// </summary>
        public const string AllowAlarmManagementPrivilege = "{c1514a8e-a820-4d4b-a51f-e5c5802ca58b}";
        /// <summary>
        /// Identifier for privilege "Explicitly Unlock Door"
        /// </summary>
        public const string ExplicitlyUnlockDoorPrivilege = "{6c5daa2a-f973-4f02-91bd-629e01423d00}";
        /// <summary>
        /// Identifier for privilege "Allow Visitor Management"
        /// </summary>
        public const string AllowVisitorManagementPrivilege = "{a71e8cb5-af6b-481f-b285-72afa1865f93}";
        /// <summary>
        /// Identifier for privilege "Patroller Playback"
        /// </summary>
        public const string PatrollerPlaybackPrivilege = "{3b88ce52-50cd-4a7c-88e8-ee4a7e2bd73a}";
        /// <summary>
        /// Identifier for privilege "Allow Video"
        /// </summary>
        public const string AllowVideoPrivilege = "{b1e51df7-a180-4cde-90c7-6f925b819838}";
        /// <summary>
        /// Identifier for privilege "Allow Playback Video"
        /// </summary>
        public const string AllowPlaybackVideoPrivilege = "{6ab50ae5-c1b0-4c68-b95d-f5d31b1f6911}";
        /// <summary>
        /// Identifier for privilege "Remove privacy protection"
        /// </summary>
        public const string RemovePrivacyProtectionPrivilege = "{7E137A7F-5E6B-40B2-BABF-003FF65BAC94}";
        /// <summary>
        /// Identifier for privilege "Record manually"
        /// </summary>
        public const string RecordManuallyPrivilege = "{a3ef1ed7-b755-4774-b23c-b6ef3cb2b9fc}";
        /// <summary>
        /// Identifier for privilege "Protect video files"
        /// </summary>
        public const string ProtectVideoFilePrivilege = "{8990e485-4be1-4f82-a750-e166865df8c7}";
        /// <summary>
        /// Identifier for privilege "Unprotect video files"
        /// </summary>
        public const string UnprotectVideoFilePrivilege = "{5485d763-95bc-4853-94ef-d3853b3cdc4d}";
        /// <summary>
        /// Identifier for privilege "Add bookmarks"
        /// </summary>
        public const string AddBookmarkPrivilege = "{47fab8f5-db1a-4754-aa89-4da5d01c10ff}";
        /// <summary>
        /// Identifier for privilege "Edit bookmarks"
        /// </summary>
        public const string EditBookmarkPrivilege = "{e1903181-5e04-4d52-bc6e-8212d11cf161}";
        /// <summary>
        /// Identifier for privilege "Delete bookmarks"
        /// </summary>
        public const string DeleteBookmarkPrivilege = "{ef693a66-be97-4b1e-bd45-bcc893639925}";
        /// <summary>
        /// Identifier for privilege "Export Video"
        /// </summary>
        public const string ExportVideoPrivilege = "{5fcb1e19-d873-4b4d-939b-7cb4c301edd6}";
        /// <summary>
        /// Identifier for privilege "Enable Single User Export"
        /// </summary>
        public const string SingleUserExportPrivilege = "{a9eb3e1a-77a6-4199-a774-0df23af3aa22}";
        /// <summary>
        /// Identifier for privilege "Change focus and iris"
        /// </summary>
        public const string ChangeFocusAndIrisPrivilege = "{acaa8270-2deb-4654-860f-c027acfed80d}";
        /// <summary>
        /// Identifier for privilege "Basic PTZ Operations"
        /// </summary>
        public const string BasicPtzOperationsPrivilege = "{b04cddbe-b774-4735-ac7d-32c1adbabd2b}";
        /// <summary>
        /// Identifier for privilege "Lock PTZ"
        /// </summary>
        public const string LockPtzPrivilege = "{7a046bc2-07b4-41bb-834e-3ad7865112da}";
        /// <summary>
        /// Identifier for privilege "Use optical switch PTZ overlay"
        /// </summary>
        public const string TogglePtzMenuPrivilege = "{496ec32f-acf3-4e56-bd70-ef89d14e398e}";
        /// <summary>
        /// Identifier for privilege "Use PTZ presets"
        /// </summary>
        public const string UsePtzPresetsPrivilege = "{22750895-0efa-421f-aac3-0935ebebe3a2}";
        /// <summary>
        /// Identifier for privilege "Edit Preset"
        /// </summary>
        public const string EditPtzPresetPrivilege = "{f0cc7c1a-c96c-4f0a-90cc-c96cb6014b4c}";
        /// <summary>
        /// Identifier for privilege "Use PTZ patterns"
        /// </summary>
        public const string UsePtzPatternsPrivilege = "{1bcbe02e-0520-4b7c-87d5-726f2ad5b0f5}";
        /// <summary>
        /// Identifier for privilege "Acknowledge Alarms"
        /// </summary>
        public const string AcknowledgeAlarmsPrivilege = "{44a227bb-7bda-4719-9969-7703f0056241}";
        /// <summary>
        /// Identifier for privilege "Change Own Password"
        /// </summary>
        public const string ChangeOwnPasswordPrivilege = "{4c1d911f-b123-44fb-8a37-487b8532fc14}";
        /// <summary>
        /// Identifier for privilege "Trigger Alarm"
        /// </summary>
        public const string TriggerAlarmPrivilege = "{0f106d44-3718-4562-bc02-d8ccfcc53ed4}";
        /// <summary>
        /// Identifier for privilege "View credentials information"
        /// </summary>
        public const string ViewAdvancedCredentialInformationPrivilege = "{0a920d11-5a74-4733-8398-e4188ef565cd}";
        /// <summary>
        /// Identifier for privilege "Execute Macro"
        /// </summary>
        public const string ExecuteMacrosPrivilege = "{ca2a41e8-1d56-4172-95a8-261fb897c988}";
        /// <summary>
        /// Identifier for privilege "Change camera maintenance mode"
        /// </summary>
        public const string CameraMaintenanceModePrivilege = "{f5d2d163-aebc-4dd2-bffd-ef8c8b068ad2}";
        /// <summary>
        /// Identifier for privilege "Create Incidents"
        /// </summary>
        public const string CreateIncidentsPrivilege = "{416b7e52-9bf5-470e-8cad-c633e4e7b0ad}";
        /// <summary>
        /// Identifier for privilege "Modify Incidents"
        /// </summary>
        public const string ModifyIncidentsPrivilege = "{7ef737f9-44e3-47bc-a54a-8fa0121cefca}";
        /// <summary>
        /// Identifier for privilege "Delete Incidents"
        /// </summary>
        public const string DeleteIncidentsPrivilege = "{6F10E487-5356-4FFA-8E1E-F169841A63AD}";
        /// <summary>
        /// Identifier for privilege "Automatically unlock a door"
        /// </summary>
        public const string AutoUnlockOverridePrivilege = "{89488826-4ffd-4110-8c6e-e1eaa9f7d95d}";
        /// <summary>
        /// Identifier for privilege "View Web pages"
        /// </summary>
        public const string ViewWebPagesPrivilege = "{bc1dc983-3dd1-4667-bf8d-50531d7c6bd7}";
        /// <summary>
        /// Identifier for privilege "View real-time covert hits"
        /// </summary>
        public const string ViewLiveCovertHitsPrivilege = "{d879c53a-a0be-46f7-8935-2902bb3fa518}";
        /// <summary>
        /// Identifier for privilege "Send email"
        /// </summary>
        public const string SendEmailPrivilege = "{8dfc13cb-8d25-4fda-afb7-bbc15b2c08cd}";
        /// <summary>
        /// Identifier for privilege "Forgive antipassback violation"
        /// </summary>
        public const string ForgiveAntipassbackViolationPrivilege = "{bd805edb-ce8c-42dc-8f26-0d736f582ea6}";
        /// <summary>
        /// Identifier for privilege "Send message"
        /// </summary>
        public const string SendMessagePrivilege = "{119df527-c009-4d5d-a1d0-eecfb01db92b}";
        /// <summary>
        /// Identifier for privilege "Send Web request"
        /// </summary>
        public const string SendUserTaskPrivilege = "{30ac1903-c55b-419c-be4c-dd7c431dada1}";
        /// <summary>
        /// Identifier for privilege "Play sound file"
        /// </summary>
        public const string PlaySoundPrivilege = "{0eeebcdb-aa10-4f4a-856a-925c91e1bf2e}";
        /// <summary>
        /// Identifier for privilege "Trigger output behavior"
        /// </summary>
        public const string TriggerOutputPrivilege = "{1e86af99-963d-410e-9307-8a04fd3222af}";
        /// <summary>
        /// Identifier for privilege "Print and export reports"
        /// </summary>
        public const string PrintAndExportReportsPrivilege = "{c86bc49c-1ab8-4bf5-bb17-556a19253232}";
        /// <summary>
        /// Identifier for privilege "Single-user print and export reports"
        /// </summary>
        public const string SingleUserPrintAndExportReportsPrivilege = "{e482f500-7355-4466-8a24-655ccf1c4158}";
        /// <summary>
        /// Identifier for privilege "Edit reports"
        /// </summary>
        public const string RemoveResultsFromReportPrivilege = "{e1fb4be7-a1dd-40e4-b5da-96bf5253d3d4}";
        /// <summary>
        /// Identifier for privilege "Protect Reads/Hits"
        /// </summary>
        public const string ProtectReadsHitsPrivilege = "{d66f9401-ee23-4de3-8415-20cb636c1375}";
        /// <summary>
        /// Identifier for privilege "Delete Reads/Hits"
        /// </summary>
        public const string DeleteLprHitPrivilege = "{63f17925-6b55-4fbb-82ed-fc6e80e80084}";
        /// <summary>
        /// Identifier for privilege "Launch Match LPR Watchlist"
        /// </summary>
        public const string TriggerPastReadMatchingPrivilege = "{f0e72fd6-124e-4fe5-bc2e-824969b559ac}";
        /// <summary>
        /// Identifier for privilege "Reconcile inventories"
        /// </summary>
        public const string ReconcileInventoriesPrivilege = "{a34a1926-32bf-4d9b-a778-5a1e73813b54}";
        /// <summary>
        /// Identifier for privilege "Enables Closing Parking Sessions Through Reports"
        /// </summary>
        public const string ForceCloseParkingSessionsPrivilege = "{647BF94D-2A3C-4159-B56E-29C471356937}";
        /// <summary>
        /// Identifier for privilege "Enables Resetting Inventory Through Inventory Validation On Parking Lots"
        /// </summary>
        public const string ParkingZoneInventoryResetPrivilege = "{08069FFE-2977-4C9D-8A29-7EAA25BB6DFE}";
        /// <summary>
        /// Identifier for privilege "Changes Occupancy In Parking Facilities"
        /// </summary>
        public const string ParkingZoneSetOccupancyPrivilege = "{DC5C522F-6951-4E84-BDF0-B1F8C068440C}";
        /// <summary>
        /// Identifier for privilege "Enables manual update of inlot violations"
        /// </summary>
        public const string UpdateInlotViolationsPrivilege = "{F283C0B8-D21C-40BF-9B5A-50E55BE7F518}";
        /// <summary>
        /// Identifier for privilege "Permit Reconciliation report: Modify Permits"
        /// </summary>
        public const string HotlistAndPermitEditorPrivilege = "{73adbba6-59bf-42ff-8ce8-7cff9e0841d4}";
        /// <summary>
        /// Identifier for privilege "Delete source of truth inventory Reads"
        /// </summary>
        public const string ModifyDeleteInventoryReadsPrivilege = "{d51cc6dc-f31a-467a-ae6b-da343b401cb5}";
        /// <summary>
        /// Identifier for privilege "Allow editing reads"
        /// </summary>
        public const string EditReadsPrivilege = "{5ea6e83d-0602-4ad6-b295-2e9478d2c612}";
        /// <summary>
        /// Identifier for privilege "Allow editing of analytics report"
        /// </summary>
        public const string EditReadsAnalyticsPrivilege = "{A44EDDA9-D41B-467A-81F0-7A66453BA12D}";
        /// <summary>
        /// Identifier for privilege "Import from CSV"
        /// </summary>
        public const string LprImportFromCsvPrivilege = "{56610990-4025-411A-BF6C-3AE7B5A56EF7}";
        /// <summary>
        /// Identifier for privilege "Modify LPR manager retention period"
        /// </summary>
        public const string LprManagerModifyRetentionPeriodPrivilege = "{81DB6B8D-E0EF-43DE-87D6-5361E2AD99A4}";
        /// <summary>
        /// Identifier for privilege "Modify LPR hotlist retention period"
        /// </summary>
        public const string LprHotlistModifyRetentionPeriodPrivilege = "{C7A5F80F-D007-42E7-91D3-F5E95577C897}";
        /// <summary>
        /// Identifier for privilege "Trigger alarm"
        /// </summary>
        public const string TriggerIntrusionAlarmPrivilege = "{d9ae66a3-ea94-408c-9434-c61db6088433}";
        /// <summary>
        /// Identifier for privilege "Silence alarm"
        /// </summary>
        public const string SilenceIntrusionAlarmPrivilege = "{5ab0955f-19f9-404f-9215-9d5e0dedb3fd}";
        /// <summary>
        /// Identifier for privilege "Acknowledge alarm"
        /// </summary>
        public const string AckIntrusionAlarmPrivilege = "{81b04e90-6797-466f-a267-ce08c7959f97}";
        /// <summary>
        /// Identifier for privilege "Bypass inputs"
        /// </summary>
        public const string BypassIntrusionInputPrivilege = "{29FF7A66-0B39-4F1F-B169-6E7DFC57B10F}";
        /// <summary>
        /// Identifier for privilege "Arm or disarm zones"
        /// </summary>
        public const string ArmDisarmZonesPrivilege = "{2caee185-8227-4791-afe9-6f3bd989aa4b}";
        /// <summary>
        /// Identifier for privilege "Use specific commands"
        /// </summary>
        public const string UseSpecificCommandsPrivilege = "{6a74c0be-4288-11df-ab45-02ae55d89593}";
        /// <summary>
        /// Identifier for privilege "Override PTZ lock"
        /// </summary>
        public const string OverrideLockPtzPrivilege = "{63d02de9-ff9e-49ac-aad8-88262b5f951d}";
        /// <summary>
        /// Identifier for privilege "Change workspaces"
        /// </summary>
        public const string ChangeWorkspacePrivilege = "{77064f62-5ecc-4916-b6a1-b67849cf3421}";
        /// <summary>
        /// Identifier for privilege "Starts and stops guard tours"
        /// </summary>
        public const string StartStopGuardtourPrivilege = "{dfd24407-8b4c-4768-8141-f8c69a3453bf}";
        /// <summary>
        /// Identifier for privilege "Change Security Desk option"
        /// </summary>
        public const string ChangeSecurityDeskOptionsPrivilege = "{708c535c-60b2-4922-993d-937565032435}";
        /// <summary>
        /// Identifier for privilege "Change tile content"
        /// </summary>
        public const string ChangeTileContextPrivilege = "{15595806-92d1-4cda-97b2-a423550862d7}";
        /// <summary>
        /// Identifier for privilege "Change tile pattern"
        /// </summary>
        public const string ChangeTilePatternPrivilege = "{c5d3f637-e9f0-4be6-a102-7945fdae4872}";
        /// <summary>
        /// Identifier for privilege "Edit tile pattern settings"
        /// </summary>
        public const string EditTilePatternPrivilege = "{a52ac7f8-01b7-4fea-b05f-5da61d886791}";
        /// <summary>
        /// Identifier for privilege "Change which views are visible in the view tray"
        /// </summary>
        public const string ChangeClientViewsPrivilege = "{72233940-ce2e-4508-96e7-b9a3604947a4}";
        /// <summary>
        /// Identifier for privilege "Use analytics"
        /// </summary>
        public const string CameraAnalyticsPrivilege = "{82b535c0-61d6-4586-8a62-7609aa6431bd}";
        /// <summary>
        /// Identifier for privilege "Zoom digitally"
        /// </summary>
        public const string DigitalZoomPrivilege = "{b93970a3-18d1-4888-8daf-a812ccb3fe06}";
        /// <summary>
        /// Identifier for privilege "Display video overlays"
        /// </summary>
        public const string DisplayVideoOverlaysPrivilege = "{3c043110-84f9-4513-a453-a27c9c52f7fa}";
        /// <summary>
        /// Identifier for privilege "Override camera profile and video quality"
        /// </summary>
        public const string OverrideVideoQualityPrivilege = "{390a8e0c-498d-45ab-8b24-67f1c7dd7627}";
        /// <summary>
        /// Identifier for privilege "View a camera sequence"
        /// </summary>
        public const string ViewCameraSequencePrivilege = "{a30b505b-17d1-4cd8-980e-e6a7aed779d2}";
        /// <summary>
        /// Identifier for privilege "Start and stop camera sequences"
        /// </summary>
        public const string StartStopSequencePrivilege = "{28adb76e-2a90-4359-a373-e4e5667c76d4}";
        /// <summary>
        /// Identifier for privilege "Use Auto Discovery tool"
        /// </summary>
        public const string UnitDiscoveryToolPrivilege = "{681c55ce-a869-419d-804a-1fdd53ec93f8}";
        /// <summary>
        /// Identifier for privilege "Select manufacturers to discover"
        /// </summary>
        public const string SelectManufacturersPrivilege = "{27ab8cbe-947f-4057-a3f5-c33c50a74438}";
        /// <summary>
        /// Identifier for privilege "Add unit manually"
        /// </summary>
        public const string AddUnitManuallyPrivilege = "{cab9216d-746a-4062-9be9-470a6ee41353}";
        /// <summary>
        /// Identifier for privilege "Use Move Unit tool"
        /// </summary>
        public const string MoveUnitToolPrivilege = "{e7da184b-db32-4bd8-a39d-92c494754531}";
        /// <summary>
        /// Identifier for privilege "Silence sound or buzzer"
        /// </summary>
        public const string SilenceSoundBuzzerPrivilege = "{a79df101-9fa7-4bae-9470-b2a06b4b6c91}";
        /// <summary>
        /// Identifier for privilege "Change maintenance mode"
        /// </summary>
        public const string MaintenanceModePrivilege = "{95355180-a73a-4059-9e77-b129a2d37051}";
        /// <summary>
        /// Identifier for privilege "Email report"
        /// </summary>
        public const string EmailReportPrivilege = "{aae95954-c0f0-4e1a-8fad-d2e2f18888cc}";
        /// <summary>
        /// Identifier for privilege "Open an item in the Security Desk"
        /// </summary>
        public const string DisplayEntityInSecurityDeskPrivilege = "{99d38ce8-0bc6-4e07-8cd4-1817c547c3f9}";
        /// <summary>
        /// Identifier for privilege "Convert exported files"
        /// </summary>
        public const string ConvertExportedFilesPrivilege = "{278408e7-7dfa-44d9-a767-239c1063c46b}";
        /// <summary>
        /// Identifier for privilege "Reset people count"
        /// </summary>
        public const string ResetPeopleCountPrivilege = "{44a30977-dbfd-4542-b634-69adb96bc3fe}";
        /// <summary>
        /// Identifier for privilege "Create mobile credential"
        /// </summary>
        public const string CreateMobileCredentialPrivilege = "{6e49046f-d854-451f-b901-b9c40f0db99a}";
        /// <summary>
        /// Identifier for privilege "Convert shared entities to local"
        /// </summary>
        public const string ConvertSharedEntitiesToLocalPrivilege = "{7a484aa5-085f-47d5-aa6a-e768d440d12e}";
        /// <summary>
        /// Identifier for privilege "Block/Unblock a video"
        /// </summary>
        public const string BlockUnblockVideoPrivilege = "{910f2677-dc77-4904-8fd9-abfe2e2f99a1}";
        /// <summary>
        /// Identifier for privilege "Sets a threat level"
        /// </summary>
        public const string SetThreatLevelPrivilege = "{08d9fcba-ecad-4b75-b7e3-9acb8b27ba4b}";
        /// <summary>
        /// Identifier for privilege "Remove Encryption"
        /// </summary>
        public const string RemoveEncryptionPrivilege = "{038408e7-4dfa-44d9-a767-239d1063c46b}";
        /// <summary>
        /// Identifier for privilege "View stream statistics"
        /// </summary>
        public const string ViewStreamStatisticsPrivilege = "{E8BB6484-F28C-4918-A4CB-9C18ACB93D0C}";
        /// <summary>
        /// Identifier for privilege "View stream status"
        /// </summary>
        public const string ViewStreamStatusPrivilege = "{3DD59613-3D8A-4953-AC58-139135FA9229}";
        /// <summary>
        /// Identifier for privilege "View role properties"
        /// </summary>
        public const string ViewRolePropertiesPrivilege = "686731a2-12b5-479c-84f1-a8f627be09e5";
        /// <summary>
        /// Identifier for privilege "Edit role properties"
        /// </summary>
        public const string EditRolePropertiesPrivilege = "97dac763-eac5-4377-a73e-b7ea95215751";
        /// <summary>
        /// Identifier for privilege "Create a new role"
        /// </summary>
        public const string CreateNewRolePrivilege = "4717b48d-c37a-447a-a00a-2f00afb76b57";
        /// <summary>
        /// Identifier for privilege "Delete a role"
        /// </summary>
        public const string DeleteRolePrivilege = "5aa44376-5ceb-4fde-936e-df1570312607";
        /// <summary>
        /// Identifier for privilege "View user properties"
        /// </summary>
        public const string ViewUserPropertiesPrivilege = "87f5ed6b-b67a-4a19-acab-d20c1962fd02";
        /// <summary>
        /// Identifier for privilege "Edit user properties"
        /// </summary>
        public const string EditUserPropertiesPrivilege = "3e421c07-625b-4fd8-9fcf-4a40304fbebd";
        /// <summary>
        /// Identifier for privilege "Create a new user"
        /// </summary>
        public const string CreateNewUserPrivilege = "d58d7e1a-e834-4d74-80d9-744c0adedfc7";
        /// <summary>
        /// Identifier for privilege "Delete a user"
        /// </summary>
        public const string DeleteUserPrivilege = "b47c8146-b2f6-4f68-a20a-d7f22ee382d7";
        /// <summary>
        /// Identifier for privilege "View user group properties"
        /// </summary>
        public const string ViewUserGroupPropertiesPrivilege = "024D7AB4-F392-4E40-B50F-AA8672188728";
        /// <summary>
        /// Identifier for privilege "Edit user group properties"
        /// </summary>
        public const string EditUserGroupPropertiesPrivilege = "512516AC-8596-414B-83D6-2D20DFB2D651";
        /// <summary>
        /// Identifier for privilege "Create a new user group"
        /// </summary>
        public const string CreateNewUserGroupPrivilege = "610720D7-6D97-4DDF-8014-5779030E375D";
        /// <summary>
        /// Identifier for privilege "Delete a user group"
        /// </summary>
        public const string DeleteUserGroupPrivilege = "D41261D2-49B5-479B-9C5B-5D1C17CB4A0B";
        /// <summary>
        /// Identifier for privilege "View server properties"
        /// </summary>
        public const string ViewServerPropertiesPrivilege = "b0464ce7-7fef-4ca1-bcd5-8bac6701e289";
        /// <summary>
        /// Identifier for privilege "Edit server"
        /// </summary>
        public const string EditServerPrivilege = "624cbf59-d991-45d8-963b-90455899ea92";
        /// <summary>
        /// Identifier for privilege "Delete server"
        /// </summary>
        public const string DeleteServerPrivilege = "a975e160-c7ea-4ef3-8cda-ced929a55de3";
        /// <summary>
        /// Identifier for privilege "View network properties"
        /// </summary>
        public const string ViewNetworkPropertiesPrivilege = "23e4c655-51ea-4bf4-9ab7-99e08e250765";
        /// <summary>
        /// Identifier for privilege "Edit network"
        /// </summary>
        public const string EditNetworkPrivilege = "e3624337-9536-45e0-8eaa-104a36254eea";
        /// <summary>
        /// Identifier for privilege "View partition properties"
        /// </summary>
        public const string ViewPartitionPropertiesPrivilege = "6468f715-fa99-476e-a9f7-2e34ad4b01c4";
        /// <summary>
        /// Identifier for privilege "Edit partition properties"
        /// </summary>
        public const string EditPartitionPropertiesPrivilege = "580f7a96-7eb7-46df-ae53-e43a9e6bfdee";
        /// <summary>
        /// Identifier for privilege "Create a new partition"
        /// </summary>
        public const string CreateNewPartitionPrivilege = "6fead15d-dcf2-4a98-8fbd-7f65054843cf";
        /// <summary>
        /// Identifier for privilege "Delete a partition"
        /// </summary>
        public const string DeletePartitionPrivilege = "06dfbf4b-4577-47be-946a-ad8bc39be2ae";
        /// <summary>
        /// Identifier for privilege "View hits including multiple regions"
        /// </summary>
        public const string HitsMultiRegionPrivilege = "c12c52fc-c40a-4a93-a1c2-2e4796971e85";
        /// <summary>
        /// Identifier for privilege "View reads including multiple regions"
        /// </summary>
        public const string ReadsMultiregionPrivilege = "569744f6-2197-41c6-a051-e847ba3e34fb";
        /// <summary>
        /// Identifier for privilege "View Tile Layouts"
        /// </summary>
        public const string ViewTileLayoutsPrivilege = "{d7b40f19-5e11-4a85-b4b6-e6807d38baee}";
        /// <summary>
        /// Identifier for privilege "Modify Tile Layouts"
        /// </summary>
        public const string ModifyTileLayoutsPrivilege = "{031dc559-2052-4230-9912-dfd1daceac31}";
        /// <summary>
        /// Identifier for privilege "Add Tile Layouts"
        /// </summary>
        public const string AddTileLayoutsPrivilege = "531ddb00-e9ab-4908-853e-95f59f46251b";
        /// <summary>
        /// Identifier for privilege "Delete Tile Layouts"
        /// </summary>
        public const string DeleteTileLayoutsPrivilege = "fa6f726f-797d-4986-ba1f-39f2b4d81e54";
        /// <summary>
        /// Identifier for privilege "Edit Alarms Metrics Definition"
        /// </summary>
        public const string EditAlarmContextPrivilege = "{D13B9064-2A09-4E97-87A0-1509EAACB823}";
        /// <summary>
        /// Identifier for privilege "View Charts"
        /// </summary>
        public const string ViewChartsPrivilege = "{F37213A1-0114-4A8D-BD58-CB30BD100EC5}";
        /// <summary>
        /// Allows the user to access camera stream information.
        /// </summary>
        public const string AccessCameraStreamingInfoPrivilege = "cff2dc59-ea63-4c19-af54-748a4ae546e7";
        /// <summary>
        /// Allows the user to require access to all floors of an elevator, regardless of the access schedule.
        /// </summary>
        public const string OverrideElevatorAccessSchedulePrivilege = "{190C9B94-61F0-428F-8AF3-203C534FCC78}";
        /// <summary>
        /// Allow viewing of mobile users and their location
        /// </summary>
        public const string ViewMobileUsersOnMapPrivilege = "ED662EA4-57E3-4DF5-BBB2-6E9FC5FBBF93";
        /// <summary>
        /// Allow user to trigger incidents
        /// </summary>
        public const string TriggerIncidentPrivilege = "{D0959ABB-B035-426A-B474-EBBB6F8FE76D}";
        /// <summary>
        /// Allow user to view incident properties
        /// </summary>
        public const string ViewIncidentPropertiesPrivilege = "{380516B1-9B6E-4873-8B72-D2D77C5DABCD}";
        /// <summary>
        /// Allow user to force arm an intrusion area
        /// </summary>
        public const string ForceArmIntrusionAreaPrivilege = "{A1FFF9F8-818A-4CA2-A6AC-093F8DC45C14}";
        /// <summary>
        /// Allow user to arm an intrusion area
        /// </summary>
        public const string ArmIntrusionAreaPrivilege = "{D2EF70FF-0708-4572-B0A6-5DF91AC07E85}";
        /// <summary>
        /// Allow user to disarm an intrusion area
        /// </summary>
        public const string DisarmIntrusionAreaPrivilege = "{C92A01D5-17D6-4112-B7FA-339A1AD3EB7E}";
        /// <summary>
        /// Allow user to start the 6000/5000 mapping wizard 
        /// </summary>
        public const string SIXIntrusionAreaMappingWizardPrivilege = "{2FD12C36-B365-4524-87A2-AC8A2C6D4C1A}";
        /// <summary>
        /// Allow user to set a cardholder's security clearance level
        /// </summary>
        public const string SetCardholderSecurityClearance = "{17d60dba-4417-4305-a532-1ab6089e817c}";
        /// <summary>
        /// Allow user to set a cardholder's group security clearance level
        /// </summary>
        public const string SetCardholderGroupSecurityClearance = "{026d9f45-cf3c-48e3-ac50-792e4fb8a6f3}";
        
        /// <summary>
        /// Allow user to monitor hits in real time
        /// </summary>
        public const string LiveHitMonitoringPrivilege = "{8355C488-FA7D-43D3-8F4E-344CCEF6498D}";
        /// <summary>
        /// Allow user to reconnect LPR unit
        /// </summary>
        public const string LprUnitReconnectPrivilege = "{5B64386A-91EE-4332-A604-3A967F24ABA0}";
        
        /// <summary>
        /// Allow user to run SaaS Configuration
        /// </summary>
        public const string RunSaasConfigurationPrivilege = "{3154528a-92c6-4516-90e3-eb099c677ead}";

        /// <summary>
        /// Allow user to run SaaS operations: Reprocess Auto-Import, Run Reconciliation, Sync Mapping
        /// </summary>
        public const string RunSaasOperationPrivilege = "{f0a14c2e-0bbe-49b0-9d7a-7869e61af733}";
        /// <summary>
        /// Allow user to trigger an automation's on-demand rule
        /// </summary>
        public const string TriggerAutomationPrivilege = "{db2bc00f-1131-45e3-b37f-9dc372797228}";
    }
}
