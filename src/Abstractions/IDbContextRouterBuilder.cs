/*
 * Carries the service collection and configuration that router registration code adds to and reads
 * settings from.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace BelteLin.DbContext.Router.Abstractions
{
    /// <summary>数据路由构建器</summary>
    public interface IDbContextRouterBuilder
    {
        IServiceCollection Services { get; }

        IConfiguration Configuration { get; }
    }
}
