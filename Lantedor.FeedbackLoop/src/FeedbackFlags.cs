/*
 * Bit flags set per feedback; values combine with bitwise OR, and None is zero.
 */
namespace Lantedor.FeedbackLoop
{
    using System;

    [Flags]
    public enum FeedbackFlags
    {
        None = 0,
        CancelOnNewState = 0x1,
    }
}
