/*
 * Tests the Dapr router end to end: the test class itself is the Redis cache, and a static
 * HttpListener answers the Dapr invocation requests. Each test builds a router over in-memory
 * configuration and seeds or breaks cache keys. It then checks whether routes come from the cache
 * or from the service call, how records map, and how empty and failing replies behave.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using BelteLin.Caching.Abstractions;
using BelteLin.DbContext.Router.Abstractions;
using BelteLin.DbContext.Router.Dapr;
using BelteLin.RPC.Model.Tenant;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BelteLin.DbContext.Router.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so _items and _failingKey start empty, while the
    /// static _requests collects across all tests.
    /// </summary>
    public class DaprDbContextRouterTests : IRedisCachingProvider
    {
        private static readonly List<string> _requests = new();

        private readonly Dictionary<string, List<TenantDbconnInfo>> _items = new();

        private string _failingKey;

        /// <summary>
        /// A missing key gives null; the cast only works when T is List&lt;TenantDbconnInfo&gt;,
        /// the type the router is expected to ask for.
        /// </summary>
        public T Get<T>(string cacheKey, int db) => cacheKey == _failingKey ? throw new Exception() : (T)(object)_items.GetValueOrDefault(cacheKey)!;

        /// <summary>
        /// Runs once, before any router is built, so DaprClient instances created later read the
        /// endpoint variable set here.
        /// </summary>
        static DaprDbContextRouterTests()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:35791/");
            listener.Start();
            Environment.SetEnvironmentVariable("DAPR_HTTP_ENDPOINT", "http://127.0.0.1:35791");
            Task.Run(() =>
            {
                while (true)
                {
                    var ctx = listener.GetContext();
                    // Joins path and body, e.g.
                    // "/v1.0/invoke/tenant-service/method/GetTenantDbconnCollection{"tenant_id":"t1","service_code":null}".
                    var body = ctx.Request.Url!.AbsolutePath + new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    _requests.Add(body);
                    // Any path or body containing "fail" gets status 500.
                    ctx.Response.StatusCode = body.Contains("fail") ? 500 : 200;
                    using var writer = new StreamWriter(ctx.Response.OutputStream);
                    // Only a body containing "t1" gets one record (k, n, true, c, s); any other
                    // body gets an empty list.
                    writer.Write("{\"DataContext\":[" + (body.Contains("t1") ? "{\"DatabaseKey\":\"k\",\"DatabaseName\":\"n\",\"IsDefault\":true,\"DatabaseConnStr\":\"c\",\"DatabaseSlaveConnStr\":\"s\"}" : "") + "]}");
                }
            });
        }

        private IDbContextRouter Build(string sectionPath = "DbContextRouter")
        {
            var services = new ServiceCollection().AddSingleton<IRedisCachingProvider>(this);
            // The key sits under the default section path, so Build("Missing") finds no settings.
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["DbContextRouter:service_code"] = "svc" }).Build();
            new DbContextRouterBuilder(services, configuration).UseDaprDbContextRouter(sectionPath);
            return services.BuildServiceProvider().GetRequiredService<IDbContextRouter>();
        }

        [Fact]
        public void Registration_BindsSection_AndFailsWhenAbsent()
        {
            Assert.Equal("svc", Build().service_code);
            Assert.Throws<ArgumentNullException>(() => Build("Missing"));
        }

        [Fact]
        public void CacheHit_GivesCachedRoutes_WithoutAskingService()
        {
            // Keys use tenant "fail", so a service call would get status 500; a passing test shows
            // the cache answered.
            _items["TenantDB:fail"] = new() { new() { DatabaseKey = "a" } };
            _items["TenantDB:fail:svc"] = new() { new() { DatabaseKey = "b" } };
            var router = Build();
            Assert.Equal("a", Assert.Single(router.GetDbContextRoute("fail")).DbKey);
            Assert.Equal("b", Assert.Single(router.GetDbContextRoute("fail", "svc")).DbKey);
        }

        [Fact]
        public void MissOrCacheError_AsksServiceThroughDapr_FieldByField()
        {
            // An empty cached list and a throwing cache key must both still yield the service's
            // record for t1.
            _items["TenantDB:t1"] = new();
            _failingKey = "TenantDB:t1:svc";
            var router = Build();
            foreach (var routes in new[] { router.GetDbContextRoute("t1"), router.GetDbContextRoute("t1", "svc") })
            {
                var route = Assert.Single(routes);
                Assert.Equal(("k", "n", true, "c", "s"), (route.DbKey, route.DbName, route.Default, route.ConnectionString, route.SlaveConnectionConfig));
            }
            // The one-argument lookup must send null as service_code, and the two-argument lookup
            // must send "svc".
            var path = "/v1.0/invoke/tenant-service/method/GetTenantDbconnCollection{\"tenant_id\":\"t1\",\"service_code\":";
            Assert.Contains(path + "null}", _requests);
            Assert.Contains(path + "\"svc\"}", _requests);
        }

        [Fact]
        public void NoRecords_GivesNull_AndFailingServiceIsWrapped()
        {
            var router = Build();
            // For tenant "none" nothing is cached and the service returns an empty list, which the
            // router must turn into null.
            Assert.Null(router.GetDbContextRoute("none"));
            Assert.Null(router.GetDbContextRoute("none", "svc"));
            // Assert.Throws matches the exact type Exception, not a subclass; the 500 reply must
            // surface with this message prefix.
            Assert.StartsWith("调用租户数据连接api失败:", Assert.Throws<Exception>(() => router.GetDbContextRoute("fail", "svc")).Message);
        }
    }
}
