/*
 * Reads and writes the stored call history as a set; a write reports its success through a bool.
 */
using Lantedor.Mobile.Sipelia.Data.Domain;

using System.Collections.Generic;

namespace Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;

public interface ICallHistoryStorageService
{
    ISet<CallHistoryInfo> GetCallHistory();

    bool TryWriteHistory(ISet<CallHistoryInfo> history);
}
