/*
 * Holds fixed lists of privilege GUIDs for each kind of entity and uses them in two ways. It can
 * ask the server which privileges the user holds on each entity, and it can filter enum values by
 * the privileges in the user's identity claims. The lookup by entity type name reads the map at
 * the end of the field list. That map is built from the list fields above it, so their order in
 * the file matters.
 */
using System.Reflection;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Attributes;

namespace Lantedor.Workspace.SecurityCenterClient;

/// <summary>
/// The privileges the widgets check on each kind of entity, and the checks of those privileges
/// on the server for the signed-in user.
/// </summary>
public static class PrivilegeHelper
{
    /// <summary>
    /// Each list is parsed once, when the class is first used; a malformed GUID string here makes
    /// every member of the class fail with a type-initialization error.
    /// </summary>
    public static readonly IList<Guid> CameraPrivileges = Privileges(
        "{b1e51df7-a180-4cde-90c7-6f925b819838}", "{6ab50ae5-c1b0-4c68-b95d-f5d31b1f6911}", "{47fab8f5-db1a-4754-aa89-4da5d01c10ff}",
        "{09f6cec5-c339-4248-b675-3ef52fd5883a}", "{7E137A7F-5E6B-40B2-BABF-003FF65BAC94}", "{b93970a3-18d1-4888-8daf-a812ccb3fe06}",
        "{22750895-0efa-421f-aac3-0935ebebe3a2}", "{acaa8270-2deb-4654-860f-c027acfed80d}", "{b04cddbe-b774-4735-ac7d-32c1adbabd2b}");

    public static readonly IList<Guid> DoorPrivileges = Privileges(
        "{89488826-4ffd-4110-8c6e-e1eaa9f7d95d}", "{6c5daa2a-f973-4f02-91bd-629e01423d00}", "{7d5fbfa3-5b0d-4e1d-b80c-6ef089902793}",
        "{95355180-a73a-4059-9e77-b129a2d37051}");

    public static readonly IList<Guid> IntrusionAreaPrivileges = Privileges(
        "{29bc30eb-34d0-45d5-a00f-82384a89f8b3}", "{D2EF70FF-0708-4572-B0A6-5DF91AC07E85}", "{C92A01D5-17D6-4112-B7FA-339A1AD3EB7E}",
        "{5ab0955f-19f9-404f-9215-9d5e0dedb3fd}", "{d9ae66a3-ea94-408c-9434-c61db6088433}", "{81b04e90-6797-466f-a267-ce08c7959f97}",
        "{29FF7A66-0B39-4F1F-B169-6E7DFC57B10F}");

    /// <summary>
    /// Both GUIDs also appear in IntrusionAreaPrivileges. This list and the output-device list have
    /// no entry in the entity-type map, so callers can reach them only through these fields.
    /// </summary>
    public static readonly IList<Guid> IntrusionInputDevicePrivileges = Privileges(
        "{29FF7A66-0B39-4F1F-B169-6E7DFC57B10F}", "{29bc30eb-34d0-45d5-a00f-82384a89f8b3}");

    public static readonly IList<Guid> IntrusionOutputDevicePrivileges = Privileges(
        "{1e86af99-963d-410e-9307-8a04fd3222af}", "{2e01687e-8049-4ca5-9c17-947a8da71abe}");

    /// <summary>
    /// LprUnitPrivileges and PatrollerPrivileges hold the same single GUID, but they are separate
    /// list instances.
    /// </summary>
    public static readonly IList<Guid> LprUnitPrivileges = Privileges("{9BF029F4-5402-45BE-B283-9FC5CD5DA7CB}");

    public static readonly IList<Guid> PatrollerPrivileges = Privileges("{9BF029F4-5402-45BE-B283-9FC5CD5DA7CB}");

    /// <summary>
    /// Static initializers run in file order, so the lists above already exist when this map is
    /// built; moving the map above them would store nulls. Keys match without regard to case, so
    /// "cameras" finds CameraPrivileges.
    /// </summary>
    private static readonly Dictionary<string, IList<Guid>> PrivilegesByEntityType = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Cameras"] = CameraPrivileges,
        ["Doors"] = DoorPrivileges,
        ["IntrusionAreas"] = IntrusionAreaPrivileges,
        ["LprUnits"] = LprUnitPrivileges,
        ["Patrollers"] = PatrollerPrivileges,
    };

    /// <summary>
    /// Gets the privileges checked on the entities of <paramref name="entityType"/>.
    /// </summary>
    public static bool TryGetPrivilegesGuids(string entityType, out IList<Guid> privileges)
    {
        // A null type becomes "", because a dictionary lookup with a null key throws; "" matches
        // no key, so the method returns false and privileges is null.
        return PrivilegesByEntityType.TryGetValue(entityType ?? string.Empty, out privileges);
    }

    /// <summary>
    /// Asks the server which of <paramref name="privileges"/> the user holds on each entity of
    /// <paramref name="entities"/>, in one transaction.
    /// </summary>
    public static async Task<IEntitiesPrivileges> GetEntitiesPrivileges(IList<object> entities, IList<Guid> privileges)
    {
        var result = new EntitiesPrivileges();
        // Items that are not IEntity are skipped and get no entry in the result.
        foreach (var entity in entities.OfType<IEntity>())
        {
            result.AddRequest(entity, privileges);
        }

        var client = InstanceResolver.Resolve<IWorkspaceSecurityCenterClient>();
        using (var transaction = client.CreateTransaction())
        {
            foreach (var privilegeData in result.PrivilegeData)
            {
                foreach (var privilege in privilegeData.RequestedPrivileges)
                {
                    // Each privilege is queued as its own one-item check. For example, 3 doors
                    // with the 4 door privileges queue 12 checks in one transaction.
                    await transaction.QueueAsync(privilegeData.Entity.HasPrivilegesAsync(new List<Guid> { privilege }), (bool granted) =>
                    {
                        // The callback only records grants. A denied privilege is simply absent
                        // from GrantedPrivileges.
                        if (granted)
                        {
                            privilegeData.GrantedPrivileges.Add(privilege);
                        }

                        return Task.CompletedTask;
                    }).ConfigureAwait(false);
                }
            }

            // GrantedPrivileges is filled only once the transaction executes, so the result is
            // complete only after this line.
            await transaction.ExecuteAsync().ConfigureAwait(false);
        }

        return result;
    }

    /// <summary>
    /// Gets the values of <typeparamref name="TEnum"/> the user may use: those whose
    /// <see cref="PrivilegeAttribute"/> names a privilege the user holds, and those with none.
    /// </summary>
    public static IList<TEnum> GetAvailableEnumValuesForCurrentUser<TEnum>()
        where TEnum : struct, Enum
    {
        var claims = InstanceResolver.Resolve<IUserIdentityClaimsService>();
        // value.ToString() gives the field name, which GetField uses to read the attribute. A
        // value with no PrivilegeAttribute is always kept; any other value is kept only if the
        // claims hold its privilege in "B" text form.
        return Enum.GetValues<TEnum>()
            .Where(value => typeof(TEnum).GetField(value.ToString())?.GetCustomAttribute<PrivilegeAttribute>() is not { } attribute
                            || claims.HasPrivilege(attribute.Privilege.ToString("B")))
            .ToList();
    }

    /// <summary>
    /// AsReadOnly wraps the parsed list, so callers can read the shared lists but cannot add to
    /// them.
    /// </summary>
    private static IList<Guid> Privileges(params string[] privileges) => privileges.Select(Guid.Parse).ToList().AsReadOnly();
}
