/*
 * String constants for the retrieval state of the key, each equal to its name.
 */
namespace Lantedor.Mobile.Client.Model.Enumerations
{
    public class GoogleApiKeyState
    {
        public const string NotRetrieved = "NotRetrieved";
        public const string NotSet = "NotSet";
        public const string Set = "Set";
    }
}
