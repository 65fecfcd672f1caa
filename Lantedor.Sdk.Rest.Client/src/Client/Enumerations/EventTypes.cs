/*
 * Gives each event name this client recognizes a string constant, gathers all of them in Values,
 * and seeds InternalIdDict from Values when the type is first used. Every constant is listed once
 * in Values, so the dictionary ends up with one entry per name, each set to (-1, 0). To add an
 * event name, declare the constant and also append it to Values. A constant left out of Values
 * gets no dictionary entry. A name listed twice makes Dictionary.Add throw, which fails the static
 * constructor and leaves the type unusable.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
	/// <summary>
	/// Names of the events this client builds into typed events. InternalIdDict maps each name to
	/// its (internal id, sub-type) pair; the client matches events by name, so a name whose internal
	/// id is not known here carries -1 and is left out of the reverse lookup.
	/// </summary>
	public class EventTypes
	{
		/// <summary>
		/// Each value equals its identifier. These are const, so callers compiled against them keep
		/// their own copy of the string and must be rebuilt if a value changes. Reading a const
		/// also does not run the static constructor.
		/// </summary>
		public const string AccessExpiredCredential = "AccessExpiredCredential";
		public const string AccessGrantConfirmationRequested = "AccessGrantConfirmationRequested";
		public const string AccessGranted = "AccessGranted";
		public const string AccessInactiveCredential = "AccessInactiveCredential";
		public const string AccessLostCredential = "AccessLostCredential";
		public const string AccessStolenCredential = "AccessStolenCredential";
		public const string AccessUnassignedCredential = "AccessUnassignedCredential";
		public const string AccessUnknownCredential = "AccessUnknownCredential";
		public const string AlarmAcknowledged = "AlarmAcknowledged";
		public const string AlarmAcknowledgedAlternate = "AlarmAcknowledgedAlternate";
		public const string AlarmForciblyAcked = "AlarmForciblyAcked";
		public const string AlarmInvestigating = "AlarmInvestigating";
		/// <summary>
		/// AlarmAcknowledged and AlarmAcknowledgedAlternate are distinct names, and each gets its
		/// own dictionary entry.
		/// </summary>
		public const string AlarmTriggered = "AlarmTriggered";
		public const string ApplicationConnected = "ApplicationConnected";
		public const string ApplicationDisconnected = "ApplicationDisconnected";
		public const string AreaAntipassbackForgiven = "AreaAntipassbackForgiven";
		/// <summary>
		/// The CardHolderCredential names keep a capital H, while the Cardholder names below do
		/// not. String keys in InternalIdDict use the default case-sensitive comparison, so a
		/// lookup must match each spelling exactly.
		/// </summary>
		public const string CardHolderCredentialExpired = "CardHolderCredentialExpired";
		public const string CardHolderCredentialInactive = "CardHolderCredentialInactive";
		public const string CardHolderCredentialLost = "CardHolderCredentialLost";
		public const string CardHolderCredentialStolen = "CardHolderCredentialStolen";
		public const string CardholderAccessGrantConfirmationRequested = "CardholderAccessGrantConfirmationRequested";
		public const string CardholderAccessGranted = "CardholderAccessGranted";
		public const string CardholderAccessRefused = "CardholderAccessRefused";
		public const string CardholderAntipassback = "CardholderAntipassback";
		public const string CardholderDoubleBadgeOff = "CardholderDoubleBadgeOff";
		public const string CardholderDoubleBadgeOn = "CardholderDoubleBadgeOn";
		public const string CardholderDuressPinEntered = "CardholderDuressPinEntered";
		public const string CardholderEntryAssumed = "CardholderEntryAssumed";
		public const string CardholderEntryDetected = "CardholderEntryDetected";
		public const string CardholderIdentityValidationFailedBiometricMismatch = "CardholderIdentityValidationFailedBiometricMismatch";
		public const string CardholderIdentityValidationFailedBiometricMissing = "CardholderIdentityValidationFailedBiometricMissing";
		public const string CardholderIdentityValidationFailedManual = "CardholderIdentityValidationFailedManual";
		public const string CardholderIdentityValidationFailedTimeout = "CardholderIdentityValidationFailedTimeout";
		public const string CardholderIdentityValidationSucceededBiometric = "CardholderIdentityValidationSucceededBiometric";
		public const string CardholderIdentityValidationSucceededManual = "CardholderIdentityValidationSucceededManual";
		public const string CardholderInactive = "CardholderInactive";
		public const string CardholderNoEntryDetected = "CardholderNoEntryDetected";
		public const string CorrelationEvent = "CorrelationEvent";
		public const string CorrelationRuleHitEvent = "CorrelationRuleHitEvent";
		public const string CredentialAccessDenied = "CredentialAccessDenied";
		public const string CredentialExpired = "CredentialExpired";
		public const string CredentialInactive = "CredentialInactive";
		public const string CredentialLost = "CredentialLost";
		public const string CredentialStolen = "CredentialStolen";
		public const string CredentialUnassigned = "CredentialUnassigned";
		public const string CustomEvent = "CustomEvent";
		public const string DoorEntryAssumed = "DoorEntryAssumed";
		public const string DoorEntryDetected = "DoorEntryDetected";
		public const string DoorNoEntryDetected = "DoorNoEntryDetected";
		/// <summary>
		/// These repeat the CardholderIdentityValidation names without the prefix; both sets are
		/// separate names with their own dictionary entries.
		/// </summary>
		public const string IdentityValidationFailedBiometricMismatch = "IdentityValidationFailedBiometricMismatch";
		public const string IdentityValidationFailedBiometricMissing = "IdentityValidationFailedBiometricMissing";
		public const string IdentityValidationFailedManual = "IdentityValidationFailedManual";
		public const string IdentityValidationFailedTimeout = "IdentityValidationFailedTimeout";
		public const string IdentityValidationSucceededBiometric = "IdentityValidationSucceededBiometric";
		public const string IdentityValidationSucceededManual = "IdentityValidationSucceededManual";
		public const string LprHit = "LprHit";
		public const string LprRead = "LprRead";
		public const string ModifiedIncident = "ModifiedIncident";
		public const string MultiEvent = "MultiEvent";
		public const string UserLoggedOff = "UserLoggedOff";
		public const string UserLoggedOn = "UserLoggedOn";
		public const string UserLogonFailed = "UserLogonFailed";

		/// <summary>
		/// This list is the single source for InternalIdDict, and the static constructor walks it
		/// in this order. It is kept in the same alphabetical order as the constants above, so a
		/// missing name is easy to spot.
		/// </summary>
		public static List<string> Values { get; private set; } = new List<string> { AccessExpiredCredential, AccessGrantConfirmationRequested, AccessGranted, AccessInactiveCredential, AccessLostCredential, AccessStolenCredential, AccessUnassignedCredential, AccessUnknownCredential, AlarmAcknowledged, AlarmAcknowledgedAlternate, AlarmForciblyAcked, AlarmInvestigating, AlarmTriggered, ApplicationConnected, ApplicationDisconnected, AreaAntipassbackForgiven, CardHolderCredentialExpired, CardHolderCredentialInactive, CardHolderCredentialLost, CardHolderCredentialStolen, CardholderAccessGrantConfirmationRequested, CardholderAccessGranted, CardholderAccessRefused, CardholderAntipassback, CardholderDoubleBadgeOff, CardholderDoubleBadgeOn, CardholderDuressPinEntered, CardholderEntryAssumed, CardholderEntryDetected, CardholderIdentityValidationFailedBiometricMismatch, CardholderIdentityValidationFailedBiometricMissing, CardholderIdentityValidationFailedManual, CardholderIdentityValidationFailedTimeout, CardholderIdentityValidationSucceededBiometric, CardholderIdentityValidationSucceededManual, CardholderInactive, CardholderNoEntryDetected, CorrelationEvent, CorrelationRuleHitEvent, CredentialAccessDenied, CredentialExpired, CredentialInactive, CredentialLost, CredentialStolen, CredentialUnassigned, CustomEvent, DoorEntryAssumed, DoorEntryDetected, DoorNoEntryDetected, IdentityValidationFailedBiometricMismatch, IdentityValidationFailedBiometricMissing, IdentityValidationFailedManual, IdentityValidationFailedTimeout, IdentityValidationSucceededBiometric, IdentityValidationSucceededManual, LprHit, LprRead, ModifiedIncident, MultiEvent, UserLoggedOff, UserLoggedOn, UserLogonFailed };

		/// <summary>
		/// Starts empty and is filled by the static constructor; its initializer, like the one for
		/// Values above, runs before the constructor body. For example, InternalIdDict[LprHit]
		/// yields (-1, 0), while the indexer throws KeyNotFoundException for a name not in Values.
		/// </summary>
		public static Dictionary<string, (int, int)> InternalIdDict { get; private set; } = new Dictionary<string, (int, int)>();

		/// <summary>
		/// Because the constructor is explicit, the runtime runs it once, before the first access
		/// to Values or InternalIdDict.
		/// </summary>
		static EventTypes()
		{
			foreach (var name in Values)
			{
				// Every name starts with internal id -1 and sub-type 0, and nothing in this type
				// replaces these pairs.
				InternalIdDict.Add(name, (-1, 0));
			}
		}
	}
}
