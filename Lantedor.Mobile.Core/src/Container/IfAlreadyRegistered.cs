namespace Lantedor.Mobile.Core.Container;

/// <summary>
/// What a registration does when the service already has one.
/// </summary>
public enum IfAlreadyRegistered
{
    /// <summary>
    /// The new registration takes the place of the previous one.
    /// </summary>
    Replace,

    /// <summary>
    /// The new registration is added next to the previous ones; a collection of the service gets
    /// every one of them.
    /// </summary>
    AppendNotKeyed,
}
