/*
 * Router settings; service_code starts as an empty string.
 */
namespace BelteLin.DbContext.Router.Abstractions
{
    /// <summary>数据路由配置</summary>
    public class DbContextRouterOption
    {
        public string service_code { get; set; } = "";
    }
}
