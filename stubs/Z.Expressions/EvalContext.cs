// Stands in for Z.Expressions: the evaluation context that holds registered members.
using System;
using System.Collections.Generic;

namespace Z.Expressions
{
    /// <summary>
    /// Keeps the types whose static members expressions may call.
    /// </summary>
    public class EvalContext
    {
        private readonly List<Type> _staticMemberTypes = new List<Type>();

        public EvalContext RegisterStaticMember(params Type[] types)
        {
            lock (_staticMemberTypes)
            {
                _staticMemberTypes.AddRange(types);
            }
            return this;
        }
    }
}
