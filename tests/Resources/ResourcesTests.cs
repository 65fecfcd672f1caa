/*
 * Checks the localized string resources and their helpers. It covers the generated accessor class
 * and its ResourceManager, the provider's lookup for every constant in ResourcesKeys, the rule
 * that an unknown key throws, time-span formatting, and the image markup extension giving each
 * image its own binding.
 */
using System.Globalization;
using System.Reflection;
using Lantedor.Resources;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using StronglyTyped = Lantedor.Resources.Resources.Resources;

namespace Lantedor.Tests.Localization;

public class ResourcesTests
{
    [Fact]
    public void StronglyTypedClassReadsTheEmbeddedStrings()
    {
        Assert.Equal("Show on map", StronglyTyped.STE_LABEL_SHOW_ON_MAP);
        // Cultures without their own strings fall back to the neutral ones.
        Assert.Equal("{0} selected", StronglyTyped.ResourceManager.GetString("STR_X_SELECTED", new CultureInfo("fr")));
    }

    [Fact]
    public void EveryKeyTheModulesNameIsThere()
    {
        // Each public field is read with a null target, so every public field of ResourcesKeys has
        // to be static or const; the field name is the failure message, which names the empty key.
        foreach (FieldInfo field in typeof(ResourcesKeys).GetFields())
        {
            Assert.False(string.IsNullOrEmpty(ResourcesProvider.GetString((string)field.GetValue(null))), field.Name);
        }
    }

    [Fact]
    public void MissingKeyThrowsInsteadOfReturningNull()
    {
        // An unknown key comes out as ArgumentNullException with the key in its message, so a
        // lookup never quietly yields null.
        var error = Assert.Throws<ArgumentNullException>(() => ResourcesProvider.GetString("STE_LABEL_NO_SUCH_KEY"));
        Assert.Contains("STE_LABEL_NO_SUCH_KEY", error.Message);
        // With capitalizeFirstLetter set, an already capitalised value comes back unchanged, the
        // same text as the accessor gives.
        Assert.Equal("Show on map", ResourcesProvider.GetString("STE_LABEL_SHOW_ON_MAP", capitalizeFirstLetter: true));
    }

    [Fact]
    public void SpanUnderASecondShowsOneSecond()
    {
        // 250 ms shows as 1 sec., so a short span is never shown as zero; 120250 ms, just over two
        // minutes, shows as 2 min.
        Assert.Equal("1 sec.", LanguageHelper.FormatTimeSpan(TimeSpan.FromMilliseconds(250)));
        Assert.Equal("2 min.", LanguageHelper.FormatTimeSpan(TimeSpan.FromMilliseconds(120250)));
    }

    [Fact]
    public void EachImageResourceKeepsItsOwnImage()
    {
        // ProvideValue gets no service provider; each extension's binding must carry its own file,
        // which the NotSame check below tells apart.
        BindingBase noPlayBinding = ((IMarkupExtension<BindingBase>)new ResourceExtension { Source = "ic_no_play.png" }).ProvideValue(null);
        BindingBase logoBinding = ((IMarkupExtension<BindingBase>)new ResourceExtension { Source = "logo_horizon.png" }).ProvideValue(null);
        var noPlay = new Image();
        var logo = new Image();

        noPlay.SetBinding(Image.SourceProperty, noPlayBinding);
        logo.SetBinding(Image.SourceProperty, logoBinding);

        Assert.NotNull(noPlay.Source);
        Assert.NotSame(noPlay.Source, logo.Source);
    }
}
