/*
 * Data-contract filter carrying a plate number and state, plus two flags that select how matching
 * is done: one for partial matching and one for OCR equivalents.
 */
namespace Lantedor.Plugins.Correlation.ReportFilter
{
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class PlateMatchReportFilter : IExtensibleDataObject
    {
        #region Properties

        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string PlateNumber { get; set; }

        [DataMember]
        public string PlateState { get; set; }

        [DataMember]
        public bool UsePartialMatch { get; set; }

        [DataMember]
        public bool UseOcrEquivalents { get; set; }

        #endregion
    }
}
