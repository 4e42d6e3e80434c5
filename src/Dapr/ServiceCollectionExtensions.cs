/*
 * Registers the database router on a router builder: it binds the named configuration section to
 * DbContextRouterOption and adds singleton registrations for the tenant connection API client and
 * DaprDbContextRouter.
 */
using System;
using BelteLin.DbContext.Router.Abstractions;
using BelteLin.RPC.Abstractions;
using BelteLin.RPC.Dapr.Implementation;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace BelteLin.DbContext.Router.Dapr
{
    public static class ServiceCollectionExtensions
    {
        public static IDbContextRouterBuilder UseDaprDbContextRouter(this IDbContextRouterBuilder builder, string sectionPath = "DbContextRouter")
        {
            var option = builder.Configuration.GetSection(sectionPath).Get<DbContextRouterOption>();
            // A missing or empty section binds to null and stops registration immediately, before
            // any service is added.
            if (option == null)
            {
                throw new ArgumentNullException(nameof(option));
            }

            builder.Services.Configure<DbContextRouterOption>(builder.Configuration.GetSection(sectionPath));

            //注入租户数据库连接服务客户端
            builder.Services.AddSingleton<ITenantDbConnServiceApi, TenantDbConnServiceApi>();
            //注入数据路由服务
            builder.Services.AddSingleton<IDbContextRouter, DaprDbContextRouter>();
            return builder;
        }
    }
}
