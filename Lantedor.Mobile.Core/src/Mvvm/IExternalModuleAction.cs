using System.ComponentModel;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Commands;

namespace Lantedor.Mobile.Core.Mvvm;

/// <summary>
/// An action a module offers to another module's screens, run with a context the screen makes.
/// </summary>
public interface IExternalModuleAction<TContext> : INotifyPropertyChanged, IDisposable
{
    Guid? Id { get; }

    string DisplayText { get; }

    Color DisplayTextColor { get; }

    Icons? Icon { get; }

    Color IconColor { get; }

    Color BackgroundColor { get; }

    bool IsEnable { get; }

    bool IsVisible { get; }

    IAsyncCommand<TContext> Command { get; }
}
