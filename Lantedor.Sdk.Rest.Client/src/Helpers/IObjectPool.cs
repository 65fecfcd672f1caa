/*
 * Declares a pool contract whose only member reports its item count.
 */
namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public interface IObjectPool
    {
        #region Public Properties

        int Count { get; }

        #endregion Public Properties

    }
}
