/*
 * Declares a content view whose bindable properties carry a persona's picture, name, badge,
 * banner, image opacity and viewing mode, so that XAML or a view model can bind to them. Each CLR
 * property is a thin wrapper that reads and writes its backing BindableProperty through GetValue
 * and SetValue. The bindable property system is therefore the single store, and change
 * notifications come from it. The constructor only loads the XAML-defined content.
 */
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls.Converters;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;


namespace Lantedor.Mobile.Windows.Controls.Controls;

public partial class PersonaView : ContentView
{

    /// <summary>
    /// Every property here is created with a TwoWay default binding mode, so a binding that omits a
    /// mode also writes changes made on the control back to its source.
    /// </summary>
    public static BindableProperty PictureProperty = BindableProperty.Create("Picture", typeof(string), typeof(PersonaView), null, BindingMode.TwoWay);

    public static readonly BindableProperty NameProperty = BindableProperty.Create("Name", typeof(string), typeof(PersonaView), null, BindingMode.TwoWay);

    /// <summary>
    /// Defaults to false, so the badge flag is off until a caller sets it.
    /// </summary>
    public static readonly BindableProperty IsBadgeVisibleProperty = BindableProperty.Create("IsBadgeVisible", typeof(bool), typeof(PersonaView), false, BindingMode.TwoWay);

    public static readonly BindableProperty BadgeImageSourceProperty = BindableProperty.Create("BadgeImageSource", typeof(ImageSource), typeof(PersonaView), null, BindingMode.TwoWay);

    public static readonly BindableProperty BannerTextProperty = BindableProperty.Create("BannerText", typeof(string), typeof(PersonaView), null, BindingMode.TwoWay);

    /// <summary>
    /// No default colour is given, so the getter returns null until a value is set, and consumers
    /// of BannerColor must allow for null.
    /// </summary>
    public static readonly BindableProperty BannerColorProperty = BindableProperty.Create("BannerColor", typeof(Color), typeof(PersonaView), null, BindingMode.TwoWay);

    public static readonly BindableProperty IsBannerVisibleProperty = BindableProperty.Create("IsBannerVisible", typeof(bool), typeof(PersonaView), false, BindingMode.TwoWay);

    /// <summary>
    /// The default is written as the double 1.0 (fully opaque) because BindableProperty.Create
    /// rejects a default whose type does not match the declared type; an int 1 would fail.
    /// </summary>
    public static readonly BindableProperty ImageOpacityProperty = BindableProperty.Create("ImageOpacity", typeof(double), typeof(PersonaView), 1.0, BindingMode.TwoWay);

    /// <summary>
    /// A newly created view reports List as its viewing mode until a binding or setter changes it.
    /// </summary>
    public static readonly BindableProperty ViewingModeProperty = BindableProperty.Create("ViewingMode", typeof(CollectionViewingMode), typeof(PersonaView), CollectionViewingMode.List, BindingMode.TwoWay);

    public string Picture
    {
        get
        {
            return (string)GetValue(PictureProperty);
        }
        set
        {
            SetValue(PictureProperty, value);
        }
    }

    public string Name
    {
        get
        {
            return (string)GetValue(NameProperty);
        }
        set
        {
            SetValue(NameProperty, value);
        }
    }

    public ImageSource BadgeImageSource
    {
        get
        {
            return (ImageSource)GetValue(BadgeImageSourceProperty);
        }
        set
        {
            SetValue(BadgeImageSourceProperty, value);
        }
    }

    public bool IsBadgeVisible
    {
        get
        {
            // The unboxing cast cannot see null here, because the property was registered with the
            // non-null default false.
            return (bool)GetValue(IsBadgeVisibleProperty);
        }
        set
        {
            SetValue(IsBadgeVisibleProperty, value);
        }
    }

    public string BannerText
    {
        get
        {
            return (string)GetValue(BannerTextProperty);
        }
        set
    {
            SetValue(BannerTextProperty, value);
        }
    }

    public Color BannerColor
    {
        get
        {
            return (Color)GetValue(BannerColorProperty);
        }
        set
        {
            SetValue(BannerColorProperty, value);
        }
    }

    public bool IsBannerVisible
    {
        get
        {
            return (bool)GetValue(IsBannerVisibleProperty);
        }
        set
        {
            SetValue(IsBannerVisibleProperty, value);
        }
    }

    public double ImageOpacity
    {
        get
        {
            return (double)GetValue(ImageOpacityProperty);
        }
        set
        {
            SetValue(ImageOpacityProperty, value);
        }
    }

    public CollectionViewingMode ViewingMode
    {
        get
        {
            return (CollectionViewingMode)GetValue(ViewingModeProperty);
        }
        set
        {
            SetValue(ViewingModeProperty, value);
        }
    }

    public PersonaView()
    {
        // Builds the element tree declared in the paired XAML, so named child elements exist only
        // after this call.
        InitializeComponent();
    }
}
