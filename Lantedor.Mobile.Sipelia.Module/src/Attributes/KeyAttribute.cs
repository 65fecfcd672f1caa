/*
 * Attribute that attaches one read-only string key, set at construction, to code elements.
 */
using System;

namespace Lantedor.Mobile.Sipelia.Attributes
{
    public class KeyAttribute : Attribute
    {
        public string Key { get; }
    
        public KeyAttribute(string key) 
        {
            Key = key;
        }
    }
}
