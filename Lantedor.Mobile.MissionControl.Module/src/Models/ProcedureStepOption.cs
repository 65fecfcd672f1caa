/*
 * Models the parts of a procedure: ProcedureStep holds a step's name, instructions, options,
 * attached links and flags, and ProcedureStepOption pairs an id with a name. ProcedureChoiceGuids
 * holds three fixed option ids. Collections are stored as passed, without copying, and no property
 * can be reassigned after construction.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.MissionControl.Models
{
    /// <summary>
    /// Fixed option ids; the class is internal, so all three stay inside the assembly even though
    /// OptionDoneId is declared public.
    /// </summary>
    internal class ProcedureChoiceGuids
    {
        public static readonly Guid OptionDoneId = new Guid("57990620-FAAA-4E80-9E32-0B99C91C61D2");
        internal static readonly Guid OptionYesId = new Guid("3D0C4B10-FE9E-4D13-8DF2-F43E201CAC0E");
        internal static readonly Guid OptionNoId = new Guid("008E8B7D-787A-4A09-B5CC-4CE058263C46");
    }

    public class ProcedureStep
    {
        public Guid Id { get; }

        public string Name { get; }

        public string Instructions { get; }

        public IReadOnlyCollection<ProcedureStepOption> Options { get; }

        public bool IsSkippable { get; }

        public bool IsCommentRequired { get; }

        public bool IsFirstStep { get; }

        public IReadOnlyCollection<string> AttachedLinks { get; }

        /// <summary>
        /// isFirstStep is optional and defaults to false, so callers that omit it create a step
        /// that is not first; attachedLinks comes before isCommentRequired in the parameter order.
        /// </summary>
        public ProcedureStep(Guid id,
            string name,
            string instructions,
            IReadOnlyCollection<ProcedureStepOption> options,
            bool isSkippable,
            IReadOnlyCollection<string> attachedLinks,
            bool isCommentRequired,
            bool isFirstStep = false)
        {
            Id = id;
            Name = name;
            Instructions = instructions;
            Options = options;
            IsSkippable = isSkippable;
            IsCommentRequired = isCommentRequired;
            IsFirstStep = isFirstStep;
            AttachedLinks = attachedLinks;
        }
    }

    public class ProcedureStepOption
    {
        public Guid Id { get; }

        public string Name { get; }

        public ProcedureStepOption(Guid id, string name)
        {
            Id = id;
            Name = name;
        }
    }
}
