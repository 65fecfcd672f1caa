namespace Lantedor.Mobile.Core.Services.Environments
{
    /// <summary>
    /// The environments the core knows. An <see cref="IEnvironment"/> registered for one of them
    /// has this name as its <see cref="IEnvironment.Id"/>.
    /// </summary>
    public enum CoreEnvironment
    {
        Development,
        Dev = Development,
        Production,
        VoIPProduction,
        VoIP = VoIPProduction,
        E2ETest,
    }
}
