namespace Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols
{
    /// <summary>
    /// Tells which build symbols (DEBUG, RELEASE, HORIZON...) the application was built with.
    /// </summary>
    public interface IPreProcessorSymbolService
    {
        /// <summary>
        /// Whether <paramref name="symbol"/> is defined.
        /// </summary>
        bool IsDefined(string symbol);
    }
}
