/*
 * Drops the cached entries of an entity from the memory cache.
 */
using Microsoft.Extensions.Caching.Memory;

namespace Lanvolio.Utility.Services.Abstractions.Caching;

public record CacheEntityName(string Name);

public interface ICacheInvalidationService
{
    void ClearCache(CacheEntityName entityName);
}

public class CacheInvalidationService(IMemoryCache cache) : ICacheInvalidationService
{
    public void ClearCache(CacheEntityName entityName) => cache.Remove(entityName.Name);
}
