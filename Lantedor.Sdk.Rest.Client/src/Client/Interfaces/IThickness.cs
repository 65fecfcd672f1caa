/*
 * Four double edge values, Left, Top, Right and Bottom, carried as a field object with no declared
 * constraint.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Helpers;

    public interface IThickness : IFieldObject
    {
        double Left { get; set; }

        double Top { get; set; }

        double Right { get; set; }

        double Bottom { get; set; }
    }
}
