/*
 * Looks up a tenant's database routes, either across all its databases or for one service code,
 * and turns stored connection records into DbContextRouteInformation entries. Each lookup first
 * reads a cached TenantDbconnInfo list from Redis under a key built from the tenant id, plus the
 * service code in the second overload, and maps it through Fill. When the cache yields nothing or
 * throws, it calls the tenant connection API, blocking on the task, and maps the returned
 * DataContext through the same Fill. Neither path writes results back to the cache.
 */
using System;
using System.Collections.Generic;
using BelteLin.Caching.Abstractions;
using BelteLin.Core;
using BelteLin.Core.sqlSugarCore;
using BelteLin.DbContext.Router.Abstractions;
using BelteLin.RPC.Abstractions;
using BelteLin.RPC.Model.Tenant;
using Microsoft.Extensions.Options;

namespace BelteLin.DbContext.Router
{
    public class DaprDbContextRouter : IDbContextRouter
    {
        private readonly ITenantDbConnServiceApi _tenantDbConnServiceApi;

        private readonly IRedisCachingProvider _redisCache;

        private readonly DbContextRouterOption _dbContextRouterOption;
        /// <summary>
        /// Exposes the service code from the bound options; the two-argument GetDbContextRoute uses
        /// its own service_code parameter instead.
        /// </summary>
        public string service_code => _dbContextRouterOption.service_code;

        public DaprDbContextRouter(ITenantDbConnServiceApi tenantDbConnServiceApi,
                                   IRedisCachingProvider redisCache,
                                   IOptions<DbContextRouterOption> dbContextRouterOption)
        {
            _tenantDbConnServiceApi = tenantDbConnServiceApi;
            _redisCache = redisCache;
            _dbContextRouterOption = dbContextRouterOption.Value;
        }

        /// <summary>
        /// 获取当前租户所在的db信息
        /// </summary>
        /// <param name="tenant_id"></param>
        /// <returns></returns>

        public List<DbContextRouteInformation> GetDbContextRoute(string tenant_id)
        {
            //首先尝试从缓存里获取，获取不到，则调用租户数据库连接服务
            var result = GetDbContextRouteFromCache(CacheKeyConstants.GetTenantDB(tenant_id), Fill);
            // A null here means a cache miss or a swallowed cache error, so the tenant API is the
            // fallback.
            if (result == null || result.Count == 0)
            {
                // Blocking on .Result makes the call synchronous; this overload has no catch, so a
                // failed call propagates as an AggregateException.
                var response = _tenantDbConnServiceApi.GetTenantDbconnCollection(tenant_id).Result;
                // If the API also returns no rows, result keeps the cache value, so callers can
                // receive null.
                if (response.DataContext != null && response.DataContext.Count > 0)
                {
                    result = Fill(response.DataContext);
                }
            }
            return result;
        }
        /// <summary>
        /// 获取当前租户指定服务所在的db信息
        /// </summary>
        /// <param name="tenant_id"></param>
        /// <param name="service_code"></param>
        /// <returns></returns>

        public List<DbContextRouteInformation> GetDbContextRoute(string tenant_id,
                                                                 string service_code)
        {
            //首先尝试从缓存里获取，获取不到，则调用租户数据库连接服务
            var result = GetDbContextRouteFromCache(CacheKeyConstants.GetTenantDBByService(tenant_id, service_code), Fill);
            if (result == null || result.Count == 0)
            {
                try
                {
                    var response = _tenantDbConnServiceApi.GetTenantDbconnCollection(tenant_id, service_code).Result;
                    if (response.DataContext != null && response.DataContext.Count > 0)
                    {
                        result = Fill(response.DataContext);
                    }
                }
                catch (Exception ex)
                {
                    // Rethrows any failure as a plain Exception with a prefixed message; the
                    // original exception is not attached as an inner exception.
                    throw new Exception("调用租户数据连接api失败:" + ex.Message);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取路由信息
        /// </summary>
        /// <param name="cacheKey"></param>
        /// <param name="fill"></param>
        /// <returns></returns>
        private List<DbContextRouteInformation> GetDbContextRouteFromCache(string cacheKey, Func<List<TenantDbconnInfo>, List<DbContextRouteInformation>> fill)
        {
            List<DbContextRouteInformation>? result = null;
            try
            {
                // Reads and deserializes the cached connection list stored under cacheKey.
                var cache = _redisCache.Get<List<TenantDbconnInfo>?>(cacheKey, 0);
                if (cache != null && cache.Count > 0)
                {
                    result = fill(cache);
                }
            }
            catch (Exception)
            {
                // Cache errors are swallowed and yield null, so a cache outage falls through to
                // the API call.
                return result;
            }
            return result;
        }

        /// <summary>
        /// 填充数据路由信息
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public List<DbContextRouteInformation> Fill(List<TenantDbconnInfo> input)
        {
            var result = new List<DbContextRouteInformation>();
            // Null input gives an empty list rather than null; otherwise each record maps to one
            // entry in input order, e.g. two records with the second marked default give two
            // entries whose second has Default true.
            if (input == null)
            {
                return result;
            }
            input.ForEach(it =>
            {
                result.Add(new DbContextRouteInformation()
                {
                    DbKey = it.DatabaseKey,
                    DbName = it.DatabaseName,
                    Default = it.IsDefault,
                    ConnectionString = it.DatabaseConnStr,
                    SlaveConnectionConfig = it.DatabaseSlaveConnStr,
                });
            });
            return result;
        }
    }
}
