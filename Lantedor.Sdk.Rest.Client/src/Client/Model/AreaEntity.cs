using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Queries;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
	/// <summary>
	/// Represents the Area Entity class
	/// </summary>
	[EntityType("Areas", typeof(IAreaEntity), typeof(AreaEntity))]
	public class AreaEntity : Entity, IAreaEntity
	{
		///<summary>
		/// Whether or not the access point group supports the concept of access. An access point group only partitions physical access points if its AccessControlSupport property is true.
		///</summary>
		[Field("AccessControlSupport")]
		[FieldValidFlags(0x00000002)]
		public bool AccessControlSupport
		{
			// Reads and writes go through the field store by property name. Renaming the property
			// without the matching Field name would desynchronize them.
			get => GetField<bool>(nameof(AccessControlSupport));
			set
			{
				SetField(value, nameof(AccessControlSupport));
			}
		}

		///<summary>
		/// The access permission level of this area. This property is available in the Elevator Control module.
		///</summary>
		[Field("AccessPermissionLevel")]
		[FieldValidFlags(0x00800000)]
		public int AccessPermissionLevel
		{
			// AccessPermissionLevel and ThreatLevel share flag 0x00800000. The access-control
			// settings share 0x00000002, and PeopleCountEnabled uses 0x00000800.
			get => GetField<int>(nameof(AccessPermissionLevel));
			set
			{
				SetField(value, nameof(AccessPermissionLevel));
			}
		}

		///<summary>
		/// Whether or not anti-passback is enabled on this access point group. Anti-passback can be disabled globally if the Anti-passback timeout property is set to zero.
		///</summary>
		[Field("AntipassbackMode")]
		[FieldValidFlags(0x00000002)]
		public string AntipassbackMode
		{
			// This is passed through as a raw string. No value set is checked on the client side.
			get => GetField(nameof(AntipassbackMode));
			set
			{
				SetField(newValue: value, propertyName: nameof(AntipassbackMode));
			}
		}

		///<summary>
		/// A schedule controlling when the anti-passback mode is active. If the schedule is ignored anti-passback will be in effect all the time.
		///</summary>
		[Field("AntipassbackSchedule")]
		[FieldValidFlags(0x00000002)]
		public Guid AntipassbackSchedule
		{
			// Schedules and other entity references are Guids here. The getter returns whatever
			// Guid the field holds, including Guid.Empty.
			get => GetField<Guid>(nameof(AntipassbackSchedule));
			set
			{
				SetField(value, nameof(AntipassbackSchedule));
			}
		}

		///<summary>
		/// Whether a cardholder must badge out before being able to badge into a new area. If AntipassbackStrict is disabled, a cardholder badges out of a new area without first badging out of the area from which he entered, he will end up appearing to be in both areas.
		///</summary>
		[Field("AntipassbackStrict")]
		[FieldValidFlags(0x00000002)]
		public bool AntipassbackStrict
		{
			get => GetField<bool>(nameof(AntipassbackStrict));
			set
			{
				SetField(value, nameof(AntipassbackStrict));
			}
		}

		///<summary>
		/// The minimum time that must separate card swipes before a cardholder is permitted to enter an antipassback protected area using the same badge.
		///</summary>
		[Field("AntipassbackTimeout")]
		[FieldValidFlags(0x00000002)]
		public int AntipassbackTimeout
		{
			// This is a plain int. The summary notes that zero has a special meaning for
			// anti-passback.
			get => GetField<int>(nameof(AntipassbackTimeout));
			set
			{
				SetField(value, nameof(AntipassbackTimeout));
			}
		}

		///<summary>
		/// The entry access point at which a captive will be placed when the first in rule is being processed. If the cardholder is present, the first in rule does not need to be processed.
		///</summary>
		[Field("CaptiveAccessPoint")]
		[FieldValidFlags(0x00000004)]
		public Guid CaptiveAccessPoint
		{
			// There is no setter here. Like the other access point properties under flag
			// 0x00000004, this is read-only through this class.
			get => GetField<Guid>(nameof(CaptiveAccessPoint));
		}

		///<summary>
		/// Whether or not a duress rule is enabled on this area. If the rule is enabled, the 'Lock down' and 'Grant duress' actions are triggered when a duress mode credential is presented at an access point in this area.The Duress action is only available in the Badge designer module.
		///</summary>
		[Field("Duress")]
		[FieldValidFlags(0x00000002)]
		public bool Duress
		{
			get => GetField<bool>(nameof(Duress));
			set
			{
				SetField(value, nameof(Duress));
			}
		}

		///<summary>
		/// Whether the Visitor Management solution should enforce rules for cardholders entering and exiting this area.
		///</summary>
		[Field("EnforceVisitorEscortRules")]
		[FieldValidFlags(0x00000002)]
		public bool EnforceVisitorEscortRules
		{
			get => GetField<bool>(nameof(EnforceVisitorEscortRules));
			set
			{
				SetField(value, nameof(EnforceVisitorEscortRules));
			}
		}

		///<summary>
		/// The entry access point for an access point group.
		///</summary>
		[Field("EntryAccessPoint")]
		[FieldValidFlags(0x00000004)]
		public Guid EntryAccessPoint
		{
			// This is read-only and has no setter. The same holds for ExitAccessPoint and the
			// intrusion access points.
			get => GetField<Guid>(nameof(EntryAccessPoint));
		}

		///<summary>
		/// The exit access point for an access point group.
		///</summary>
		[Field("ExitAccessPoint")]
		[FieldValidFlags(0x00000004)]
		public Guid ExitAccessPoint
		{
			get => GetField<Guid>(nameof(ExitAccessPoint));
		}

		///<summary>
		/// A schedule specifying when the first in rule is enabled.
		///</summary>
		[Field("FirstInRuleForAccessRulesApplySchedule")]
		[FieldValidFlags(0x00000002)]
		public Guid FirstInRuleForAccessRulesApplySchedule
		{
			get => GetField<Guid>(nameof(FirstInRuleForAccessRulesApplySchedule));
			set
			{
				SetField(value, nameof(FirstInRuleForAccessRulesApplySchedule));
			}
		}

		///<summary>
		/// Whether or not the first in rule is enabled.
		///</summary>
		[Field("FirstInRuleForAccessRulesEnabled")]
		[FieldValidFlags(0x00000002)]
		public bool FirstInRuleForAccessRulesEnabled
		{
			get => GetField<bool>(nameof(FirstInRuleForAccessRulesEnabled));
			set
			{
				SetField(value, nameof(FirstInRuleForAccessRulesEnabled));
			}
		}

		///<summary>
		/// Whether the first in rule is enabled for unlocking access.
		///</summary>
		[Field("FirstInRuleForUnlockSchedulesEnabled")]
		[FieldValidFlags(0x00000002)]
		public bool FirstInRuleForUnlockSchedulesEnabled
		{
			get => GetField<bool>(nameof(FirstInRuleForUnlockSchedulesEnabled));
			set
			{
				SetField(value, nameof(FirstInRuleForUnlockSchedulesEnabled));
			}
		}

		///<summary>
		/// The maximum time that can elapse from the first person badging in until the access point is locked. This allows a cardholder time to push a door open (or remove tailgaters if the door is not monitored) and still have the first person logged in by the first in rule.
		///</summary>
		[Field("FirstInRuleUnlockScheduleOffset")]
		[FieldValidFlags(0x00000002)]
		public TimeSpan FirstInRuleUnlockScheduleOffset
		{
			// This is stored as a TimeSpan, unlike AntipassbackTimeout, which is a plain int.
			get => GetField<TimeSpan>(nameof(FirstInRuleUnlockScheduleOffset));
			set
			{
				SetField(value, nameof(FirstInRuleUnlockScheduleOffset));
			}
		}

		///<summary>
		/// Whether the area inherits its visitor settings from its parent or uses its own settings. Choose independently for each area, rules inheritance, which area supervisors inherit from its ancestors. For example, an area could inherit supervisors from its parent while using its own rules.
		///</summary>
		[Field("InheritEnforceVisitorEscortRules")]
		[FieldValidFlags(0x00000002)]
		public bool InheritEnforceVisitorEscortRules
		{
			get => GetField<bool>(nameof(InheritEnforceVisitorEscortRules));
			set
			{
				SetField(value, nameof(InheritEnforceVisitorEscortRules));
			}
		}

		///<summary>
		/// The access point used to allow entry into the area when the intrusion panels are armed. This property is available in the Intrusion Detection module.
		///</summary>
		[Field("IntrusionAccessPointIn")]
		[FieldValidFlags(0x00000004)]
		public Guid IntrusionAccessPointIn
		{
			get => GetField<Guid>(nameof(IntrusionAccessPointIn));
		}

		///<summary>
		/// The access point used to allow exit from the area when the intrusion panels are armed. This property is available in the Intrusion Detection module.
		///</summary>
		[Field("IntrusionAccessPointOut")]
		[FieldValidFlags(0x00000004)]
		public Guid IntrusionAccessPointOut
		{
			get => GetField<Guid>(nameof(IntrusionAccessPointOut));
		}

		///<summary>
		/// The access point used to arm the area. This property is available in the Intrusion Detection module.
		///</summary>
		[Field("IntrusionArmingAccessPoint")]
		[FieldValidFlags(0x00000004)]
		public Guid IntrusionArmingAccessPoint
		{
			get => GetField<Guid>(nameof(IntrusionArmingAccessPoint));
		}

		///<summary>
		/// The access point used to disarm this arming area. This property is available in the Intrusion Detection module.
		///</summary>
		[Field("IntrusionDisarmingAccessPoint")]
		[FieldValidFlags(0x00000004)]
		public Guid IntrusionDisarmingAccessPoint
		{
			get => GetField<Guid>(nameof(IntrusionDisarmingAccessPoint));
		}

		///<summary>
		/// Whether the cardholders in that area are in the LDAP Active directory. Returns true if the role is associated to an Active Directory distribution group.
		///</summary>
		[Field("IsFederatedDirectory")]
		public bool IsFederatedDirectory
		{
			// This is read-only, and unlike most fields it carries no FieldValidFlags attribute.
			get => GetField<bool>(nameof(IsFederatedDirectory));
		}

		///<summary>
		/// The entity linked to this area.
		///</summary>
		[Field("Link")]
		public Guid Link
		{
			// Link and PeopleCountOwner carry no FieldValidFlags attribute, unlike the other
			// writable fields.
			get => GetField<Guid>(nameof(Link));
			set
			{
				SetField(value, nameof(Link));
			}
		}

		///<summary>
		/// The maximum number of people allowed in an access point group at one time. This property cannot be set if the Unique occupancy count property is disabled. This property is available in the Occupancy Management module.
		///</summary>
		[Field("MaxOccupancyLimit")]
		[FieldValidFlags(0x00000002)]
		public int MaxOccupancyLimit
		{
			get => GetField<int>(nameof(MaxOccupancyLimit));
			set
			{
				SetField(value, nameof(MaxOccupancyLimit));
			}
		}

		///<summary>
		/// Which occupancy overflow behavior to use when the maximum occupancy limit is reached. This property is available in the Occupancy Management module.
		///</summary>
		[Field("MaxOccupancyMode")]
		[FieldValidFlags(0x00000002)]
		public string MaxOccupancyMode
		{
			// This is a raw string, like AntipassbackMode, and it is not checked here.
			get => GetField(nameof(MaxOccupancyMode));
			set
			{
				SetField(newValue: value, propertyName: nameof(MaxOccupancyMode));
			}
		}

		///<summary>
		/// Whether or not people count is enabled on this access point group. When people count is disabled, none of the people count lists will be enabled. This property is available in the Occupancy Management module.
		///</summary>
		[Field("PeopleCountEnabled")]
		[FieldValidFlags(0x00000800)]
		public bool PeopleCountEnabled
		{
			get => GetField<bool>(nameof(PeopleCountEnabled));
			set
			{
				SetField(value, nameof(PeopleCountEnabled));
			}
		}

		///<summary>
		/// Whether this area is responsible for the people count in its access point groups.
		///</summary>
		[Field("PeopleCountOwner")]
		public bool PeopleCountOwner
		{
			get => GetField<bool>(nameof(PeopleCountOwner));
			set
			{
				SetField(value, nameof(PeopleCountOwner));
			}
		}

		///<summary>
		/// The threat level of this area. This property is available in the Elevator Control module.
		///</summary>
		[Field("ThreatLevel")]
		[FieldValidFlags(0x00800000)]
		public Guid ThreatLevel
		{
			get => GetField<Guid>(nameof(ThreatLevel));
			set
			{
				SetField(value, nameof(ThreatLevel));
			}
		}

		/// <summary>
		/// Constructor of AreaEntity.
		/// </summary>
		public AreaEntity() : base("Areas") {}

		/// <summary>
		/// Constructor of AreaEntity with json payload.
		/// </summary>
		/// <param name="source">Json payload received from Restful API.</param>
		public AreaEntity(IEntity source) : base(source) {}

		/// <summary>
		/// Retrieves AccessPoints asynchonously.
		/// </summary>
		/// <param name="query">Query string</param>
		/// <returns>Task of ObservableCollection of IEntity.</returns>
		public Task<ObservableCollection<IEntity>> GetAccessPointsAsync(IQueryFilter query = null) =>
			GetGuidRelationAsync("AccessPoints", nameof(IEntity.Id), true, query);

		/// <summary>
		/// Create a Map from the provided payload inside a client application.
		/// </summary>
		/// <param name="value">A Map interface.</param>
		/// <param name="token">Cancelation token.</param>
		/// <returns>The guid of created Map</returns>
		public Task<Guid> CreateMapAsync(IMap value, CancellationToken? token = null)
		{
			// This callback reads the new map's Id from the response body. Only 201 Created and
			// 200 OK are treated as success. Any other status yields Guid.Empty instead of an
			// exception, so callers must check for Guid.Empty.
			Func<IRestResponse, Task<Guid>> createMapResponse = (response) =>
			{
				if(response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
				{
					var jsonVal = JObject.Parse(response.Body);
					return Task.FromResult(jsonVal.SelectGuidToken("Id").Value);
				}
				return Task.FromResult(Guid.Empty);
			};

			// The map is sent as the JSON body of a POST to this area's "CreateMap" transaction.
			// The callback above turns the response into the returned Guid.
			return ExecuteRequestTransactionAsync("CreateMap", "POST", value.ToJson(false), createMapResponse, token);
		}

		/// <summary>
		/// Retrieves FirstInRuleBypassList asynchonously.
		/// </summary>
		/// <param name="query">Query string</param>
		/// <returns>Task of ObservableCollection of IEntity.</returns>
		[FieldValidFlags(0x00000002)]
		public Task<ObservableCollection<IEntity>> GetFirstInRuleBypassListAsync(IQueryFilter query = null) =>
			GetGuidRelationAsync("FirstInRuleBypassList", nameof(IEntity.Id), false, query);

		/// <summary>
		/// Retrieves FirstInRuleSupervisors asynchonously.
		/// </summary>
		/// <param name="query">Query string</param>
		/// <returns>Task of ObservableCollection of IEntity.</returns>
		[FieldValidFlags(0x00000002)]
		public Task<ObservableCollection<IEntity>> GetFirstInRuleSupervisorsAsync(IQueryFilter query = null) =>
			GetGuidRelationAsync("FirstInRuleSupervisors", nameof(IEntity.Id), false, query);

		/// <summary>
		/// Retrieves Members asynchonously.
		/// </summary>
		/// <param name="query">Query string</param>
		/// <returns>Task of ObservableCollection of IEntity.</returns>
		public Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null) =>
			GetGuidRelationAsync("Members", nameof(IEntity.Id), false, query);

		/// <summary>
		/// Retrieves ThreatLevelMappings asynchonously.
		/// </summary>
		/// <returns>Task of ObservableCollection of IAccessPointGroupThreatLevelMapping.</returns>
		[FieldValidFlags(0x00000010)]
		public Task<ObservableCollection<IAccessPointGroupThreatLevelMapping>> GetThreatLevelMappingsAsync() =>
			GetFieldObjectRelationAsync<AccessPointGroupThreatLevelMapping, IAccessPointGroupThreatLevelMapping>("ThreatLevelMappings", nameof(IAccessPointGroupThreatLevelMapping.ThreatLevelId), false, false);

		/// <summary>
		/// Get members from an area recursively that are part of this or child area. Only Guid listed in types will be used in the query.
		/// </summary>
		/// <param name="types">List of type the query can include.</param>
		/// <returns>An asynchronous task.</returns>
		public async Task<List<IEntity>> GetRecursiveMembers(List<string> types)
		{
			// extract entities
			var children = new Dictionary<Guid, IEntity>();

			// extract child areas and hold it until end of loop
			var allAreas = new HashSet<Guid> { Id };
			// This is the current level of the walk, starting with this area alone.
			var areas = new List<Guid> { Id };

			// loop through child and add them to the list, we check area by area because we need to loop to get their subarea too
			do
			{
				// This collects areas first seen on this level. They become the next level once
				// every area in the current one has been read.
				var subAreas = new List<Guid>();
				foreach (var id in areas)
				{
					// Each area on the current level is fetched again through the client so its
					// own member relation can be queried. This costs one entity request plus one
					// member request per area visited.
					var area = await Client.GetEntityAsync<IAreaEntity>(id);
					var filter = new QueryFilter();
					filter.EntityTypes.AddRange(types);
					// always add area to track sub-area
					if (!filter.EntityTypes.Contains("Areas"))
						filter.EntityTypes.Add("Areas");

					var members = await area.GetMembersAsync(filter);
					foreach (var member in members)
					{
						// extract types specified
						if (types.Contains(member.EntityType) && !children.ContainsKey(member.Id))
							children.Add(member.Id, member);

						// we found a sub area, we need to recursively add member from sub-area
						if (member.EntityType == "Areas" && !allAreas.Contains(member.Id))
						{
							subAreas.Add(member.Id);
							allAreas.Add(member.Id);
						}			
					}
				}

				// Only the areas first found on this level are walked next. This makes the walk
				// breadth-first. When a level adds no new area, the do-while stops.
				areas = subAreas;
			} while (areas.Count > 0);

			// The result has no guaranteed order. With an empty types list, only areas are
			// requested and none are kept, so the list is empty.
			return children.Values.ToList();
		}


		/// <summary>
		/// This is one entry of the ThreatLevelMappings relation. GetThreatLevelMappingsAsync keys
		/// the entries by ThreatLevelId.
		/// </summary>
		public class AccessPointGroupThreatLevelMapping : FieldObject, IFieldObject, IAccessPointGroupThreatLevelMapping
		{
			[Field("AccessPointGroupId")]
			public Guid AccessPointGroupId
			{
				get => GetField<Guid>(nameof(AccessPointGroupId));
				set
				{
					SetField(value, nameof(AccessPointGroupId));
				}
			}

			[Field("ThreatLevelId")]
			public Guid ThreatLevelId
			{
				get => GetField<Guid>(nameof(ThreatLevelId));
				set
				{
					SetField(value, nameof(ThreatLevelId));
				}
			}

			[Field("XmlInfo")]
			public string XmlInfo
			{
				get => GetField(nameof(XmlInfo));
				set
				{
					SetField(newValue: value, propertyName: nameof(XmlInfo));
				}
			}

			/// <summary>
			/// This gives every field a default, empty Guids and an empty string, so a new mapping
			/// can be serialized before all values are set.
			/// </summary>
			public override void InitializeAllFields()
			{
				SetField(nameof(AccessPointGroupId), Guid.Empty);

				SetField(nameof(ThreatLevelId), Guid.Empty);

				SetField(nameof(XmlInfo), "");
			}

			public AccessPointGroupThreatLevelMapping()
			{
			}
		}

		/// <summary>
		/// This is the payload type for CreateMapAsync. It is serialized to JSON and posted as the
		/// request body.
		/// </summary>
		public class Map: FieldObject, IFieldObject, IMap
		{
			[Field("Provider")]
			public Guid? Provider
			{
				// The type is nullable, but InitializeAllFields starts it at Guid.Empty rather
				// than null.
				get => GetField<Guid?>(nameof(Provider));
				set
				{
					SetField(value, nameof(Provider));
				}
			}

			[Field("FileExtension")]
			public string FileExtension
			{
				get => GetField(nameof(FileExtension));
				set
				{
					SetField(newValue: value, propertyName: nameof(FileExtension));
				}
			}

			/// <summary>
			/// This is held as a string; the value is not transformed here before upload.
			/// </summary>
			[Field("FileData")]
			public string FileData
			{
				get => GetField(nameof(FileData));
				set
				{
					SetField(newValue: value, propertyName: nameof(FileData));
				}
			}

			[Field("ZoomLevel")]
			public int? ZoomLevel
			{
				get => GetField<int?>(nameof(ZoomLevel));
				set
				{
					SetField(value, nameof(ZoomLevel));
				}
			}

			[Field("Resolution")]
			public int? Resolution
			{
				get => GetField<int?>(nameof(Resolution));
				set
				{
					SetField(value, nameof(Resolution));
				}
			}

			[Field("ScaleFactor")]
			public int? ScaleFactor
			{
				get => GetField<int?>(nameof(ScaleFactor));
				set
				{
					SetField(value, nameof(ScaleFactor));
				}
			}

			/// <summary>
			/// All fields start at non-null defaults: Guid.Empty, empty strings and zeros. So a
			/// partly filled map still serializes every field.
			/// </summary>
			public override void InitializeAllFields()
			{
				SetField(nameof(Provider), Guid.Empty);

				SetField(nameof(FileExtension), "");

				SetField(nameof(FileData), "");

				SetField(nameof(ZoomLevel), 0);

				SetField(nameof(Resolution), 0);

				SetField(nameof(ScaleFactor), 0);
			}

			public Map()
			{
			}
		}
	}
}
