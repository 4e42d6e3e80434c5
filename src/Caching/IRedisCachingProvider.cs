/*
 * Reads a cached value of type T by key from a numbered Redis database.
 */
namespace BelteLin.Caching.Abstractions
{
    /// <summary>Redis缓存</summary>
    public interface IRedisCachingProvider
    {
        T Get<T>(string cacheKey, int db);
    }
}
