/*
 * Wraps a DatumFieldValue for data binding and exposes its header, its field type and a Value. For
 * entity fields, Value is the entity; for other fields, it is an ImageSource. When the image is
 * not loaded yet, the constructor sets IsLoading and waits for the field's Loaded event. It then
 * fills Value on the main thread and raises its own Loaded event.
 */
using System;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Plugins.Correlation.DatumVisualization;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Interfaces.Data;

public sealed class FieldValue : Bindable
{
    private object _value;
    private bool _isLoading;

    public FieldType FieldType { get; }

    public string Header { get; private set; }

    public DatumFieldValue DatumFieldValue { get; }

    public bool IsLoading
    {
        get
        {
            return _isLoading;
        }
        set
        {
            SetProperty(ref _isLoading, value);
        }
    }

    public event EventHandler Loaded;

    public object Value
    {
        get
        {
            return _value;
        }
        set
        {
            SetProperty(ref _value, value);
        }
    }

    public FieldValue(DatumFieldValue fieldValue)
    {
        DatumFieldValue = fieldValue;
        FieldType       = fieldValue.FieldType;
        Header          = fieldValue.Display;

        // Entity fields skip loading: Value is set at once and IsLoading stays false.
        if (fieldValue is DatumEntityField datumEntityField)
        {
            Value = datumEntityField.Entity;
        }
        else
        {
            if (fieldValue.IsLoaded)
            {
                // An already loaded non-entity field is read as an ImageSource right away.
                Value = fieldValue.GetValue<ImageSource>();
            }
            else
            {
                // IsLoading is set before subscribing, so the loading state stays visible until
                // the handler runs.
                IsLoading             = true;
                fieldValue.Loaded += OnFieldValueLoaded;
            }
        }
    }

    public void LocalizeHeader(string header)
    {
        // Header has a private setter and is assigned directly, not through SetProperty.
        Header = header;
    }

    public override string ToString() => GetType().Name + " : " + Header;

    private void OnFieldValueLoaded(object sender, EventArgs e)
    {
        // Updates the bound properties on the main thread, whatever thread raised the field's
        // event. Loaded is raised last, so its listeners already see IsLoading as false and the
        // new Value.
        Device.BeginInvokeOnMainThread(() =>
                          {
                              IsLoading = false;
                              Value     = DatumFieldValue.GetValue<ImageSource>();

                              Loaded?.Invoke(this, EventArgs.Empty);
                          });
    }
}
