// StreamEntity.cs

using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Represents a stream (channel) configuration on a camera.
    /// </summary>
    [EntityType("Streams", typeof(IStreamEntity), typeof(StreamEntity))]
    public class StreamEntity : Entity, IStreamEntity
    {
        /// <summary>
        /// As in the other field-backed types, the Field attribute name and the getter's string
        /// literal are kept identical; renaming only one of them makes them disagree.
        /// </summary>
        [Field("BlockSize")]
        public int BlockSize
        {
            get => GetField<int>("BlockSize");
            set => SetField(value);
        }

        [Field("Camera")]
        public Guid Camera
        {
            // Only a getter is declared, so client code can read the camera Guid but cannot assign
            // it through this class, unlike Device below.
            get => GetField<Guid>("Camera");
        }

        [Field("ConfiguredConnection")]
        public string ConfiguredConnection
        {
            get => GetField("ConfiguredConnection");
            set => SetField(value);
        }

        [Field("Device")]
        public Guid Device
        {
            get => GetField<Guid>("Device");
            set => SetField(value);
        }

        [Field("IsPresent")]
        public bool IsPresent
        {
            get => GetField<bool>("IsPresent");
            set => SetField(value);
        }

        [Field("LegacyConfigurations")]
        public string LegacyConfigurations
        {
            get => GetField("LegacyConfigurations");
            set => SetField(value);
        }

        [Field("MulticastAddress")]
        public string MulticastAddress
        {
            // The multicast address is kept as a string and its port as a separate int; this class
            // does no parsing or range checking on either, nor on UDPPort.
            get => GetField("MulticastAddress");
            set => SetField(value);
        }

        [Field("MulticastPort")]
        public int MulticastPort
        {
            get => GetField<int>("MulticastPort");
            set => SetField(value);
        }

        [Field("Number")]
        public int Number
        {
            get => GetField<int>("Number");
            set => SetField(value);
        }

        [Field("StreamType")]
        public string StreamType
        {
            get => GetField("StreamType");
            set => SetField(value);
        }

        /// <summary>
        /// The Supported* fields and ConfiguredConnection are plain strings, and nothing here
        /// checks a configured value against the supported ones.
        /// </summary>
        [Field("SupportedBlockSize")]
        public string SupportedBlockSize
        {
            get => GetField("SupportedBlockSize");
            set => SetField(value);
        }

        [Field("SupportedConnection")]
        public string SupportedConnection
        {
            get => GetField("SupportedConnection");
            set => SetField(value);
        }

        [Field("UDPPort")]
        public int UDPPort
        {
            get => GetField<int>("UDPPort");
            set => SetField(value);
        }

        /// <summary>
        /// Passes "Streams", matching the name in the EntityType attribute.
        /// </summary>
        public StreamEntity() : base("Streams")
        {
        }

        /// <summary>
        /// Wraps an existing IEntity through the base Entity constructor.
        /// </summary>
        public StreamEntity(IEntity source) : base(source)
        {
        }

        /// <summary>
        /// Asynchronously retrieves collection of compression properties for the stream (channel).
        /// </summary>
        /// <returns>A task representing the asynchronous operation, with an observable collection of compressions.</returns>
        public Task<ObservableCollection<ICompression>> GetCompressionsAsync()
        {
            // Reads the "Compressions" relation and yields each item as a Compression behind
            // ICompression. "Id" names the Guid field of Compression. Both flags are true here,
            // while the sequence members call passes false as the first.
            return GetFieldObjectRelationAsync<Compression, ICompression>("Compressions", "Id", true, true);
        }

        /// <summary>
        /// Represents a compression property for the stream (channel).
        /// </summary>
        public class Compression : Helpers.FieldObject, ICompression
        {
            /// <summary>
            /// This Id field is a Guid, while SequenceMember's Id is an int, so the "Id" given to
            /// each relation call refers to differently typed fields.
            /// </summary>
            [Field("Id")]
            public Guid Id
            {
                get => GetField<Guid>("Id");
                set => SetField(value);
            }

            [Field("VideoCompressionAlgorithm")]
            public string VideoCompressionAlgorithm
            {
                get => GetField("VideoCompressionAlgorithm");
                set => SetField(value);
            }

            [Field("FrameRate")]
            public int? FrameRate
            {
                // The numeric settings are int? and can hold null. InitializeAllFields stores 0 in
                // each, however, so after initialization FrameRate, BitRate and the rest read 0.
                get => GetField<int?>("FrameRate");
                set => SetField(value);
            }

            [Field("BitRate")]
            public int? BitRate
            {
                get => GetField<int?>("BitRate");
                set => SetField(value);
            }

            [Field("ImageQuality")]
            public int? ImageQuality
            {
                get => GetField<int?>("ImageQuality");
                set => SetField(value);
            }

            [Field("KeyframeInterval")]
            public int? KeyframeInterval
            {
                get => GetField<int?>("KeyframeInterval");
                set => SetField(value);
            }

            /// <summary>
            /// Width and height are separate fields; for example, a 1920 by 1080 stream would be
            /// ResolutionX 1920 and ResolutionY 1080.
            /// </summary>
            [Field("ResolutionX")]
            public int? ResolutionX
            {
                get => GetField<int?>("ResolutionX");
                set => SetField(value);
            }

            [Field("ResolutionY")]
            public int? ResolutionY
            {
                get => GetField<int?>("ResolutionY");
                set => SetField(value);
            }

            [Field("RecordingFrameInterval")]
            public string RecordingFrameInterval
            {
                // RecordingFrameInterval is a string rather than a number like FrameRate, so any
                // interpretation of its contents happens outside this class.
                get => GetField("RecordingFrameInterval");
                set => SetField(value);
            }

            public override void InitializeAllFields()
            {
                // Base initialization runs first. Then each of the nine fields gets a default:
                // Guid.Empty for Id, empty strings for the two text fields, and 0 for the six
                // nullable numbers.
                base.InitializeAllFields();
                SetField("Id", Guid.Empty);
                SetField("VideoCompressionAlgorithm", "");
                SetField("FrameRate", 0);
                SetField("BitRate", 0);
                SetField("ImageQuality", 0);
                SetField("KeyframeInterval", 0);
                SetField("ResolutionX", 0);
                SetField("ResolutionY", 0);
                SetField("RecordingFrameInterval", "");
            }
        }
    }
}
