/*
 * Resolves a Dapr-backed router from appsettings.json, with a Redis connection taken from its
 * "Redis" key, then treats each command-line argument as a tenant id. For each tenant it prints
 * two lookups: the tenant alone and the tenant with the router's own service_code.
 */
using System;
using BelteLin.Caching.Abstractions;
using BelteLin.Caching.Redis;
using BelteLin.DbContext.Router.Abstractions;
using BelteLin.DbContext.Router.Dapr;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

var configuration = new ConfigurationBuilder().AddJsonFile("appsettings.json").Build();
var services = new ServiceCollection().AddSingleton<IRedisCachingProvider>(new RedisCachingProvider(configuration["Redis"]!));
new DbContextRouterBuilder(services, configuration).UseDaprDbContextRouter();
var router = services.BuildServiceProvider().GetRequiredService<IDbContextRouter>();
foreach (var tenant_id in args)
{
    // Each pair holds a label and its routes, e.g. tenant t1 with service code svc is labelled
    // "t1:svc".
    foreach (var (name, routes) in new[] { (tenant_id, router.GetDbContextRoute(tenant_id)), ($"{tenant_id}:{router.service_code}", router.GetDbContextRoute(tenant_id, router.service_code)) })
    {
        // A null list makes routes?.Count null, and null > 0 is false, so null and empty lists
        // both print "no route".
        Console.WriteLine(routes?.Count > 0 ? name : name + ": no route");
        routes?.ForEach(it => Console.WriteLine($"  {it.DbKey} {it.DbName} {it.Default} {it.ConnectionString} {it.SlaveConnectionConfig}"));
    }
}
