/*
 * Keeps an in-memory, most-recent-first list of saved sign-ins plus the last one used, and
 * persists both as serialized strings under two fixed keys. The list is loaded once in the
 * constructor. Each mutation changes memory under a lock and saves only when something changed. An
 * optional saving filter decides what reaches storage: rejected entries stay in memory but are
 * dropped from the serialized list, and signing in with one does not change the last-used entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Core.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Services;

internal sealed class SignInHistoryService : ISignInHistoryService
{
    internal const string SignInHistoryKey = "{79AE012D-3455-4D02-96CC-1275FE05ABD0}";
    internal const string LastSignedInWithKey = "{CE0E4A70-1EAC-4B19-8173-95F2A2A43012}";

    private readonly ILogger _logger;
    private readonly IPersistentStorageService _persistentStorageService;
    private readonly ISerializationService _serializationService;

    /// <summary>
    /// Guarded by _itemsLock, and readers receive copies rather than this list.
    /// </summary>
    private List<SignInInfo> _items = [];
    private readonly object _itemsLock = new();

    private SignInInfo? _lastSignedInWith = null;
    private Func<SignInInfo, bool>? _allowSavingFilter;

    public event EventHandler? OnSignedInWithSignInInfo;

    public SignInHistoryService(ILogger<SignInHistoryService> logger, IPersistentStorageService persistentStorageService, ISerializationService serializationService)
    {
        _logger = logger;
        _persistentStorageService = persistentStorageService;
        _serializationService = serializationService;

        LoadSignInHistory();
    }

    public IEnumerable<SignInInfo> GetSignInHistory()
    {
        lock (_itemsLock)
        {
            // Returns a snapshot copy, so callers can enumerate it while other threads change the
            // list.
            return _items.ToList();
        }
    }

    public void Remove(SignInInfo signInInfo)
    {
        bool somethingChanged = false;
        // The last-used entry is cleared even when the item is not in the list, but nothing is
        // saved in that case, so storage keeps the old value until a later save.
        if (signInInfo.Equals(_lastSignedInWith))
        {
            _lastSignedInWith = default;
        }

        lock (_itemsLock)
        {
            somethingChanged = _items.Remove(signInInfo);
        }

        if (somethingChanged)
        {
            SaveSignInHistory();
        }
    }

    public void SignedInWith(SignInInfo signInInfo)
    {
        lock (_itemsLock)
        {
            // An existing entry is repositioned by MoveElement. When it reports false, the entry
            // is inserted at index 0, so signing in with D on [A,B,C] gives [D,A,B,C].
            if (!_items.MoveElement(signInInfo, 0))
            {
                _items.Insert(0, signInInfo);
            }
        }

        // Entries rejected by the filter are still reordered in memory, but they neither become
        // the last used entry nor trigger a save.
        if (_allowSavingFilter is null || _allowSavingFilter.Invoke(signInInfo))
        {
            _lastSignedInWith = signInInfo;
            SaveSignInHistory();
        }

        // Raised on every call, whether or not anything was saved, with null event arguments.
        OnSignedInWithSignInInfo?.Invoke(this, null);
    }

    public void OverwriteHistory(IEnumerable<SignInInfo> signInInfos)
    {
        var somethingChanged = false;
        _lastSignedInWith = default;

        lock (_itemsLock)
        {
            // Saves unless both the old and the new lists are empty, so identical non-empty
            // content still counts as a change. The last-used entry cleared above is persisted
            // only when this save happens.
            if (_items.Any() || signInInfos.Any())
            {
                _items.Clear();
                _items.AddRange(signInInfos);
                somethingChanged = true;
            }
        }

        if (somethingChanged)
        {
            SaveSignInHistory();
        }
    }

    public void ModifyEntry(SignInInfo currentSignInInfo, SignInInfo modifiedSignInInfo)
    {
        bool somethingChanged = false;
        lock (_itemsLock)
        {
            var indexToModify = _items.IndexOf(currentSignInInfo);
            if (indexToModify >= 0)
            {
                _items.RemoveAt(indexToModify);
                // The replacement goes in at the same index, so recency order is preserved.
                _items.Insert(indexToModify, modifiedSignInInfo);
                somethingChanged = true;
            }

            // The last-used entry is updated even when the current entry is not in the list, but
            // no save follows in that case.
            if (currentSignInInfo == _lastSignedInWith)
            {
                _lastSignedInWith = modifiedSignInInfo;
            }
        }

        if (somethingChanged)
        {
            SaveSignInHistory();
        }
    }

    public SignInInfo? GetLastSignedInWith(Func<SignInInfo, bool>? filter = null)
    {
        bool lastSignInMatchesFilter = true;
        // The filter is ignored when nothing is stored. Otherwise the last-used entry is returned
        // only if the filter accepts it.
        if (filter != null && _lastSignedInWith != default)
        {
            lastSignInMatchesFilter = filter.Invoke(_lastSignedInWith);
        }

        return lastSignInMatchesFilter ? _lastSignedInWith : null;
    }

    public void SetAllowSavingFilter(Func<SignInInfo, bool>? allowSavingFilter)
    {
        _allowSavingFilter = allowSavingFilter;
    }

    private void LoadSignInHistory()
    {
        int signedInInfosCount = 0;
        string? serializedHistory = _persistentStorageService.ReadSetting<string>(SignInHistoryKey, default);
        // Both strings are read first, but the last-used one is parsed only when a history string
        // exists.
        string? serializedLatestSignIn = _persistentStorageService.ReadSetting<string?>(LastSignedInWithKey, default);

        if (serializedHistory is not null)
        {
            List<SignInInfo?>? items = null;
            try
            {
                items = _serializationService.DeserializeObject<List<SignInInfo?>>(serializedHistory);
                // If parsing the history throws, the last-used entry is not parsed and the list
                // stays empty. If only the last-used parse throws, the already parsed list is
                // still kept.
                _lastSignedInWith = _serializationService.DeserializeObject<SignInInfo?>(serializedLatestSignIn);
            }
            catch (Exception exception)
            {
                _logger.LogWarning(exception, "Unable to deserialize retrieved data from persistent storage");
            }

            if (items is not null)
            {
                _items = items!;
                signedInInfosCount = items.Count!;
            }
        }

        _logger.LogInformation($"Retrieved {signedInInfosCount} sign in infos from secure storage");
    }

    private void SaveSignInHistory()
    {
        string? serializedCollection = null;
        string? serializedLatestSignIn = null;

        lock (_itemsLock)
        {
            try
            {
                // The filter is applied lazily during serialization, inside the lock, so the list
                // cannot change mid-serialization. The last-used entry is serialized without
                // filtering.
                IEnumerable<SignInInfo> itemsToSave = _items.Where(item => _allowSavingFilter?.Invoke(item) ?? true);
                serializedCollection = _serializationService.SerializeObject(itemsToSave);
                serializedLatestSignIn = _serializationService.SerializeObject(_lastSignedInWith);
            }
            catch (Exception exception)
            {
                _logger.LogWarning(exception, "Unable to serialize sign in history");
            }

            // Storage is left untouched when serialization failed. Otherwise both keys are
            // written, and write errors are logged, not thrown.
            if (serializedCollection is not null)
            {
                try
                {
                    _persistentStorageService.WriteSetting(SignInHistoryKey, serializedCollection);
                    _persistentStorageService.WriteSetting(LastSignedInWithKey, serializedLatestSignIn);
                }
                catch (Exception e)
                {
                    _logger?.LogWarning(e, "Unable to save signin history to persistent storage");
                }
            }
        }
    }
}
