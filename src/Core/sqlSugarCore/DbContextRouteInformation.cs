/*
 * One database route a router returns: key, name, default flag, connection string and
 * SlaveConnectionConfig; strings start empty, not null.
 */
namespace BelteLin.Core.sqlSugarCore
{
    /// <summary>数据路由信息</summary>
    public class DbContextRouteInformation
    {
        public string DbKey { get; set; } = "";

        public string DbName { get; set; } = "";

        public bool Default { get; set; }

        public string ConnectionString { get; set; } = "";

        public string SlaveConnectionConfig { get; set; } = "";
    }
}
