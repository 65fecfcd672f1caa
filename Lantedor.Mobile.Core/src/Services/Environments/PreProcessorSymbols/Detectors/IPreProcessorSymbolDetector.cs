namespace Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols.Detectors
{
    /// <summary>
    /// Tells whether one build symbol is defined; the application registers one per symbol of its
    /// own.
    /// </summary>
    public interface IPreProcessorSymbolDetector
    {
        /// <summary>
        /// Gets the symbol.
        /// </summary>
        string Symbol { get; }

        /// <summary>
        /// Gets whether the symbol is defined.
        /// </summary>
        bool IsDefined { get; }
    }
}
