/*
 * Static accessor helpers that let the page's view read and write properties on a
 * ReadDetailsPageViewModel without reflection. Each property path gets up to three members: a
 * getter that returns the value with a hasValue flag, a setter that writes only when every object
 * along the path exists, and a source method that returns the object owning the property. Paths go
 * one level deep (x.Title) or two levels through PlateRead (x.PlateRead.Address). A null link
 * never throws in the getters or setters. It yields a default value with hasValue false, or a
 * write that does nothing. The members share no state.
 */
using System;
using System.Collections.Generic;
using Lantedor.Mobile.AutoVu.Pages.ViewModels;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Windows.Controls;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.AutoVu.Pages.Views;

/// <summary>
/// Read details page.
/// </summary>
public partial class ReadDetailsPage : ContentPage
{

    /// <summary>
    /// The { } pattern matches any non-null view model. For a live x, the result is (x.Title, true)
    /// even when Title is null. For a null x, the discard arm gives (null, false), so callers can
    /// tell "no source" apart from "property is null".
    /// </summary>
    private static (string Title, bool hasValue) GetTitle(ReadDetailsPageViewModel x)
    {
        // The switch expression keeps null checking inside pattern matching, so no member access
        // happens on a null x.
        return x switch
        {
            { } => (x.Title, true),
            _ => default((string, bool))
        };
    }

    /// <summary>
    /// The setter writes x.Title only when x is non-null. For a null x it does nothing and raises
    /// no exception.
    /// </summary>
    private static void SetTitle(ReadDetailsPageViewModel x, string value)
    {
        // Each switch arm must produce a value, so the assignment expression's result (the
        // assigned string) is discarded. The default arm exists only to give the expression a
        // result when x is null.
        _ = x switch
        {
            { } => (x.Title = value),
            _ => default(string)
        };
    }

    /// <summary>
    /// Returns the view model itself, the object that owns Title. It is not the property value, and
    /// it is null when x is null.
    /// </summary>
    private static object GetTitleSource(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Follows the same pattern as GetTitle: for a non-null x it yields (x.AddToHotListCommand,
    /// true); for a null x it yields (null, false).
    /// </summary>
    private static (IActionCommand AddToHotListCommand, bool hasValue) GetAddToHotListCommand(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { } => (x.AddToHotListCommand, true),
            _ => default((IActionCommand, bool))
        };
    }

    private static void SetAddToHotListCommand(ReadDetailsPageViewModel x, IActionCommand value)
    {
        _ = x switch
        {
            { } => (x.AddToHotListCommand = value),
            _ => default(IActionCommand)
        };
    }

    private static object GetAddToHotListCommandSource(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Returns the generic command that takes a string argument. The tuple pairs it with true only
    /// when x is non-null.
    /// </summary>
    private static (IActionCommand<string> ShowFullImageCommand, bool hasValue) GetShowFullImageCommand(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { } => (x.ShowFullImageCommand, true),
            _ => default((IActionCommand<string>, bool))
        };
    }

    private static void SetShowFullImageCommand(ReadDetailsPageViewModel x, IActionCommand<string> value)
    {
        _ = x switch
        {
            { } => (x.ShowFullImageCommand = value),
            _ => default(IActionCommand<string>)
        };
    }

    private static object GetShowFullImageCommandSource(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Reads ContextImage with the same null rule. GetContextImage2, 3 and 4 below repeat this body
    /// exactly and read the same property, so each numbered variant returns identical results for
    /// the same x.
    /// </summary>
    private static (ImageSource ContextImage, bool hasValue) GetContextImage(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { } => (x.ContextImage, true),
            _ => default((ImageSource, bool))
        };
    }

    private static void SetContextImage(ReadDetailsPageViewModel x, ImageSource value)
    {
        _ = x switch
        {
            { } => (x.ContextImage = value),
            _ => default(ImageSource)
        };
    }

    private static object GetContextImageSource(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Second accessor set for ContextImage; behaves exactly like GetContextImage.
    /// </summary>
    private static (ImageSource ContextImage, bool hasValue) GetContextImage2(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { } => (x.ContextImage, true),
            _ => default((ImageSource, bool))
        };
    }

    private static void SetContextImage2(ReadDetailsPageViewModel x, ImageSource value)
    {
        _ = x switch
        {
            { } => (x.ContextImage = value),
            _ => default(ImageSource)
        };
    }

    private static object GetContextImageSource2(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Third accessor set for ContextImage, with the same body and null handling.
    /// </summary>
    private static (ImageSource ContextImage, bool hasValue) GetContextImage3(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { } => (x.ContextImage, true),
            _ => default((ImageSource, bool))
        };
    }

    private static void SetContextImage3(ReadDetailsPageViewModel x, ImageSource value)
    {
        _ = x switch
        {
            { } => (x.ContextImage = value),
            _ => default(ImageSource)
        };
    }

    private static object GetContextImageSource3(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Fourth accessor set for ContextImage. All four setters write the same x.ContextImage.
    /// </summary>
    private static (ImageSource ContextImage, bool hasValue) GetContextImage4(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { } => (x.ContextImage, true),
            _ => default((ImageSource, bool))
        };
    }

    private static void SetContextImage4(ReadDetailsPageViewModel x, ImageSource value)
    {
        _ = x switch
        {
            { } => (x.ContextImage = value),
            _ => default(ImageSource)
        };
    }

    private static object GetContextImageSource4(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Second accessor set for ShowFullImageCommand, identical to GetShowFullImageCommand.
    /// </summary>
    private static (IActionCommand<string> ShowFullImageCommand, bool hasValue) GetShowFullImageCommand2(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { } => (x.ShowFullImageCommand, true),
            _ => default((IActionCommand<string>, bool))
        };
    }

    private static void SetShowFullImageCommand2(ReadDetailsPageViewModel x, IActionCommand<string> value)
    {
        _ = x switch
        {
            { } => (x.ShowFullImageCommand = value),
            _ => default(IActionCommand<string>)
        };
    }

    private static object GetShowFullImageCommandSource2(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Reads PlateImage, kept separate from ContextImage. GetPlateImage2 through GetPlateImage4
    /// repeat this body for the same property.
    /// </summary>
    private static (ImageSource PlateImage, bool hasValue) GetPlateImage(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { } => (x.PlateImage, true),
            _ => default((ImageSource, bool))
        };
    }

    private static void SetPlateImage(ReadDetailsPageViewModel x, ImageSource value)
    {
        _ = x switch
        {
            { } => (x.PlateImage = value),
            _ => default(ImageSource)
        };
    }

    private static object GetPlateImageSource(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Same as GetPlateImage: (x.PlateImage, true) for a non-null x, otherwise (null, false).
    /// </summary>
    private static (ImageSource PlateImage, bool hasValue) GetPlateImage2(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { } => (x.PlateImage, true),
            _ => default((ImageSource, bool))
        };
    }

    private static void SetPlateImage2(ReadDetailsPageViewModel x, ImageSource value)
    {
        _ = x switch
        {
            { } => (x.PlateImage = value),
            _ => default(ImageSource)
        };
    }

    private static object GetPlateImageSource2(ReadDetailsPageViewModel x)
    {
        return x;
    }

    private static (ImageSource PlateImage, bool hasValue) GetPlateImage3(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { } => (x.PlateImage, true),
            _ => default((ImageSource, bool))
        };
    }

