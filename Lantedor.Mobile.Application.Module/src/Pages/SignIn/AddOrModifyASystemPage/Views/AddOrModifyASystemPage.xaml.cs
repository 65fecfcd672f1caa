/*
 * Code-behind for the page that adds or modifies a system, which moves keyboard focus to the right
 * entry and keeps a bindable flag saying whether the soft keyboard is showing. The constructor
 * takes the view model from the binding context and wires entry, page and view-model events. Focus
 * is chosen from the view model's Objective, its DirectoryToModify value and changes to its
 * OpenIdSignInOptions. The flag is recomputed on page resize on iOS and on username or password
 * focus changes on other platforms. Destroy detaches all of these handlers and drops the view
 * model.
 */
using System;
using System.ComponentModel;
using Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.ViewModels;
using Lantedor.Mobile.Application.Pages.SignIn.Enums;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.Views
{
    /// <summary>
    /// This is the page that is used for displaying the "Add or modify a system" page.
    /// </summary>
    public partial class AddOrModifyASystemPage : Microsoft.Maui.Controls.ContentPage, IDestructible
    {
        #region Fields

        private AddOrModifyASystemPageViewModel _pageViewModel;

        /// <summary>
        /// Backing store for the IsSoftInputShowing bindable property
        /// This is used as a workaround to address an issue on iOS where a 
        /// LineEntry inside a CollectionView does not work properly 
        /// with the SoftInput* extension methods
        /// Tracking bug: https://github.com/dotnet/maui/issues/16091
        /// </summary>
        public static readonly BindableProperty IsSoftInputShowingProperty = BindableProperty.Create(
            nameof(IsSoftInputShowing),
            typeof(bool),
            typeof(AddOrModifyASystemPage),
            default(bool));

        #endregion

        /// <summary>
        /// This is the constructor of the <see cref="AddOrModifyASystemPage" /> class.
        /// </summary>
        public AddOrModifyASystemPage()
        {
            // Mandatory call to build the UI.
            this.InitializeComponent();

            // The binding context must already be an AddOrModifyASystemPageViewModel once
            // InitializeComponent returns; any other non-null type makes this cast throw.
            this._pageViewModel = (AddOrModifyASystemPageViewModel)this.BindingContext;
            this._pageViewModel.PropertyChanged += this.OnOpenIdProvidersChanged;
            // SizeChanged serves as a loaded signal and can fire many times, so each handler
            // checks IsFocused before it calls Focus.
            this._passwordEntry.SizeChanged += this.OnPasswordLoaded;
            this._directoryEntry.SizeChanged += this.OnDirectoryLoaded;
            // Only one way of updating IsSoftInputShowing is wired per platform, depending on the
            // device OS.
            if (InstanceResolver.Resolve<IDeviceInfoService>().DeviceOS == DeviceOS.iOS)
            {
                this.SizeChanged += this.OnSizeChanged;
            }
            else
            {
                this._usernameEntry.Focused += this.UpdateIsSoftInputShowing;
                this._usernameEntry.Unfocused += this.UpdateIsSoftInputShowing;
                this._passwordEntry.Focused += this.UpdateIsSoftInputShowing;
                this._passwordEntry.Unfocused += this.UpdateIsSoftInputShowing;
            }
        }

        /// <summary>
        /// Bindable flag that is true while the username or password entry has the soft keyboard
        /// up.
        /// </summary>
        public bool IsSoftInputShowing
        {
            get => (bool)GetValue(IsSoftInputShowingProperty);
            set => SetValue(IsSoftInputShowingProperty, value);
        }

        /// <inheritdoc />
        public bool IsDestroyed { get; private set; }

        /// <inheritdoc />
        public void Destroy()
        {
            this.IsDestroyed = true;

            // Nulling the view model below lets a second Destroy call skip this unsubscribe
            // instead of throwing.
            if (this._pageViewModel is not null)
            {
                this._pageViewModel.PropertyChanged -= this.OnOpenIdProvidersChanged;
                this._pageViewModel = null;
            }

            this._directoryEntry.SizeChanged -= this.OnDirectoryLoaded;
            // Removing a handler that was never added, such as this one on non-iOS devices, does
            // nothing, so the whole list can be detached on every platform.
            this.SizeChanged -= this.OnSizeChanged;
            this._usernameEntry.Focused -= this.UpdateIsSoftInputShowing;
            this._usernameEntry.Unfocused -= this.UpdateIsSoftInputShowing;
            this._passwordEntry.SizeChanged -= this.OnPasswordLoaded;
            this._passwordEntry.Focused -= this.UpdateIsSoftInputShowing;
            this._passwordEntry.Unfocused -= this.UpdateIsSoftInputShowing;
        }

        private void UpdateIsSoftInputShowing(object sender, FocusEventArgs e)
        {
            // With the username entry focused this gives true; once both entries are unfocused it
            // gives false.
            this.IsSoftInputShowing = this._usernameEntry.IsFocused || this._passwordEntry.IsFocused;
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            this.IsSoftInputShowing = SoftInputExtensions.IsSoftInputShowing(this._usernameEntry) || SoftInputExtensions.IsSoftInputShowing(this._passwordEntry);
        }

        private void OnPasswordLoaded(object sender, EventArgs e)
        {
            // Only when refreshing sign-in info does the password entry take focus when it is laid
            // out.
            if (this.IsCurrentTaskEqual(AddOrModifyASystemObjective.RefreshSignInInfo) &&
                !this._passwordEntry.IsFocused)
            {
                this._passwordEntry.Focus();
            }
        }

        private void OnDirectoryLoaded(object sender, EventArgs e)
        {
            // An empty or null DirectoryToModify means no existing directory is being edited, so
            // the directory entry takes focus.
            if (string.IsNullOrEmpty(this._pageViewModel.DirectoryToModify) &&
                !this._directoryEntry.IsFocused)
            {
                this._directoryEntry.Focus();
            }
        }

        private void OnOpenIdProvidersChanged(object sender, EventArgs e)
        {
            // Focus goes to the username entry only when the OpenID options change while a new
            // system is being created and the OpenID providers are hidden.
            if (this._pageViewModel is not null
             && e is PropertyChangedEventArgs eventArgs
             && eventArgs.PropertyName == nameof(AddOrModifyASystemPageViewModel.OpenIdSignInOptions)
             && this.IsCurrentTaskEqual(AddOrModifyASystemObjective.CreateNewSystem)
             && !this._pageViewModel.OpenIdProvidersVisible)
            {
                this._usernameEntry.Focus();
            }
        }

        private bool IsCurrentTaskEqual(AddOrModifyASystemObjective taskToPerform)
        {
            // With a null view model the comparison is null against an enum value, so the result
            // is false.
            return this._pageViewModel?.Objective == taskToPerform;
        }
    }
}
