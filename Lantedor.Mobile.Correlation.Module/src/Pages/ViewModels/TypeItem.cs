using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Correlation.Pages.ViewModels;

/// <summary>
/// One kind of related data of a datum: its icon, its name and how many datums of it were found.
/// </summary>
public sealed class TypeItem
{
    public TypeItem(DatumTypeKey key, string name, ImageSource icon, IList<IDatum> datums)
    {
        Key = key;
        Name = name;
        Icon = icon;
        Datums = datums;
    }

    public DatumTypeKey Key { get; }

    public string Name { get; }

    public ImageSource Icon { get; }

    public IList<IDatum> Datums { get; }

    public string CountText => $"({Datums.Count})";
}
