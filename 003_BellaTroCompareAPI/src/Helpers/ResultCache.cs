using BellaTro.Compare.API.Models;
using Microsoft.Extensions.Caching.Memory;

namespace BellaTro.Compare.API.Helpers;

/// <summary>
/// Keeps each comparison under its Guid in the memory cache that Program registers, so the export
/// endpoints can find it again.
/// </summary>
public class ResultCache
{
    private readonly IMemoryCache _cache;

    public ResultCache(IMemoryCache cache)
    {
        _cache = cache;
    }

    public void SetResult(CompareCacheEntry entry)
    {
        _cache.Set(entry.Guid, entry);
    }

    /// <summary>
    /// Returns false when no comparison is stored under the Guid.
    /// </summary>
    public bool GetResult(Guid guid, out CompareCacheEntry entry)
    {
        return _cache.TryGetValue(guid, out entry!);
    }
}
