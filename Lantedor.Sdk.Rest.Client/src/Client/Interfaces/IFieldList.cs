/*
 * Declares a list of field names built from strings or from properties of a Type, which can be
 * cleared and read back as an array or a string.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Defines the <see cref="IFieldList" />
    /// </summary>
    public interface IFieldList
    {
        IList<string> Fields { get; }

        void AddField(params string[] args);

        void AddProperties(Type type, ICollection<string> propertyNames);

        void AddProperty(Type type, string propertyName);

        void Clear();

        string[] ToArray();

        string ToString();
    }
}
