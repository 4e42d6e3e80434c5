/*
 * Calls the GetTenantDbconnCollection method of the app "tenant-service" through Dapr service
 * invocation. It sends tenant_id and service_code as a JSON body and reads back a ResponseModel
 * holding a list of TenantDbconnInfo.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BelteLin.RPC.Abstractions;
using BelteLin.RPC.Model;
using BelteLin.RPC.Model.Tenant;
using Dapr.Client;

namespace BelteLin.RPC.Dapr.Implementation
{
    /// <summary>通过Dapr调用租户数据库连接服务</summary>
    public class TenantDbConnServiceApi : ITenantDbConnServiceApi
    {
        /// <summary>
        /// Built with default settings, so the tests can point it at a local endpoint through
        /// DAPR_HTTP_ENDPOINT.
        /// </summary>
        private readonly DaprClient _daprClient = new DaprClientBuilder().Build();

        /// <summary>
        /// The one-argument form sends service_code as null, which the tests see in the body as
        /// "service_code":null.
        /// </summary>
        public Task<ResponseModel<List<TenantDbconnInfo>>> GetTenantDbconnCollection(string tenant_id) => GetTenantDbconnCollection(tenant_id, null!);

        public Task<ResponseModel<List<TenantDbconnInfo>>> GetTenantDbconnCollection(string tenant_id, string service_code) =>
            _daprClient.InvokeMethodAsync<object, ResponseModel<List<TenantDbconnInfo>>>("tenant-service", "GetTenantDbconnCollection", new { tenant_id, service_code });
    }
}
