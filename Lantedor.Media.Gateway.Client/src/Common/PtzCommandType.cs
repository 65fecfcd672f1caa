/*
 * Marks an enum or other field, at most once, and carries no data.
 */
using System;

namespace Lantedor.Media.Gateway.Client.Common
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class PtzActivityAttribute : Attribute
    {
        public PtzActivityAttribute()
        {
        }
    }
}
