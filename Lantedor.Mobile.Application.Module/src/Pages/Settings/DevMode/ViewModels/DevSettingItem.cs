using System;

using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.Application.Pages.Settings.DevMode.ViewModels
{
    /// <summary>
    /// This class describes the model used to keep track of the data to display in a row of the UWP's setting page (Simple values to change, mostly for debugging purpose)
    /// </summary>
    /// <seealso cref="Lantedor.Mobile.Core.Mvvm.Bindable" />
    /// <seealso cref="System.IDisposable" />
    public sealed class DevSettingItem : Bindable, IDisposable
    {
        private readonly Setting _internalSetting;
        /// <summary>
        /// Nullable so Dispose can drop the callback; after that, edits only update the shown
        /// value.
        /// </summary>
        private Action<object?>? _onValueSet;
        private object? _value;

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <value>The label.</value>
        public string Label => _internalSetting.Name;

        /// <summary>
        /// Gets the type of the value.
        /// </summary>
        /// <value>The type of the value.</value>
        public Type ValueType => _internalSetting.ValueType;

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public object? Value
        {
            get => _value;
            // The callback only runs when the value actually changes.
            set => SetProperty(ref _value, value, () =>
            {
                // A null value throws here, so bindings must never set Value to null.
                var valueType = value!.GetType();
                var valueToDispatch = value;

                if (valueType != ValueType)
                {
                    // Text from an editor is parsed to the setting's type; if parsing fails, the
                    // raw string is passed on. For example "42" for an int setting is sent as 42.
                    if (valueType == typeof(string) && ValueType.TryParse((string)value, out var parsedValue))
                    {
                        valueToDispatch = parsedValue;
                    }
                }

                _onValueSet?.Invoke(valueToDispatch);
            });
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevSettingItem" /> class.
        /// </summary>
        /// <param name="associatedSetting">The associated setting.</param>
        /// <param name="value">The value.</param>
        /// <param name="onValueSet">The action called when the value is set.</param>
        public DevSettingItem(Setting associatedSetting, object? value, Action<object?> onValueSet)
        {
            _internalSetting = associatedSetting;
            _value = value;
            _onValueSet = onValueSet;
        }

        /// <summary>
        /// Restores the default value.
        /// </summary>
        public void RestoreDefaultValue()
        {
            // Sets the field directly to skip the callback, then raises the change by hand so the
            // view refreshes.
            _value = _internalSetting.DefaultValueAsObject;
            RaisePropertyChanged(nameof(Value));
        }

        #region Implementation of IDisposable
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            _onValueSet = null;
        }
        #endregion
    }
}
