/*
 * Each instance holds a fresh random GUID and renders it as 32 hex digits without hyphens.
 */
namespace Lantedor.FeedbackLoop
{
    using System;

    internal class CorrelationId
    {
        private Guid _guid = Guid.NewGuid();
        private const string NoHyphens = "N";

        public override string ToString()
        {
            return _guid.ToString(NoHyphens);
        }
    }
}
