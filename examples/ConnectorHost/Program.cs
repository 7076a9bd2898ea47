// The CMS 12 host's part: registers the stand-in framework and the connector's module, runs the connector's
// schema updater, serves the connector form at its module path, and, as the Marketing Connector framework does,
// calls MSDynamicsConnector for a saved instance.
using Episerver.Marketing.Common.Exceptions;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.MSDynamics;
using Episerver.Marketing.Connector.MSDynamics.Internal;
using EPiServer.Data;
using EPiServer.Data.SchemaUpdates;
using EPiServer.ServiceLocation;
using EPiServer.Shell.Modules;
using Microsoft.Extensions.Options;

// Takes the value after --port, so "--port 6000" gives 6000; with no flag, or nothing after it,
// the port is 5080.
var port = args.SkipWhile(a => a != "--port").Skip(1).FirstOrDefault() ?? "5080";
var builder = WebApplication.CreateBuilder();
builder.WebHost.UseUrls($"http://127.0.0.1:{port}");

// One context over builder.Services, so the framework's and the module's registrations land in the
// same collection the app is built from.
var context = new ServiceConfigurationContext(builder.Services);
new MarketingConnectorInitialization().ConfigureContainer(context);
new Initialize().ConfigureContainer(context);
builder.Services.AddSingleton<IDatabaseExecutor, InMemoryDatabaseExecutor>();
builder.Services.AddSingleton<ScriptExecutor>();
builder.Services.AddSingleton<ISchemaUpdater, Episerver.Marketing.Connector.MSDynamics.SchemaUpdater.SchemaUpdater>();
// Adds the connector assembly as an application part so that its controllers are found for the
// route mapped below.
builder.Services.AddControllersWithViews().AddApplicationPart(typeof(MSDynamicsConnectorController).Assembly);

var app = builder.Build();
// Code that resolves through ServiceLocator sees the built app's services; this needs Build to
// have run first.
ServiceLocator.Current = app.Services;

Console.WriteLine("Protected modules: " + string.Join(", ", app.Services.GetRequiredService<IOptions<ProtectedModuleOptions>>().Value.Items.Select(m => m.Name)));
var schemaUpdater = app.Services.GetRequiredService<ISchemaUpdater>();
var database = new ConnectionStringOptions { Name = "EPiServerDB" };
// Status is read twice: the first read may find an update required and run it, and the second
// shows the result.
foreach (var step in new[] { "before update", "after update" })
{
    var status = schemaUpdater.GetStatus(new[] { database });
    Console.WriteLine($"Schema status {step}: database {status.DatabaseSchemaVersion}, required {status.ApplicationRequiredVersion}: {status.Type}");
    if (status.Type == SchemaStatusType.UpdateRequired)
        schemaUpdater.Update(database);
}

app.MapControllerRoute("msdynamics", "Episerver.Marketing.Connector.MSDynamics/{controller}/{action}");

// The framework's part: the connector created for a saved instance.
IResult Call(Guid instanceId, Func<MSDynamicsConnector, object> call)
{
    // A new connector for each call, its constructor arguments taken from the app's services,
    // bound to the instance named in the route.
    var connector = ActivatorUtilities.CreateInstance<MSDynamicsConnector>(app.Services);
    connector.InstanceId = instanceId;
    try
    {
        return Results.Json(call(connector));
    }
    catch (Exception ex) when (ex is ConfigurationInvalidException || ex is EntityNotFoundException || ex is ServiceUnavailableException)
    {
        // Only these three exception types become a 400 with their message; any other propagates
        // to the host.
        return Results.BadRequest(ex.Message);
    }
}

// An unknown data source id throws EntityNotFoundException, which Call turns into a 400.
Episerver.Marketing.Connector.Framework.Data.ConnectorDataSource Source(MSDynamicsConnector connector, long id) => connector.GetDataSources().FirstOrDefault(d => d.Id == id)
    ?? throw new EntityNotFoundException($"Data source {id} not found", null);

// Each form key maps to its values as one string; a key posted twice gives its values joined by
// commas.
Dictionary<string, string> Fields(HttpRequest request) => request.Form.ToDictionary(f => f.Key, f => f.Value.ToString());

// The routes mirror the framework's calls: list the sources, give a source's fields, and create,
// read and update an entity.
app.MapGet("/connectors/{instanceId:guid}/datasources", (Guid instanceId) => Call(instanceId, c => c.GetDataSources()));
app.MapGet("/connectors/{instanceId:guid}/datasources/{id:long}/fields", (Guid instanceId, long id) => Call(instanceId, c => c.GetDataSourceFields(id)));
app.MapPost("/connectors/{instanceId:guid}/datasources/{id:long}/entities", (Guid instanceId, long id, HttpRequest request) =>
    Call(instanceId, c => c.CreateEntity(Source(c, id), Fields(request))));
app.MapGet("/connectors/{instanceId:guid}/datasources/{id:long}/entities/{entityId}", (Guid instanceId, long id, string entityId) =>
    Call(instanceId, c => c.GetEntity(Source(c, id), entityId)));
app.MapPost("/connectors/{instanceId:guid}/datasources/{id:long}/entities/{entityId}", (Guid instanceId, long id, string entityId, HttpRequest request) =>
    Call(instanceId, c => c.UpdateEntity(entityId, Source(c, id), Fields(request))));

app.Run();
