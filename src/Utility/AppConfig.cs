/*
 * The "AppConfig" section of appsettings.json.
 */
namespace Lanvolio.Utility;

public class AppConfig
{
    public string BaseUrl { get; set; }
}
