/*
 * Builds cache keys for tenant routes, e.g. tenant t1 with service svc gives TenantDB:t1:svc.
 */
namespace BelteLin.Core
{
    /// <summary>缓存键</summary>
    public static class CacheKeyConstants
    {
        public static string GetTenantDB(string tenant_id) => $"TenantDB:{tenant_id}";

        public static string GetTenantDBByService(string tenant_id, string service_code) => $"TenantDB:{tenant_id}:{service_code}";
    }
}
