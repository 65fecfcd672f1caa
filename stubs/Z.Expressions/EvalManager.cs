// Stands in for Z.Expressions: the licence registry and the default context.
using System;
using System.Collections.Generic;

namespace Z.Expressions
{
    /// <summary>
    /// Holds the licences the program adds and the default evaluation context. This stand-in has
    /// no means to verify a licence key, so it accepts none: every evaluation is refused.
    /// </summary>
    public static class EvalManager
    {
        private static readonly object Sync = new object();
        private static readonly List<(string Name, string Key)> Licenses = new List<(string Name, string Key)>();

        public static EvalContext DefaultContext { get; } = new EvalContext();

        /// <summary>
        /// Records a licence. Recording never fails; the licence is checked when an expression is
        /// evaluated.
        /// </summary>
        public static void AddLicense(string licenseName, string licenseKey)
        {
            lock (Sync)
            {
                Licenses.Add((licenseName, licenseKey));
            }
        }

        /// <summary>
        /// Throws unless a valid licence was added. No key is valid for this stand-in.
        /// </summary>
        internal static void ValidateLicense()
        {
            int count;
            lock (Sync)
            {
                count = Licenses.Count;
            }

            var reason = count == 0
                ? "no licence has been added"
                : $"the {count} licence(s) added could not be verified";
            throw new System.ComponentModel.LicenseException(typeof(Eval), null,
                $"Z.Expressions: evaluation refused, {reason}.");
        }
    }
}
