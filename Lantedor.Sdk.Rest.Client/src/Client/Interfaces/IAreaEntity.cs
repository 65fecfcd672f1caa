/*
 * Describes an area as an entity whose settings are properties, each tagged with a Field attribute
 * of the same name, plus asynchronous methods that fetch related entities. Getter-only properties,
 * such as the access point Guids, can be read but not assigned through this contract. Most
 * properties and some methods also carry a FieldValidFlags value, and related settings share one:
 * antipassback, occupancy and first-in settings use 2, the captive, entry, exit and intrusion
 * access points use 4, and AccessPermissionLevel and ThreatLevel share 8388608.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	public interface IAreaEntity : IEntity
	{
		[Field("AccessControlSupport")]
		[FieldValidFlags(2)]
		bool AccessControlSupport { get; set; }

		[Field("AccessPermissionLevel")]
		[FieldValidFlags(8388608)]
		int AccessPermissionLevel { get; set; }

		/// <summary>
		/// The antipassback mode is a plain string, so this contract puts no limit on which values
		/// a caller can assign.
		/// </summary>
		[Field("AntipassbackMode")]
		[FieldValidFlags(2)]
		string AntipassbackMode
		{
			get; set;
		}

		[Field("AntipassbackSchedule")]
		[FieldValidFlags(2)]
		Guid AntipassbackSchedule { get; set; }

		[Field("AntipassbackStrict")]
		[FieldValidFlags(2)]
		bool AntipassbackStrict
		{
			get; set;
		}

		[Field("AntipassbackTimeout")]
		[FieldValidFlags(2)]
		int AntipassbackTimeout
		{
			get; set;
		}

		/// <summary>
		/// Read-only Guid; the entry, exit and intrusion access points below follow the same
		/// getter-only pattern with flag value 4.
		/// </summary>
		[Field("CaptiveAccessPoint")]
		[FieldValidFlags(4)]
		Guid CaptiveAccessPoint
		{
			get;
		}

		[Field("Duress")]
		[FieldValidFlags(2)]
		bool Duress { get; set; }

		[Field("EnforceVisitorEscortRules")]
		[FieldValidFlags(2)]
		bool EnforceVisitorEscortRules { get; set; }

		[Field("EntryAccessPoint")]
		[FieldValidFlags(4)]
		Guid EntryAccessPoint
		{
			get;
		}

		[Field("ExitAccessPoint")]
		[FieldValidFlags(4)]
		Guid ExitAccessPoint
		{
			get;
		}

		[Field("FirstInRuleForAccessRulesApplySchedule")]
		[FieldValidFlags(2)]
		Guid FirstInRuleForAccessRulesApplySchedule { get; set; }

		[Field("FirstInRuleForAccessRulesEnabled")]
		[FieldValidFlags(2)]
		bool FirstInRuleForAccessRulesEnabled { get; set; }

		[Field("FirstInRuleForUnlockSchedulesEnabled")]
		[FieldValidFlags(2)]
		bool FirstInRuleForUnlockSchedulesEnabled { get; set; }

		[Field("FirstInRuleUnlockScheduleOffset")]
		[FieldValidFlags(2)]
		TimeSpan FirstInRuleUnlockScheduleOffset { get; set; }

		[Field("InheritEnforceVisitorEscortRules")]
		[FieldValidFlags(2)]
		bool InheritEnforceVisitorEscortRules { get; set; }

		[Field("IntrusionAccessPointIn")]
		[FieldValidFlags(4)]
		Guid IntrusionAccessPointIn
		{
			get;
		}

		[Field("IntrusionAccessPointOut")]
		[FieldValidFlags(4)]
		Guid IntrusionAccessPointOut
		{
			get;
		}

		[Field("IntrusionArmingAccessPoint")]
		[FieldValidFlags(4)]
		Guid IntrusionArmingAccessPoint
		{
			get;
		}

		[Field("IntrusionDisarmingAccessPoint")]
		[FieldValidFlags(4)]
		Guid IntrusionDisarmingAccessPoint
		{
			get;
		}

		/// <summary>
		/// IsFederatedDirectory, Link and PeopleCountOwner carry a Field attribute but no
		/// FieldValidFlags value.
		/// </summary>
		[Field("IsFederatedDirectory")]
		bool IsFederatedDirectory
		{
			get;
		}

		[Field("Link")]
		Guid Link { get; set; }

		[Field("MaxOccupancyLimit")]
		[FieldValidFlags(2)]
		int MaxOccupancyLimit { get; set; }

		[Field("MaxOccupancyMode")]
		[FieldValidFlags(2)]
		string MaxOccupancyMode
		{
			get; set;
		}

		[Field("PeopleCountEnabled")]
		[FieldValidFlags(2048)]
		bool PeopleCountEnabled { get; set; }

		[Field("PeopleCountOwner")]
		bool PeopleCountOwner
		{
			get; set;
		}

		[Field("ThreatLevel")]
		[FieldValidFlags(8388608)]
		Guid ThreatLevel { get; set; }

		/// <summary>
		/// The query parameter defaults to null, so callers may omit a filter; the bypass list,
		/// supervisors and members lookups take the same parameter.
		/// </summary>
		Task<ObservableCollection<IEntity>> GetAccessPointsAsync(IQueryFilter query = null);

		/// <summary>
		/// The token is a nullable CancellationToken that defaults to null, and the call yields a
		/// Guid.
		/// </summary>
		Task<Guid> CreateMapAsync(IMap value, CancellationToken? token = default);

		[FieldValidFlags(2)]
		Task<ObservableCollection<IEntity>> GetFirstInRuleBypassListAsync(IQueryFilter query = null);

		[FieldValidFlags(2)]
		Task<ObservableCollection<IEntity>> GetFirstInRuleSupervisorsAsync(IQueryFilter query = null);

		Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null);

		[FieldValidFlags(16)]
		Task<ObservableCollection<IAccessPointGroupThreatLevelMapping>> GetThreatLevelMappingsAsync();

		/// <summary>
		/// Takes a list of type name strings and returns a List rather than an ObservableCollection
		/// like the other lookups.
		/// </summary>
		Task<List<IEntity>> GetRecursiveMembers(List<string> types);
	}
}
