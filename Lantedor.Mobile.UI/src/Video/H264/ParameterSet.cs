using System;

namespace Lantedor.Mobile.UI.Video.H264;

/// <summary>
/// Base for H.264 parameter-set parsers. Each subclass parses its fields in UpdateContent.
/// </summary>
internal abstract class ParameterSet
{
    private byte[]? _validPayload;

    public bool IsValid { get; private set; }

    protected abstract bool UpdateContent(RawByteSequencePayload rbsp);

    /// <summary>
    /// Validates the specified payload.
    /// </summary>
    /// <param name="payload">The payload.</param>
    /// <param name="size">The size.</param>
    /// <param name="offset">The offset.</param>
    /// <returns>Whether validation succeed</returns>
    public bool Validate(IBuffer payload, int size, int offset)
    {
        // The offset is relative to the buffer's own DataOffset.
        return Validate(payload.Data, size, payload.DataOffset + offset);
    }

    /// <summary>
    /// Validates the specified payload.
    /// </summary>
    /// <param name="payload">The payload.</param>
    /// <param name="size">The size.</param>
    /// <param name="offset">The offset.</param>
    /// <returns>Whether validation succeed</returns>
    public bool Validate(byte[] payload, int size, int offset)
    {
        _validPayload = payload;
        bool valid = false;
        try
        {
            var rbsp = new RawByteSequencePayload(payload, size, offset);
            valid = UpdateContent(rbsp);
        }
        catch (ArgumentOutOfRangeException)
        {
            valid = false;
        }
        finally
        {
            // Clearing this after a failure means later TraceInvalidPayload calls write nothing.
            if (!valid)
                _validPayload = null;
        }
        IsValid = valid;
        return valid;
    }
    
    /// <summary>
    /// Traces the invalid payload.
    /// </summary>
    /// <param name="message">The message.</param>
    protected void TraceInvalidPayload(string message)
    {
        if (_validPayload == null) return;
        Console.WriteLine("Invalid payload: " + message);
    }

    /// <summary>
    /// Validates a scaling list.
    /// </summary>
    /// <param name="rbsp">Data Payload in HRD</param>
    /// <param name="listSize">Size of the list</param>
    /// <returns>True if scaling list is valid, otherwise false</returns>
    protected bool ValidateScalingList(RawByteSequencePayload rbsp, int listSize)
    {
        // Scaling lists start from a previous value of 8.
        var lastScale = 8;

        for (int i = 0; i < listSize; ++i)
        {
            var delta = rbsp.GetSignedExpGolombNumber();

            // Value of delta must be in range -128 to 127.
            if (delta < -128 || delta > 127)
            {
                TraceInvalidPayload("error while parsing scaling list");
                return false;
            }

            // Adding 256 before the modulo keeps the result non-negative. For example, with last=8
            // and delta=-10, (8-10+256)%256 = 254.
            var nextScale = ((lastScale + delta + 256) % 256);
            // A zero next value ends the list early and selects the default list. The deltas that
            // remain are not read.
            if (nextScale == 0)
            {
                // Use default scaling list.
                break;
            }

            lastScale = nextScale;
        }

        return true;
    }
}
