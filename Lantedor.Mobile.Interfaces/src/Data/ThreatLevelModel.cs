/*
 * A bindable model of a threat level with an Id, a Name, a Color and an IsSelected flag. Instances
 * come either from Create, which copies an IThreatLevelEntity's id and name and parses its color
 * string, or from the shared None instance. Name and Color can change only inside the class, while
 * callers may set IsSelected.
 */
using System;
using Lantedor.Mobile.Core.Container;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Converters;

namespace Lantedor.Mobile.Interfaces.Data;

public sealed class ThreatLevelModel : BindableObject
{
    private readonly ILogger _logger;

    private ThreatLevelModel()
    {
        // Resolves the logger from InstanceResolver, so the container must be ready before any
        // instance is built, including the static None built during type initialization.
        _logger = InstanceResolver.Resolve<ILogger<ThreatLevelModel>>();
    }

    /// <summary>
    /// Red is the default color, and it stays when the entity has no color or its color fails to
    /// parse.
    /// </summary>
    public static readonly BindableProperty ColorProperty =
        BindableProperty.Create(nameof(Color), typeof(Color), typeof(ThreatLevelModel), Colors.Red);

    public Color Color
    {
        get
        {
            return (Color)GetValue(ColorProperty);
        }
        private set
        {
            SetValue(ColorProperty, value);
        }
    }

    public Guid Id { get; private set; }

    public static readonly BindableProperty IsSelectedProperty =
        BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(ThreatLevelModel), false);

    public bool IsSelected
    {
        get
        {
            return (bool)GetValue(IsSelectedProperty);
        }
        set
        {
            SetValue(IsSelectedProperty, value);
        }
    }

    public static readonly BindableProperty NameProperty =
        BindableProperty.Create(nameof(Name), typeof(string), typeof(ThreatLevelModel), "None");

    public string Name
    {
        get
        {
            return (string)GetValue(NameProperty);
        }
        private set
        {
            SetValue(NameProperty, value);
        }
    }

    /// <summary>
    /// Has an empty Id, the default Name "None" and the default red color.
    /// </summary>
    public static readonly ThreatLevelModel None = new ThreatLevelModel();

    public static ThreatLevelModel Create(IThreatLevelEntity threatLevel)
    {
        // A null entity gives null, not None.
        if (threatLevel is null)
        {
            return null;
        }

        // The object initializer can use the private setters because it runs inside the class.
        var model = new ThreatLevelModel {Id = threatLevel.Id, Name = threatLevel.Name};
        model.SetColor(threatLevel.Color);
        return model;
    }

    public override string ToString() => $"ThreatLevel: {Name} ({Id})";

    private void SetColor(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            try
            {
                // Parses with the MAUI color converter using the invariant culture.
                Color = (Color)new ColorTypeConverter().ConvertFromInvariantString(value);
            }
            catch (Exception exception)
            {
                // A parse failure is logged and leaves the color unchanged, which for a new model
                // is red.
                _logger.LogError(exception, "The string {ColorString} couldn't be parsed", value);
            }
        }
    }
}
