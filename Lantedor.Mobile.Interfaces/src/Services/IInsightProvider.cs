/*
 * Contract for a named category of insights returned as read-only string key-value pairs.
 */
namespace Lantedor.Mobile.Interfaces.Services;
public interface IInsightProvider
{
    string Category { get; }
    Task<IReadOnlyDictionary<string, string>> GetInsightsAsync();
}