    private static void SetPlateImage3(ReadDetailsPageViewModel x, ImageSource value)
    {
        _ = x switch
        {
            { } => (x.PlateImage = value),
            _ => default(ImageSource)
        };
    }

    private static object GetPlateImageSource3(ReadDetailsPageViewModel x)
    {
        return x;
    }

    private static (ImageSource PlateImage, bool hasValue) GetPlateImage4(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { } => (x.PlateImage, true),
            _ => default((ImageSource, bool))
        };
    }

    private static void SetPlateImage4(ReadDetailsPageViewModel x, ImageSource value)
    {
        _ = x switch
        {
            { } => (x.PlateImage = value),
            _ => default(ImageSource)
        };
    }

    private static object GetPlateImageSource4(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Reads UnitName: (x.UnitName, true) when x exists, (null, false) when it does not.
    /// </summary>
    private static (string UnitName, bool hasValue) GetUnitName(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { } => (x.UnitName, true),
            _ => default((string, bool))
        };
    }

    private static void SetUnitName(ReadDetailsPageViewModel x, string value)
    {
        _ = x switch
        {
            { } => (x.UnitName = value),
            _ => default(string)
        };
    }

    private static object GetUnitNameSource(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Reads PatrollerName. GetPatrollerName2 below has the same body and result.
    /// </summary>
    private static (string PatrollerName, bool hasValue) GetPatrollerName(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { } => (x.PatrollerName, true),
            _ => default((string, bool))
        };
    }

    private static void SetPatrollerName(ReadDetailsPageViewModel x, string value)
    {
        _ = x switch
        {
            { } => (x.PatrollerName = value),
            _ => default(string)
        };
    }

    private static object GetPatrollerNameSource(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Second accessor set for PatrollerName, identical to the first.
    /// </summary>
    private static (string PatrollerName, bool hasValue) GetPatrollerName2(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { } => (x.PatrollerName, true),
            _ => default((string, bool))
        };
    }

    private static void SetPatrollerName2(ReadDetailsPageViewModel x, string value)
    {
        _ = x switch
        {
            { } => (x.PatrollerName = value),
            _ => default(string)
        };
    }

    private static object GetPatrollerNameSource2(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Two-level path. The property pattern matches only when x is non-null and x.PlateRead is
    /// non-null, binding the latter to plateRead. If x is non-null but PlateRead is null, the
    /// result is (null, false), not an exception. This path has a getter and two source methods but
    /// no setter, so it can be read and never written through these helpers.
    /// </summary>
    private static (string PlateText, bool hasValue) GetPlateText(ReadDetailsPageViewModel x)
    {
        // A null x also falls to the default arm, because a property pattern never matches null.
        return x switch
        {
            { PlateRead: { } plateRead } => (plateRead.PlateText, true),
            _ => default((string, bool))
        };
    }

    /// <summary>
    /// First link of the PlateText path: returns the view model, which holds PlateRead.
    /// </summary>
    private static object GetPlateTextSource(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Second link of the path: returns the PlateRead object that owns PlateText. Unlike the
    /// getters, it reads x.PlateRead with no null check, so x must be non-null here. It returns
    /// null when PlateRead is null.
    /// </summary>
    private static object GetPlateTextPlateReadSource(ReadDetailsPageViewModel x)
    {
        return x.PlateRead;
    }

    /// <summary>
    /// Reads GoToCommand with the single-level null rule used by the other command accessors.
    /// </summary>
    private static (IActionCommand GoToCommand, bool hasValue) GetGoToCommand(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { } => (x.GoToCommand, true),
            _ => default((IActionCommand, bool))
        };
    }

    private static void SetGoToCommand(ReadDetailsPageViewModel x, IActionCommand value)
    {
        _ = x switch
        {
            { } => (x.GoToCommand = value),
            _ => default(IActionCommand)
        };
    }

    private static object GetGoToCommandSource(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Reads x.PlateRead.Address. For example, with a live view model whose PlateRead is null, the
    /// result is (null, false).
    /// </summary>
    private static (string Address, bool hasValue) GetAddress(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { PlateRead: { } plateRead } => (plateRead.Address, true),
            _ => default((string, bool))
        };
    }

    /// <summary>
    /// Writes Address only when both x and x.PlateRead exist. With PlateRead null, the value is
    /// dropped silently.
    /// </summary>
    private static void SetAddress(ReadDetailsPageViewModel x, string value)
    {
        // The bound variable v is the non-null PlateRead, so the assignment cannot dereference
        // null.
        _ = x switch
        {
            { PlateRead: { } v } => (v.Address = value),
            _ => default(string)
        };
    }

    private static object GetAddressSource(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Returns the PlateRead instance that owns Address. It dereferences x without a check, so it
    /// has the same precondition as GetPlateTextPlateReadSource.
    /// </summary>
    private static object GetAddressPlateReadSource(ReadDetailsPageViewModel x)
    {
        return x.PlateRead;
    }

    /// <summary>
    /// Timestamp is a DateTime value type, so the failure result carries default(DateTime) rather
    /// than null. Only the false hasValue flag marks a missing PlateRead; the default timestamp
    /// alone does not.
    /// </summary>
    private static (DateTime Timestamp, bool hasValue) GetTimestamp(ReadDetailsPageViewModel x)
    {
        // Reaching the default arm means either x or x.PlateRead is null; the tuple does not say
        // which.
        return x switch
        {
            { PlateRead: { } plateRead } => (plateRead.Timestamp, true),
            _ => default((DateTime, bool))
        };
    }

    /// <summary>
    /// Assigns the timestamp through the matched PlateRead. For a null view model or a null
    /// PlateRead, nothing is written.
    /// </summary>
    private static void SetTimestamp(ReadDetailsPageViewModel x, DateTime value)
    {
        _ = x switch
        {
            { PlateRead: { } v } => (v.Timestamp = value),
            _ => default(DateTime)
        };
    }

    private static object GetTimestampSource(ReadDetailsPageViewModel x)
    {
        return x;
    }

    /// <summary>
    /// Returns the PlateRead that owns Timestamp. It requires a non-null x, as the other PlateRead
    /// source methods do.
    /// </summary>
    private static object GetTimestampPlateReadSource(ReadDetailsPageViewModel x)
    {
        return x.PlateRead;
    }

    /// <summary>
    /// Returns the attribute row list reference held by the view model, paired with true whenever x
    /// is non-null.
    /// </summary>
    private static (IList<ISectionRow> Attributes, bool hasValue) GetAttributes(ReadDetailsPageViewModel x)
    {
        return x switch
        {
            { } => (x.Attributes, true),
            _ => default((IList<ISectionRow>, bool))
        };
    }

    /// <summary>
    /// Replaces the whole Attributes list on the view model. It does not add rows to the existing
    /// list.
    /// </summary>
    private static void SetAttributes(ReadDetailsPageViewModel x, IList<ISectionRow> value)
    {
        _ = x switch
        {
            { } => (x.Attributes = value),
            _ => default(IList<ISectionRow>)
        };
    }

    /// <summary>
    /// Returns the view model that owns Attributes.
    /// </summary>
    private static object GetAttributesSource(ReadDetailsPageViewModel x)
    {
        return x;
    }
}
