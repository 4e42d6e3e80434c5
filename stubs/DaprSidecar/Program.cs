// Stand-in for the Dapr sidecar and the tenant database-connection service behind it.
using System.Text.Json;

var app = WebApplication.Create(args);
var tenants = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, List<object>>>>(File.ReadAllText(app.Configuration["Tenants"] ?? "tenants.json"))!;
// Ignores appId and answers from the tenants file, where a Dapr sidecar would forward the call to
// that app.
app.MapPost("/v1.0/invoke/{appId}/method/GetTenantDbconnCollection", (TenantRequest request) => Results.Json(new Dictionary<string, object>
{
    ["DataContext"] = tenants.GetValueOrDefault(request.tenant_id, new()).Where(it => request.service_code == null || it.Key == request.service_code).SelectMany(it => it.Value)
}));
app.Run();

record TenantRequest(string tenant_id, string service_code);
