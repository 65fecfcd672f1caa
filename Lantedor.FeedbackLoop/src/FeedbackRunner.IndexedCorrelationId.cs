/*
 * Pairs a batch's correlation id with a feedback's position in that batch, rendering as the parent
 * id, a slash and the index, for example "<32 hex digits>/2".
 */
namespace Lantedor.FeedbackLoop
{
    internal class IndexedCorrelationId
    {
        private CorrelationId _parentCorrelationId;
        private int _feedbackId;

        public IndexedCorrelationId(CorrelationId parentCorrelationId, int feedbackId)
        {
            _parentCorrelationId = parentCorrelationId;
            _feedbackId = feedbackId;
        }

        public override string ToString()
        {
            return $"{_parentCorrelationId}/{_feedbackId}";
        }
    }
}
