/*
 * Exception that records which peripheral a call failure concerns, set through the constructor.
 */
namespace Lantedor.Mobile.Sipelia.Services.Calls;

public sealed class SpecificPeripheralException : Exception
{
    public PeripheralType Peripheral { get; init; }

    public SpecificPeripheralException(
        string message,
        PeripheralType peripheral)
        : base(message)
    {
        Peripheral = peripheral;
    }
}
