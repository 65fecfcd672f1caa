/*
 * Returns the full call history as a set and passes a set of CallHistoryInfo to each change
 * handler.
 */
using Lantedor.Mobile.Sipelia.Data.Domain;

using System.Collections.Generic;

namespace Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;

public interface ICallHistoryService
{
    ISet<CallHistoryInfo> GetAllCallHistory();

    event CallHistoryChangedHandler CallHistoryChanged;
}
