/*
 * Looks up a tenant's database routes, by tenant id alone or by tenant id and service code;
 * service_code is the router's own code.
 */
using System.Collections.Generic;
using BelteLin.Core.sqlSugarCore;

namespace BelteLin.DbContext.Router.Abstractions
{
    /// <summary>数据路由</summary>
    public interface IDbContextRouter
    {
        string service_code { get; }

        List<DbContextRouteInformation> GetDbContextRoute(string tenant_id);

        List<DbContextRouteInformation> GetDbContextRoute(string tenant_id, string service_code);
    }
}
