/*
 * Holds two lists, Documents and InactiveDocuments, that Json.NET passes to the marked
 * constructor; both are stored by reference, not copied, and may be null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lantedor.Mobile.MissionControl.Models
{    public class AttachedDocuments
    {
        public List<AttachedDocument> Documents { get; }

        public List<AttachedDocument> InactiveDocuments { get; }

        [JsonConstructor]
        public AttachedDocuments(List<AttachedDocument> documents, List<AttachedDocument> inactiveDocuments)
        {
            Documents = documents;
            InactiveDocuments = inactiveDocuments;
        }
    }
}
