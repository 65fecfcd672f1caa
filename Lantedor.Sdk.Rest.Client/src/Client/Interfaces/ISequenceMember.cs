using System;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Rest Sequence Member interface.
    /// </summary>
    public interface ISequenceMember : IFieldObject
    {
        #region Properties
        /// <summary>
        /// Sequence identifier.
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// The sequence member camera identifier.
        /// </summary>
        Guid CameraId { get; set; }

        /// <summary>
        /// Time maintaining in seconds.
        /// </summary>
        int? Dwell { get; set; }

        /// <summary>
        /// The command name.
        /// </summary>
        string Command { get; set; }

        /// <summary>
        /// The auxiliary name.
        /// </summary>
        string Auxiliary { get; set; }

        /// <summary>
        /// The command parameter.
        /// </summary>
        int? CommandNumber { get; set; }

        /// <summary>
        /// The auxiliary parameter.
        /// </summary>
        int? AuxiliaryNumber { get; set; }
        #endregion
    }
}
