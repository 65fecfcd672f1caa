/*
 * Entity kinds exchanged with the API, with fixed numeric values 0 to 3.
 */
namespace Lantedor.Mobile.Sipelia.Data.API
{
    public enum ApiEntityType
    {
        Camera = 0,
        Device = 1,
        Door = 2,
        Zone = 3
    }
}
