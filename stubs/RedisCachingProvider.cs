// Stand-in for the Redis caching provider that a caller registers: IRedisCachingProvider over StackExchange.Redis.
using System.Text.Json;
using BelteLin.Caching.Abstractions;
using StackExchange.Redis;

namespace BelteLin.Caching.Redis
{
    /// <summary>Redis缓存，值为JSON</summary>
    public class RedisCachingProvider(string configuration) : IRedisCachingProvider
    {
        private readonly ConnectionMultiplexer _redis = ConnectionMultiplexer.Connect(configuration);

        public T Get<T>(string cacheKey, int db)
        {
            var value = _redis.GetDatabase(db).StringGet(cacheKey);
            return value.IsNull ? default! : JsonSerializer.Deserialize<T>(value.ToString())!;
        }
    }
}
