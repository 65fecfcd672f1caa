/*
 * Abstract base for correlation reports; it takes the route from its subclass and adds no query
 * parameters of its own.
 */
using System.Text;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public abstract class CorrelationQueryBaseReport : BaseReport, Interfaces.ICorrelationQueryBaseReport
    {
        public CorrelationQueryBaseReport(string url) : base(url)
        {
        }

        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);
        }
    }
}
