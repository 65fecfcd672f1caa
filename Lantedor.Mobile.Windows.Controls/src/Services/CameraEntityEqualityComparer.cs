/*
 * Treats two camera entities as equal when their Id values match. Two nulls are equal and a null
 * never equals a non-null. CameraExtractorService uses it to drop duplicate cameras.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System.Collections.Generic;

namespace Lantedor.Mobile.Windows.Controls.Services
{
    internal class CameraEntityEqualityComparer : IEqualityComparer<ICameraEntity>
    {
        public bool Equals(ICameraEntity? x, ICameraEntity? y)
        {
            if (x is null && y is null) return true;
            if (x is null || y is null) return false;

            return x.Id == y.Id;
        }

        public int GetHashCode(ICameraEntity obj)
        {
            return obj.GetHashCode() ^ obj.GetHashCode();
        }
    }
}
