/*
 * Asks the tenant service for a tenant's database connection records, by tenant id alone or by
 * tenant id and service code, as a ResponseModel wrapping a list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BelteLin.RPC.Model;
using BelteLin.RPC.Model.Tenant;

namespace BelteLin.RPC.Abstractions
{
    /// <summary>租户数据库连接服务</summary>
    public interface ITenantDbConnServiceApi
    {
        Task<ResponseModel<List<TenantDbconnInfo>>> GetTenantDbconnCollection(string tenant_id);

        Task<ResponseModel<List<TenantDbconnInfo>>> GetTenantDbconnCollection(string tenant_id, string service_code);
    }
}
