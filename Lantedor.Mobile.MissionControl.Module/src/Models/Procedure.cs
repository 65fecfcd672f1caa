/*
 * Immutable procedure revision whose Steps are copied into a new list at construction; a null
 * steps argument gives an empty list, so Steps is never null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Mobile.MissionControl.Models
{    public class Procedure
    {
        public Guid Id { get; }

        public int Revision { get; }

        public IReadOnlyCollection<ProcedureStep> Steps { get; }

        public Procedure(Guid id, int revision, IEnumerable<ProcedureStep> steps)
        {
            Id = id;
            Revision = revision;
            Steps = (steps?.ToList() ?? Enumerable.Empty<ProcedureStep>().ToList());
        }
    }
}
