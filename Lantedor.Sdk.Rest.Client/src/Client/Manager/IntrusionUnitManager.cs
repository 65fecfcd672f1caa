/*
 * Sends intrusion-unit enrollment requests to the v2/entities/IntrusionUnits resource.
 * EnrollIntrusionUnit is the request model: every property is a named field, several are nullable,
 * and InitializeAllFields supplies a concrete default for each. EnrollIntrusionUnitAsync
 * serializes any IEnrollIntrusionUnit with ToJson(false), posts it to enrollintrusionunit and
 * hands back the raw response.
 */
#nullable enable

using System;

using Newtonsoft.Json.Linq;

using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Manager
{
    public class IntrusionUnitManager : EntityManager, IIntrusionUnitManager
    {
        public IntrusionUnitManager() : base("v2/entities/IntrusionUnits")
        {
        }

        /// <summary>
        /// Request body for enrollment. Role and ExtensionId are Guids, Address is a non-nullable
        /// string, and the remaining properties are declared nullable.
        /// </summary>
        public class EnrollIntrusionUnit : FieldObject, IEnrollIntrusionUnit
        {
            [Field(nameof(Role))]
            public Guid Role
            {
                get => GetField<Guid>(nameof(Role));
                set => SetField(value, nameof(Role));
            }

            [Field(nameof(ExtensionId))]
            public Guid ExtensionId
            {
                get => GetField<Guid>(nameof(ExtensionId));
                set => SetField(value, nameof(ExtensionId));
            }

            [Field(nameof(Address))]
            public string Address
            {
                get => GetField(nameof(Address));
                set => SetField(newValue: value, propertyName: nameof(Address));
            }

            /// <summary>
            /// Nullable string properties use the same non-generic GetField as the non-nullable
            /// ones; only the declared type differs.
            /// </summary>
            [Field(nameof(Serial))]
            public string? Serial
            {
                get => GetField(nameof(Serial));
                set => SetField(value, nameof(Serial));
            }

            [Field(nameof(CreateEvenWhenUnconnected))]
            public bool? CreateEvenWhenUnconnected
            {
                get => GetField<bool?>(nameof(CreateEvenWhenUnconnected));
                set => SetField(value, nameof(CreateEvenWhenUnconnected));
            }

            [Field(nameof(Manufacturer))]
            public string? Manufacturer
            {
                get => GetField(nameof(Manufacturer));
                set => SetField(value, nameof(Manufacturer));
            }

            [Field(nameof(Product))]
            public string? Product
            {
                get => GetField(nameof(Product));
                set => SetField(value, nameof(Product));
            }

            [Field(nameof(Settings))]
            public string? Settings
            {
                get => GetField(nameof(Settings));
                set => SetField(value, nameof(Settings));
            }

            [Field(nameof(AlarmPanelName))]
            public string? AlarmPanelName
            {
                get => GetField(nameof(AlarmPanelName));
                set => SetField(value, nameof(AlarmPanelName));
            }

            /// <summary>
            /// Partition and Port are read through GetField with the nullable type arguments Guid?
            /// and int?, which match their declared types.
            /// </summary>
            [Field(nameof(Partition))]
            public Guid? Partition
            {
                get => GetField<Guid?>(nameof(Partition));
                set => SetField(value, nameof(Partition));
            }

            [Field(nameof(Port))]
            public int? Port
            {
                get => GetField<int?>(nameof(Port));
                set => SetField(value, nameof(Port));
            }

            /// <summary>
            /// Every nullable property also receives a non-null default here: empty strings, false
            /// for CreateEvenWhenUnconnected, Guid.Empty for Partition and 0 for Port. An
            /// initialized instance therefore has no field left unset.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField(nameof(Role), Guid.Empty);
                SetField(nameof(ExtensionId), Guid.Empty);
                SetField(nameof(Address), "");
                SetField(nameof(Serial), "");
                SetField(nameof(CreateEvenWhenUnconnected), false);
                SetField(nameof(Manufacturer), "");
                SetField(nameof(Product), "");
                SetField(nameof(Settings), "");
                SetField(nameof(AlarmPanelName), "");
                SetField(nameof(Partition), Guid.Empty);
                SetField(nameof(Port), 0);
            }
        }

        /// <summary>
        /// The callback returns the response whatever its status, so a failed enrollment reaches
        /// the caller as a response rather than as null, and callers must inspect the status
        /// themselves. Passing a null value throws a NullReferenceException when ToJson is called.
        /// </summary>
        public Task<IRestResponse?> EnrollIntrusionUnitAsync(IEnrollIntrusionUnit value, CancellationToken? token = null)
        {
            Func<IRestResponse, Task<IRestResponse?>> coreBuilder = response =>
            {
                return Task.FromResult<IRestResponse?>(response);
            };
            return ExecuteRequestTransactionAsync("enrollintrusionunit", "POST", value.ToJson(false), coreBuilder, token);
        }
    }
}
