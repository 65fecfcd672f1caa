// Stands in for Z.Expressions: expression evaluation, refused without a valid licence.
namespace Z.Expressions
{
    public static class Eval
    {
        /// <summary>
        /// Evaluates code with the given parameters. The licence is checked first; this stand-in
        /// accepts no licence, so it always throws a licence error.
        /// </summary>
        public static T Execute<T>(string code, object parameters)
        {
            EvalManager.ValidateLicense();
            return default(T);
        }
    }
}
