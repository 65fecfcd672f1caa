/*
 * Attaches an unsigned flag mask, stored unchanged from its constructor argument.
 */
using System;

namespace Lantedor.Sdk.Rest.Client.Attributes
{
    public class FieldValidFlagsAttribute : Attribute
    {
        public uint ValidFlags { get; }

        public FieldValidFlagsAttribute(uint validflags)
        {
            ValidFlags = validflags;
        }
    }
}
