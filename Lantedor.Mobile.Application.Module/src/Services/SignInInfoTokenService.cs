/*
 * Stores and retrieves per-sign-in token info in secure storage, where a sign-in's token may sit
 * under its older identifier or its current one. Reads and writes go through a data migrator built
 * from five delegates over that storage: read by old id, read by current id, remove by old id,
 * write by old id, and write by current id. Removal bypasses the migrator and clears both keys.
 */
using System.Threading.Tasks;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Core.Services.DataMigration;
using Lantedor.Mobile.Core.Services.SecureStorage;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Application.Services;

internal sealed class SignInInfoTokenService : ISignInInfoTokenService
{
    private readonly ISecureStorageService<TokenInfo> _tokenStorageService;
    private readonly IDataMigrator<SignInInfo, TokenInfo> _dataMigrator;

    public SignInInfoTokenService(ISecureStorageService<TokenInfo> tokenStorageService, IDataMigratorBuilderFactory dataMigratorBuilderFactory)
    {
        _tokenStorageService = tokenStorageService;

        _dataMigrator = dataMigratorBuilderFactory.
            CreateDataMigratorBuilder<SignInInfo, TokenInfo>(
                signInInfo => _tokenStorageService.GetAsync(signInInfo.OldId),
                signInInfo => _tokenStorageService.GetAsync(signInInfo.Id),
                signInInfo => _tokenStorageService.RemoveAsync(signInInfo.OldId),
                (signInInfo, tokenInfoToStore) => _tokenStorageService.SetAsync(signInInfo.OldId, tokenInfoToStore),
                (signInInfo, tokenInfoToStore) => _tokenStorageService.SetAsync(signInInfo.Id, tokenInfoToStore)).
            WithMigrationStatus(MigrationStatus.AtLeastOne).
            Build();
    }

    public Task<TokenInfo?> GetTokenInfoAsync(SignInInfo signInInfo)
    {
        TokenInfo? tokenInfo = null;

        // A null sign-in gets an already completed task holding null, and storage is not touched.
        if (signInInfo is null)
        {
            return Task.FromResult(tokenInfo);
        }
        return _dataMigrator.GetAndMigrateAsync(signInInfo);
    }

    public Task StoreTokenInfoAsync(SignInInfo signInInfo, TokenInfo newTokenInfo)
    {
        return _dataMigrator.SetMigratableDataAsync(signInInfo, newTokenInfo);
    }

    public Task RemoveTokenInfoAsync(SignInInfo signInInfo)
    {
        // Both removals start at once. The returned task completes when both finish and faults if
        // either one fails.
        var removeTokenFromOldIdTask = _tokenStorageService.RemoveAsync(signInInfo.OldId);
        var removeTokenFromNewIdTask = _tokenStorageService.RemoveAsync(signInInfo.Id);

        var removeTasks = new[] { removeTokenFromOldIdTask, removeTokenFromNewIdTask };
        return Task.WhenAll(removeTasks);
    }
}
