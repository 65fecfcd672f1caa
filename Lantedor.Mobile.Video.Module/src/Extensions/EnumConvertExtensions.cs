namespace Lantedor.Mobile.Video.Extensions;

/// <summary>
/// Converts between enumerations that name the same members.
/// </summary>
public static class EnumConvertExtensions
{
    /// <summary>
    /// The member of <typeparamref name="TTarget"/> with the name of <paramref name="value"/>;
    /// throws <see cref="ArgumentException"/> when <typeparamref name="TTarget"/> has no such member.
    /// </summary>
    public static TTarget Convert<TTarget>(this Enum value) where TTarget : struct, Enum
    {
        return Enum.Parse<TTarget>(value.ToString());
    }
}
