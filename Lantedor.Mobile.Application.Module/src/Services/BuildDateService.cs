using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Build date service. Expects a resource named Lantedor.Mobile.Application.Resources.BuildDate.txt that is present in the project file to be embedded in the assembly. 
/// The file should only contain the build date with the format yyyyMMdd. The Build date field will be parsed and will return <see cref="DateTime.MinValue"/> if not found.
/// </summary>
public class BuildDateService : IBuildDateService
{
    private readonly ILogger _logger;

    /// <summary>
    /// Constructor
    /// </summary>
    public BuildDateService(ILogger<BuildDateService> logger)
    {
        _logger = logger;
    }

    /// <inheritdoc cref="IBuildDateService.BuildDate"/>
    public DateTime BuildDate
    {
        get
        {
            // The default DateTime is DateTime.MinValue, which is returned when the resource is
            // missing or unreadable.
            DateTime retVal = new();
            try
            {
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                string resourceName = $"Lantedor.Mobile.Application.Resources.BuildDate.txt";

                // A missing resource yields a null stream, so the StreamReader throws and the
                // catch below logs it.
                using var stream = assembly.GetManifestResourceStream(resourceName);
                using var reader = new StreamReader(stream);
                string fileContent = reader.ReadToEnd();
                // The parse is exact, so trailing whitespace or a newline in the file makes it
                // fail. A failed TryParseExact also sets retVal to MinValue.
                DateTime.TryParseExact(fileContent, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out retVal);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"An exception has occured while trying to read the Build date");
            }            
            return retVal;
        }
    }
}
