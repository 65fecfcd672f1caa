/*
 * Maps a door template record of the REST API onto a typed entity. Each property reads or writes
 * one named field through the base Entity's GetField and SetField, and the key string is repeated
 * in its Field attribute. The relation methods fetch lists tied to the template, either as typed
 * rows built from the nested classes or as entities resolved by Guid. ApplyAsync sends a POST
 * transaction that carries a door, a unit and an interface Guid. The nested classes describe the
 * rows of those relations and give their fields defaults in InitializeAllFields.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The first argument, "DoorTemplates", is the same string the parameterless constructor passes
    /// to the base, and the two types pair the interface with this implementation, so a change to
    /// one needs the matching change in the other.
    /// </summary>
    [EntityType("DoorTemplates", typeof(IDoorTemplateEntity), typeof(DoorTemplateEntity))]
    public class DoorTemplateEntity: Entity, IDoorTemplateEntity
    {
        #region FIELDS
        /// <summary>
        /// String fields use the untyped GetField, while other types use GetField&lt;T&gt;. The key
        /// in the getter and setter must match the attribute name, or reads and writes would go to
        /// a different field than the one the attribute declares.
        /// </summary>
        [Field("DoorForcedBehavior")]
        public  string DoorForcedBehavior {
            get
            {
                return GetField("DoorForcedBehavior");
            }
            set
            {
                SetField(value, "DoorForcedBehavior");
            }
        }
        [Field("DoorHeldBehavior")]
        public  string DoorHeldBehavior {
            get
            {
                return GetField("DoorHeldBehavior");
            }
            set
            {
                SetField(value, "DoorHeldBehavior");
            }
        }
        /// <summary>
        /// Delay and time fields are unsigned, so a negative value cannot be assigned. The number
        /// is stored as given, because nothing in this class converts it between units.
        /// </summary>
        [Field("DoorHeldOpenDelay")]
        public  uint DoorHeldOpenDelay {
            get
            {
                return GetField<uint>("DoorHeldOpenDelay");
            }
            set
            {
                SetField(value, "DoorHeldOpenDelay");
            }
        }
        [Field("DoorRelockDelay")]
        public  uint DoorRelockDelay {
            get
            {
                return GetField<uint>("DoorRelockDelay");
            }
            set
            {
                SetField(value, "DoorRelockDelay");
            }
        }
        [Field("DoorRelockOnClose")]
        public  bool DoorRelockOnClose {
            get
            {
                return GetField<bool>("DoorRelockOnClose");
            }
            set
            {
                SetField(value, "DoorRelockOnClose");
            }
        }
        [Field("EnforceVisitorEscortRulesAlphaSide")]
        public  bool EnforceVisitorEscortRulesAlphaSide {
            get
            {
                return GetField<bool>("EnforceVisitorEscortRulesAlphaSide");
            }
            set
            {
                SetField(value, "EnforceVisitorEscortRulesAlphaSide");
            }
        }
        [Field("EnforceVisitorEscortRulesBetaSide")]
        public  bool EnforceVisitorEscortRulesBetaSide {
            get
            {
                return GetField<bool>("EnforceVisitorEscortRulesBetaSide");
            }
            set
            {
                SetField(value, "EnforceVisitorEscortRulesBetaSide");
            }
        }
        /// <summary>
        /// The extended entry and grant times are separate fields from NormalEntryTime and
        /// NormalGrantTime below, and nothing in this class ties one pair to the other.
        /// </summary>
        [Field("ExtendedEntryTime")]
        public  uint ExtendedEntryTime {
            get
            {
                return GetField<uint>("ExtendedEntryTime");
            }
            set
            {
                SetField(value, "ExtendedEntryTime");
            }
        }
        [Field("ExtendedGrantTime")]
        public  uint ExtendedGrantTime {
            get
            {
                return GetField<uint>("ExtendedGrantTime");
            }
            set
            {
                SetField(value, "ExtendedGrantTime");
            }
        }
        [Field("GrantOnRex")]
        public  bool GrantOnRex {
            get
            {
                return GetField<bool>("GrantOnRex");
            }
            set
            {
                SetField(value, "GrantOnRex");
            }
        }
        /// <summary>
        /// Only the Guid of the referenced definition is held here; this class does not load the
        /// record it points to.
        /// </summary>
        [Field("InterfaceModuleDeviceDefinition")]
        public  Guid InterfaceModuleDeviceDefinition {
            get
            {
                return GetField<Guid>("InterfaceModuleDeviceDefinition");
            }
            set
            {
                SetField(value, "InterfaceModuleDeviceDefinition");
            }
        }
        /// <summary>
        /// The Is...Enabled flags are independent booleans, so setting one does not change any
        /// other field of the template.
        /// </summary>
        [Field("IsAccessRulesEnabled")]
        public  bool IsAccessRulesEnabled {
            get
            {
                return GetField<bool>("IsAccessRulesEnabled");
            }
            set
            {
                SetField(value, "IsAccessRulesEnabled");
            }
        }
        [Field("IsDefault")]
        public  bool IsDefault {
            get
            {
                return GetField<bool>("IsDefault");
            }
            set
            {
                SetField(value, "IsDefault");
            }
        }
        [Field("IsDoorPropertiesEnabled")]
        public  bool IsDoorPropertiesEnabled {
            get
            {
                return GetField<bool>("IsDoorPropertiesEnabled");
            }
            set
            {
                SetField(value, "IsDoorPropertiesEnabled");
            }
        }
        [Field("IsHardwareMappingEnabled")]
        public  bool IsHardwareMappingEnabled {
            get
            {
                return GetField<bool>("IsHardwareMappingEnabled");
            }
            set
            {
                SetField(value, "IsHardwareMappingEnabled");
            }
        }
        [Field("IsHardwareSettingsEnabled")]
        public  bool IsHardwareSettingsEnabled {
            get
            {
                return GetField<bool>("IsHardwareSettingsEnabled");
            }
            set
            {
                SetField(value, "IsHardwareSettingsEnabled");
            }
        }
        [Field("MaskAccessWhenUnlockedBySchedule")]
        public  bool MaskAccessWhenUnlockedBySchedule {
            get
            {
                return GetField<bool>("MaskAccessWhenUnlockedBySchedule");
            }
            set
            {
                SetField(value, "MaskAccessWhenUnlockedBySchedule");
            }
        }
        [Field("MaskDoorOpenTooLongWhenUnlockedBySchedule")]
        public  bool MaskDoorOpenTooLongWhenUnlockedBySchedule {
            get
            {
                return GetField<bool>("MaskDoorOpenTooLongWhenUnlockedBySchedule");
            }
            set
            {
                SetField(value, "MaskDoorOpenTooLongWhenUnlockedBySchedule");
            }
        }
        [Field("MaximumDelayBetweenSwipes")]
        public  uint MaximumDelayBetweenSwipes {
            get
            {
                return GetField<uint>("MaximumDelayBetweenSwipes");
            }
            set
            {
                SetField(value, "MaximumDelayBetweenSwipes");
            }
        }
        [Field("NormalEntryTime")]
        public  uint NormalEntryTime {
            get
            {
                return GetField<uint>("NormalEntryTime");
            }
            set
            {
                SetField(value, "NormalEntryTime");
            }
        }
        [Field("NormalGrantTime")]
        public  uint NormalGrantTime {
            get
            {
                return GetField<uint>("NormalGrantTime");
            }
            set
            {
                SetField(value, "NormalGrantTime");
            }
        }
        [Field("RexHoldOffAfterClosedDelay")]
        public  uint RexHoldOffAfterClosedDelay {
            get
            {
                return GetField<uint>("RexHoldOffAfterClosedDelay");
            }
            set
            {
                SetField(value, "RexHoldOffAfterClosedDelay");
            }
        }
        [Field("RexHoldOffAfterGrantDelay")]
        public  uint RexHoldOffAfterGrantDelay {
            get
            {
                return GetField<uint>("RexHoldOffAfterGrantDelay");
            }
            set
            {
                SetField(value, "RexHoldOffAfterGrantDelay");
            }
        }
        /// <summary>
        /// Unlike the two RexHoldOff...Delay fields above, this one is a bool. Its key spells
        /// Holdoff with a lowercase o, and the attribute and both accessors must keep that spelling
        /// exactly, since the key is matched as written.
        /// </summary>
        [Field("RexHoldoffWhileOpened")]
        public  bool RexHoldoffWhileOpened {
            get
            {
                return GetField<bool>("RexHoldoffWhileOpened");
            }
            set
            {
                SetField(value, "RexHoldoffWhileOpened");
            }
        }

        #endregion
        #region CONSTRUCTORS

        /// <summary>
        /// Passes the entity type name that also appears in the EntityType attribute on the class.
        /// </summary>
        public DoorTemplateEntity(): base("DoorTemplates") { }
        /// <summary>
        /// Builds this typed view over an existing IEntity by handing it to the base constructor.
        /// </summary>
        public DoorTemplateEntity(IEntity source): base(source) { }

        #endregion
        #region RELATIONS

        /// <summary>
        /// The first type argument is the class to instantiate for each row, and the second is the
        /// element type of the returned collection. "Id" is passed as the key argument, as in the
        /// other relation calls.
        /// </summary>
        public Task<ObservableCollection<IAccessPointsInfo>> GetAccessPointsAsync()
        {
            return GetFieldObjectRelationAsync<AccessPointsInfo, IAccessPointsInfo>("AccessPoints", "Id");
        }

        /// <summary>
        /// Returns the AccessRules relation as AccessRulesConfig rows, each pairing an access rule
        /// Guid with a side.
        /// </summary>
        public Task<ObservableCollection<IAccessRulesConfig>> GetAccessRulesAsync()
        {
            return GetFieldObjectRelationAsync<AccessRulesConfig, IAccessRulesConfig>("AccessRules", "Id");
        }

        /// <summary>
        /// Unlike the row-based relations, AppliedDoors goes through GetGuidRelationAsync and comes
        /// back as generic IEntity objects. The optional filter, which defaults to null, is passed
        /// through unchanged.
        /// </summary>
        public Task<ObservableCollection<IEntity>> GetAppliedDoorsAsync(IQueryFilter query = null)
        {
            return GetGuidRelationAsync("AppliedDoors", "Id", true, query);
        }

        /// <summary>
        /// Posts an Apply transaction for this template. The three Guids are placed in a
        /// FieldObject body, so their key names must be exactly the ones used below.
        /// </summary>
        public Task<IRestResponse> ApplyAsync(Guid doorGuid, Guid unitGuid, Guid interfaceGuid, System.Threading.CancellationToken? token = null)
        {
            var body = new FieldObject();
            body.SetField("DoorGuid", doorGuid);
            body.SetField("UnitGuid", unitGuid);
            body.SetField("InterfaceGuid", interfaceGuid);
            // ToJson(false) serializes the body, and the continuation r => Task.FromResult(r)
            // returns the raw IRestResponse without parsing it, so any result checking is left to
            // the caller. The token is optional and is forwarded as given.
            return ExecuteRequestTransactionAsync(
                "Apply",
                "POST",
                body.ToJson(false),
                r => Task.FromResult(r),
                token);
        }

        /// <summary>
        /// Returns the CardAndPinSettings relation, built from the nested CardAndPinSetting class
        /// below.
        /// </summary>
        public Task<ObservableCollection<ICardAndPinSetting>> GetCardAndPinSettingsAsync()
        {
            return GetFieldObjectRelationAsync<CardAndPinSetting, ICardAndPinSetting>("CardAndPinSettings", "Id");
        }

        #endregion
        #region RELATIONS CLASSES 
        /// <summary>
        /// Row type used by GetCardAndPinSettingsAsync. It derives from FieldObject rather than
        /// Entity, so it has no entity type attribute or constructors of its own here.
        /// </summary>
        public class CardAndPinSetting: FieldObject, ICardAndPinSetting
        {
            [Field("CardAndPinCoverage")]
            public  Guid CardAndPinCoverage {
                get
                {
                    return GetField<Guid>("CardAndPinCoverage");
                }
                set
                {
                    SetField(value, "CardAndPinCoverage");
                }
            }
            /// <summary>
            /// CardAndPinTimeout is a signed int, unlike the uint timings of the outer template.
            /// </summary>
            [Field("CardAndPinTimeout")]
            public  int CardAndPinTimeout {
                get
                {
                    return GetField<int>("CardAndPinTimeout");
                }
                set
                {
                    SetField(value, "CardAndPinTimeout");
                }
            }
            [Field("Side")]
            public  string Side {
                get
                {
                    return GetField("Side");
                }
                set
                {
                    SetField(value, "Side");
                }
            }
            [Field("ReaderMode")]
            public  string ReaderMode {
                get
                {
                    return GetField("ReaderMode");
                }
                set
                {
                    SetField(value, "ReaderMode");
                }
            }


            /// <summary>
            /// Gives each of the four fields a default: Guid.Empty for the coverage, 0 for the
            /// timeout, and empty strings for Side and ReaderMode. Any field added to this class
            /// needs a matching line here to receive a default.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("CardAndPinCoverage", Guid.Empty);
                SetField("CardAndPinTimeout", 0);
                SetField("Side", "");
                SetField("ReaderMode", "");
            }
        }
        /// <summary>
        /// Row type used by GetAccessRulesAsync: an access rule Guid together with the side it
        /// applies to.
        /// </summary>
        public class AccessRulesConfig: FieldObject, IAccessRulesConfig
        {
            [Field("AccessRule")]
            public  Guid AccessRule {
                get
                {
                    return GetField<Guid>("AccessRule");
                }
                set
                {
                    SetField(value, "AccessRule");
                }
            }
            [Field("Side")]
            public  string Side {
                get
                {
                    return GetField("Side");
                }
                set
                {
                    SetField(value, "Side");
                }
            }


            /// <summary>
            /// Defaults both fields, the rule to Guid.Empty and the side to an empty string. Any
            /// new field needs its own line here.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("AccessRule", Guid.Empty);
                SetField("Side", "");
            }
        }
        /// <summary>
        /// Row type used by GetAccessPointsAsync. All three of its fields are strings, including
        /// DeviceId.
        /// </summary>
        public class AccessPointsInfo: FieldObject, IAccessPointsInfo
        {
            [Field("DeviceId")]
            public  string DeviceId {
                get
                {
                    return GetField("DeviceId");
                }
                set
                {
                    SetField(value, "DeviceId");
                }
            }
            [Field("Side")]
            public  string Side {
                get
                {
                    return GetField("Side");
                }
                set
                {
                    SetField(value, "Side");
                }
            }
            [Field("Type")]
            public  string Type {
                get
                {
                    return GetField("Type");
                }
                set
                {
                    SetField(value, "Type");
                }
            }


            /// <summary>
            /// Sets DeviceId, Side and Type to empty strings, which covers every field declared in
            /// this class.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("DeviceId", "");
                SetField("Side", "");
                SetField("Type", "");
            }
        }
        #endregion
    }
}
