/*
 * Settings stored in the database by key, read with a default for a key that is not stored, and
 * set for the context's next save.
 */
using System.ComponentModel;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Application.Services;

public static class ConfigConstants
{
    public const string PaymentRef = "PaymentRef";
}

public class AppConfiguration
{
    public Guid Id { get; set; }
    public string Key { get; set; }
    public string Value { get; set; }
}

public interface IAppConfigurationService
{
    Task<T> GetConfigurationValueAsync<T>(string key, string defaultValue);
    Task SetConfigurationValueAsync(string key, string value);
}

public class AppConfigurationService(MainDbContext context) : IAppConfigurationService
{
    public async Task<T> GetConfigurationValueAsync<T>(string key, string defaultValue)
    {
        var value = await context.AppConfigurations.Where(x => x.Key == key).Select(x => x.Value).FirstOrDefaultAsync();
        return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value ?? defaultValue)!;
    }

    public async Task SetConfigurationValueAsync(string key, string value)
    {
        var setting = await context.AppConfigurations.FirstOrDefaultAsync(x => x.Key == key) ?? context.AppConfigurations.Add(new AppConfiguration { Key = key }).Entity;
        setting.Value = value;
    }
}
