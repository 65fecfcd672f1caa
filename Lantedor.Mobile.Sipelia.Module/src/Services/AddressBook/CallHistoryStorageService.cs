/*
 * Persists the call history as one serialized string under a fixed key in persistent storage.
 * Reading falls back to an empty sorted set when nothing is stored, when deserialization throws,
 * or when it yields null, so callers always receive a set. Writing reports success as a bool
 * instead of throwing.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Services.AddressBook;

internal sealed class CallHistoryStorageService : ICallHistoryStorageService
{
    private readonly ISerializationService _serializationService;
    
    private readonly IPersistentStorageService _persistentStorageService;
    
    private readonly ILogger _logger;

    internal static readonly string PERSISTENT_STORAGE_KEY = "LANTEDOR_SIPELIA_CALL_HISTORY";
    
    public CallHistoryStorageService(ISerializationService serializationService, IPersistentStorageService persistentStorageService, ILogger<CallHistoryStorageService> logger)
    {
        _serializationService = serializationService;
        _persistentStorageService = persistentStorageService;
        _logger = logger;
    }

    public ISet<CallHistoryInfo> GetCallHistory()
    {
        // A missing or empty value is treated as having no history, not as an error.
        var serializedObject = _persistentStorageService.ReadSetting<string>(PERSISTENT_STORAGE_KEY);

        if (string.IsNullOrEmpty(serializedObject))
        {
            _logger.LogWarning($"No history could be read with the following key ({PERSISTENT_STORAGE_KEY})");
            return new SortedSet<CallHistoryInfo>();
        }

        try
        {
            // A null result from the deserializer is also replaced with an empty set.
            return _serializationService.DeserializeObject<SortedSet<CallHistoryInfo>>(serializedObject) ?? new SortedSet<CallHistoryInfo>();
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error when deserializing object of CallHistoryInfo");
            return new SortedSet<CallHistoryInfo>();
        }
    }

    public bool TryWriteHistory(ISet<CallHistoryInfo> history)
    {
        if (history == null)
        {
            _logger.LogWarning("Unable to write a null call history");
            return false;
        }

        try
        {
            // Serializes whatever set implementation is passed, but reading expects the text to
            // deserialize as a SortedSet.
            var serializeValue = _serializationService.SerializeObject(history);

            // A storage refusal returns false without an exception; true is returned only after
            // WriteSetting succeeds.
            if (!_persistentStorageService.WriteSetting(PERSISTENT_STORAGE_KEY, serializeValue))
            {
                _logger.LogWarning("Unable to write on persistent storage");
                return false;
            }

            return true;
        }
        catch (Exception exception)
        {
            // Exceptions from serialization or storage are logged and reported as false, so
            // callers only need to check the result.
            _logger.LogError(exception, "Exception when serializing history call");
            return false;
        }
    }
}
