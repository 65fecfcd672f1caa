namespace Lantedor.Mobile.Core.Mvvm.Attributes
{
    /// <summary>
    /// Marks a command property whose command re-queries its can-execute by itself (its
    /// CanExecuteChanged is raised when the state it depends on changes), so the view does not have
    /// to refresh it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class NotifyCanExecuteChangedAttribute : Attribute
    {
    }
}
