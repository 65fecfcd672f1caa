/*
 * Builds tile view models asynchronously from untyped tile data, one item or a sequence at a time,
 * with an optional builder context. It is disposable, so its owner disposes it when finished.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.Windows.Controls.Services
{
    public interface ITileViewModelBuilderFactory : IDisposable
    {
        Task<ITileViewModel> BuildFromAsync(object tileViewData, ITileViewModelBuilderContext tileViewModelBuilderContext = null);

        Task<IEnumerable<ITileViewModel>> BuildFromAsync(IEnumerable<object> tileViewsData, ITileViewModelBuilderContext tileViewModelBuilderContext = null);
    }
}
