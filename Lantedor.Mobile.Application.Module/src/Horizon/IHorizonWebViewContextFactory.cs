/*
 * Creates a Horizon OIDC browser, given a callback that accepts URL strings.
 */
using System;
using Lantedor.Workspace.Browsers;

namespace Lantedor.Mobile.Application.Horizon;

internal interface IHorizonWebViewContextFactory
{
    IHorizonOidcBrowser Create(Action<string> urlSetter);
}
