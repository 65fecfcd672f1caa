/*
 * Keeps a static list of allowed output type names beside a WriteLine that takes a type and a
 * message.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public static class ConsoleHelper
    {
        private static List<string> _allowedOutput = new List<string> { "JitterBuffer" };

        public static void WriteLine(string outputType, string msg)
        {
        }
    }
}
