// SequenceEntity.cs

using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Represents a sequence entity, which is an ordered set of cameras used to create video sequences.
    /// </summary>
    [EntityType("Sequences", typeof(ISequenceEntity), typeof(SequenceEntity))]
    public class SequenceEntity : Entity, ISequenceEntity
    {
        /// <summary>
        /// Passes "Sequences", the same name the EntityType attribute registers, so a new instance
        /// is tied to that entity type.
        /// </summary>
        public SequenceEntity() : base("Sequences")
        {
        }

        /// <summary>
        /// Builds the typed view from an existing IEntity by handing it to the base Entity
        /// constructor.
        /// </summary>
        public SequenceEntity(IEntity source) : base(source)
        {
        }

        /// <summary>
        /// Asynchronously retrieves collection of camera positions in a sequence.
        /// </summary>
        /// <returns>A task representing the asynchronous operation, with an observable collection of sequence members.</returns>
        public Task<ObservableCollection<ISequenceMember>> GetSequenceMembersAsync()
        {
            // Reads the "Members" relation and materializes each item as a SequenceMember exposed
            // through ISequenceMember. "Id" names the integer field declared below. The first flag
            // is false here, whereas the stream compressions call passes true.
            return GetFieldObjectRelationAsync<SequenceMember, ISequenceMember>("Members", "Id", false, true);
        }

        /// <summary>
        /// Represents a member of a sequence.
        /// </summary>
        public class SequenceMember : Helpers.FieldObject, ISequenceMember
        {
            /// <summary>
            /// Each property pairs a Field attribute with a getter that reads the same name as a
            /// string literal, so both must change together if a field is renamed.
            /// </summary>
            [Field("Id")]
            public int Id
            {
                get => GetField<int>("Id");
                set => SetField(value);
            }

            [Field("CameraId")]
            public Guid CameraId
            {
                get => GetField<Guid>("CameraId");
                set => SetField(value);
            }

            [Field("Dwell")]
            public int? Dwell
            {
                // Dwell is declared int?, but InitializeAllFields stores 0 in it, so a freshly
                // initialized member reads 0 rather than null; the same holds for CommandNumber
                // and AuxiliaryNumber.
                get => GetField<int?>("Dwell");
                set => SetField(value);
            }

            [Field("Command")]
            public string Command
            {
                // The getter is called without a type argument and returns the field as a string,
                // as for Auxiliary below.
                get => GetField("Command");
                set => SetField(value);
            }

            [Field("Auxiliary")]
            public string Auxiliary
            {
                get => GetField("Auxiliary");
                set => SetField(value);
            }

            [Field("CommandNumber")]
            public int? CommandNumber
            {
                get => GetField<int?>("CommandNumber");
                set => SetField(value);
            }

            [Field("AuxiliaryNumber")]
            public int? AuxiliaryNumber
            {
                get => GetField<int?>("AuxiliaryNumber");
                set => SetField(value);
            }

            public override void InitializeAllFields()
            {
                // Base initialization runs first. Then each of the seven fields gets a zero-like
                // default: 0 for Id, Dwell, CommandNumber and AuxiliaryNumber, Guid.Empty for
                // CameraId, and empty strings for Command and Auxiliary.
                base.InitializeAllFields();
                SetField("Id", 0);
                SetField("CameraId", Guid.Empty);
                SetField("Dwell", 0);
                SetField("Command", "");
                SetField("Auxiliary", "");
                SetField("CommandNumber", 0);
                SetField("AuxiliaryNumber", 0);
            }
        }
    }
}
