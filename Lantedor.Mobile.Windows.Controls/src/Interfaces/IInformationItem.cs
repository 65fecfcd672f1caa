/*
 * A display name and text value pair that can be compared for equality with other items.
 */
namespace Lantedor.Mobile.Windows.Controls.Interfaces;

public interface IInformationItem : IEquatable<IInformationItem>
{
    string DisplayName { get; }
    string Value { get; }
}
