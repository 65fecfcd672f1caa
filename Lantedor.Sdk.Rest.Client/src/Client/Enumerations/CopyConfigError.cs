using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// String constants for errors returned when copying configuration. None means no error. It is
    /// not a failure.
    /// </summary>
    public class CopyConfigError
    {
        /// <summary>
        /// No error
        /// </summary>
        public const string None = "None";

        /// <summary>
        /// Generic failure
        /// </summary>
        public const string Failure = "Failure";

        /// <summary>
        /// Not supported
        /// </summary>
        public const string NotSupported = "NotSupported";

        /// <summary>
        /// Invalid input
        /// </summary>
        public const string InvalidInput = "InvalidInput";

        /// <summary>
        /// Authorization failure
        /// </summary>
        public const string AuthorizationFailure = "AuthorizationFailure";

        /// <summary>
        /// One or many entities does not belong to us (and should not )
        /// </summary>
        public const string EntityDoesNotBelongToUs = "EntityDoesNotBelongToUs";

        /// <summary>
        /// Can not find a VideoEncoder associated to the camera
        /// </summary>
        public const string VideoEncoderNotFound = "VideoEncoderNotFound";

        /// <summary>
        /// Can not find a VideoUnit associated to the camera
        /// </summary>
        public const string VideoUnitNotFound = "VideoUnitNotFound";

        /// <summary>
        /// Can not match streams with same sequence
        /// </summary>
        public const string StreamSequenceMismatch = "StreamSequenceMismatch";

        /// <summary>
        /// Two objects are not the same type
        /// </summary>
        public const string TypeMismatch = "TypeMismatch";

        /// <summary>
        /// Can not find a schedule
        /// </summary>
        public const string ScheduleNotFound = "ScheduleNotFound";

        /// <summary>
        /// Entities are not the same model
        /// </summary>
        public const string VideoUnitModelMismatch = "VideoUnitModelMismatch";

        /// <summary>
        /// Entities could be different model from different manufacturers
        /// </summary>
        public const string VideoUnitManufacturerMismatch = "VideoUnitManufacturerMismatch";

        /// <summary>
        /// NamedEntityNotFound has no summary. It was added last, after the video unit mismatch
        /// errors.
        /// </summary>
        public const string NamedEntityNotFound = "NamedEntityNotFound";

        /// <summary>
        /// Holds all 14 error values in declaration order. A caller should treat any value other
        /// than None as a failure, including values not in this list, since the list cannot be
        /// assumed complete for what a server returns. The two VideoUnit mismatch errors are
        /// separate: one is for model and one is for manufacturer.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { None, Failure, NotSupported, InvalidInput, AuthorizationFailure, EntityDoesNotBelongToUs, VideoEncoderNotFound, VideoUnitNotFound, StreamSequenceMismatch, TypeMismatch, ScheduleNotFound, VideoUnitModelMismatch, VideoUnitManufacturerMismatch, NamedEntityNotFound };
    }
}
