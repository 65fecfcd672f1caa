/*
 * Maps a visitor-activities report response onto Visitor records. ParseSpecificResponse reads the
 * columns and rows from the JSON body, fills one Visitor per row through GetSafeValue lookups by
 * column name, and stores them in Visitors. GetResults returns that list under the shared
 * IReportInstanceResult type, and Visitors stays null until parsing runs.
 */
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

public class VisitorActivitiesReportResult : ReportResult, IVisitorActivitiesReportResult
{
    /// <summary>
    /// Assigned only by ParseSpecificResponse. The protected setter keeps outside code from
    /// replacing it.
    /// </summary>
    public List<IVisitor> Visitors { get; protected set; }

    /// <summary>
    /// Leaves Visitors null.
    /// </summary>
    public VisitorActivitiesReportResult() { }

    public VisitorActivitiesReportResult(Newtonsoft.Json.Linq.JObject obj) : base(obj) { }

    /// <summary>
    /// Get report results.
    /// </summary>
    /// <returns>
    /// List of results.
    /// </returns>
    public override IList<Interfaces.IReportInstanceResult> GetResults()
    {
        // Returns a new list of the same Visitor objects. Cast throws ArgumentNullException if
        // Visitors was never filled.
        return Visitors.Cast<IReportInstanceResult>().ToList();
    }

    /// <summary>
    /// Parse the response from the derived type.
    /// </summary>
    /// <param name="body">The JSON Object to use to instantiate the VisitorActivitiesReportResult</param>
    protected override void ParseSpecificResponse(Newtonsoft.Json.Linq.JObject body)
    {
        // The column metadata is read once and shared by every lookup in every row.
        var columns = GetColumn(body);
        var rows = GetRows(body);

        // The list is replaced on every call, so repeated parsing never mixes old and new rows. No
        // rows gives an empty list.
        Visitors = [];

        foreach (var row in rows)
        {
            // Each field's type follows the type argument given to GetSafeValue. For example,
            // CheckinDate and CheckoutDate are read as non-nullable DateTime, and Escort is read
            // as a Guid.
            var visitor = new Visitor
            {
                Guid = GetSafeValue<System.Guid>("Guid", row, columns),
                Name = GetSafeValue<string>("Name", row, columns),
                FirstName = GetSafeValue<string>("FirstName", row, columns),
                LastName = GetSafeValue<string>("LastName", row, columns),
                EmailAddress = GetSafeValue<string>("EmailAddress", row, columns),
                Description = GetSafeValue<string>("Description", row, columns),
                ActivationDate = GetSafeValue<System.DateTime>("ActivationDate", row, columns),
                ExpirationDate = GetSafeValue<System.DateTime>("ExpirationDate", row, columns),
                CheckinDate = GetSafeValue<System.DateTime>("CheckinDate", row, columns),
                CheckoutDate = GetSafeValue<System.DateTime>("CheckoutDate", row, columns),
                IsArchived = GetSafeValue<bool>("IsArchived", row, columns),
                Escort = GetSafeValue<System.Guid>("Escort", row, columns),
                MandatoryEscort = GetSafeValue<bool>("MandatoryEscort", row, columns)
            };

            // The rows keep the order in which GetRows returns them.
            Visitors.Add(visitor);
        }
    }

    /// <summary>
    /// One visitor row. Its base type lets GetResults return it as an IReportInstanceResult.
    /// </summary>
    public class Visitor : ReportInstanceResult, IVisitor
    {
        public System.Guid Guid { get; set; }
        public string Name { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public string Description { get; set; }
        public System.DateTime ActivationDate { get; set; }
        public System.DateTime ExpirationDate { get; set; }
        public System.DateTime CheckinDate { get; set; }
        public System.DateTime CheckoutDate { get; set; }
        public bool IsArchived { get; set; }
        public System.Guid Escort { get; set; }
        public bool MandatoryEscort { get; set; }
    }
}
