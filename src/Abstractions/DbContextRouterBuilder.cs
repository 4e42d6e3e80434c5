/*
 * Holds the service collection and configuration that a router registration extension such as
 * UseDaprDbContextRouter works on; the constructor only stores them.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace BelteLin.DbContext.Router.Abstractions
{
    /// <summary>数据路由构建器</summary>
    public class DbContextRouterBuilder : IDbContextRouterBuilder
    {
        public IServiceCollection Services { get; }

        public IConfiguration Configuration { get; }

        public DbContextRouterBuilder(IServiceCollection services, IConfiguration configuration)
        {
            Services = services;
            Configuration = configuration;
        }
    }
}
