using Lantedor.Mobile.Core.Mvvm;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Video.Pages.Views;

public partial class LiveStreamPage : ContentPage, IDestructible
{
}
