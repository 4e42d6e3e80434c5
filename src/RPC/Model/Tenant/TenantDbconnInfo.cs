/*
 * One database connection record as the tenant service returns it; the tests expect each field to
 * reach DbContextRouteInformation unchanged.
 */
namespace BelteLin.RPC.Model.Tenant
{
    /// <summary>租户数据库连接信息</summary>
    public class TenantDbconnInfo
    {
        public string DatabaseKey { get; set; } = "";

        public string DatabaseName { get; set; } = "";

        public bool IsDefault { get; set; }

        public string DatabaseConnStr { get; set; } = "";

        public string DatabaseSlaveConnStr { get; set; } = "";
    }
}
