/*
 * Turns a call's state into the control that shows it, keeping the last result in _currentUi so a
 * null call or an unhandled state returns the control already shown. Each new control is bound to
 * the CallContentViewModel property of Parent; with no Parent the binding passed is null. Only
 * ringing-type states reuse an existing control; ongoing, ended and held states build a fresh one
 * on every conversion.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Pages.Views;
using System;

namespace Lantedor.Mobile.Sipelia.Converters
{
    public sealed class CallInfoToViewConverter : ValueConverter<CallInfo, Microsoft.Maui.Controls.View>
    {
        private Microsoft.Maui.Controls.View? _currentUi;

        public object? Parent { get; set; }

        private ViewModelBinding? GetViewModelBinding()
        {
            return Parent != null ? new ViewModelBinding { PropertyName = "CallContentViewModel", BindingContext = Parent } : null;
        }

        public override Microsoft.Maui.Controls.View? Convert(CallInfo callInfo)
        {
            if (callInfo == null)
            {
                return _currentUi;
            }

            // Connecting, Ringing and Setup share one instance, e.g. Connecting then Ringing
            // returns the control made for Connecting without rebinding it.
            _currentUi = callInfo.State switch
            {
                CallState.Connecting or CallState.Ringing or CallState.Setup => _currentUi is CallRingingControl ? _currentUi : CreateAndConfigureCallContent(() => new CallRingingControl()),
                CallState.Ongoing => CreateAndConfigureCallContent(() => new CallOngoingControl()),
                CallState.Ended or CallState.Error or CallState.Rejected => CreateAndConfigureCallContent(() => new CallEndedControl()),
                CallState.LocallyHeld or CallState.RemotelyHeld or CallState.MutuallyHeld => CreateAndConfigureCallContent(() => new CallOnHoldControl()),
                _ => _currentUi,
            };

            return _currentUi;
        }


        private Microsoft.Maui.Controls.View CreateAndConfigureCallContent(Func<Microsoft.Maui.Controls.View> controlCreator)
        {
            var control = controlCreator();
            control.SetViewModelBinding(GetViewModelBinding());
            return control;
        }
    }
}
