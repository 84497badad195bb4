// The library's example: registers the data management and feature flag clients against the gateway whose
// base address it is given, then prints the hubs, every page of the first hub's projects, the first project's
// top folders, the first folder's contents and one flag. Each data management call is logged.
// dotnet run --project example -- http://127.0.0.1:5080
using Autodesk.Gateway.Client;
using Autodesk.Gateway.Client.Entities;
using Autodesk.Gateway.Client.Entities.Generic;
using Autodesk.Gateway.Client.Feature;
using Autodesk.Gateway.Client.Forge;
using Autodesk.Gateway.Client.Logging;
using Autodesk.Http;
using Autodesk.Http.Pipeline;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

// Checks that exactly one argument was given and that it parses as an absolute URI, and otherwise
// exits with code 2. It then builds a service container in which the data management and feature
// flag clients each get bare options holding that base address and a pipeline builder. Only the
// data management builder carries the logging handler. The resolved clients are called one after
// another, each request using the first entry of the previous answer, so an empty list of hubs,
// projects or top folders makes the indexing throw and ends the run. Projects are read two per
// page until no next page is returned.
if (args.Length != 1 || !Uri.TryCreate(args[0], UriKind.Absolute, out Uri baseAddress))
{
    Console.Error.WriteLine("usage: dotnet run --project example -- <gateway base address>");
    return 2;
}

var services = new ServiceCollection();
services.AddForge().ConfigureBareOptions<IForgeDmClient, ForgeDmBareOptions>();
// The options type passed to Configure must be the same one given to ConfigureBareOptions, because
// Microsoft.Extensions.Options looks options up by type.
services.Configure<ForgeDmBareOptions>(o =>
{
    o.RestClientOptions = new RestClientOptions { BaseAddress = baseAddress };
    // The logging handler is the only stage in this pipeline, and it hands each event to
    // EventMapLogger below.
    o.Builder = new RestClientPipelineBuilder().Add(new GatewayLoggingHandler(new EventMapLogger()));
});
services.AddFeatureFlags().ConfigureBareOptions<IFeatureFlagsClient, FeatureFlagsBareOptions>();
services.Configure<FeatureFlagsBareOptions>(o =>
{
    o.RestClientOptions = new RestClientOptions { BaseAddress = baseAddress };
    // This builder is empty, so feature flag calls pass through no extra stage and are not logged.
    o.Builder = new RestClientPipelineBuilder();
});
// Disposing the provider at the end of the run also disposes the disposable singletons it created.
using var provider = services.BuildServiceProvider();
var forge = provider.GetRequiredService<IForgeDmClient>();

var hubs = (await forge.GetHubsAsync(new GetHubsRequest(), default)).Hubs.Data.ToList();
hubs.ForEach(hub => Console.WriteLine($"hub {hub.Id}: {hub.Name} ({hub.Region})"));

var projects = new List<Project>();
// The first page asks for two projects, and the loop runs while the previous response gave a next
// page. It stops once NextPage.Value is null.
for (var page = PageParams.CreateFirstPage(2); page != null;)
{
    var response = await forge.GetProjectsAsync(new GetProjectsRequest { HubId = hubs[0].Id, PageParams = page }, default);
    projects.AddRange(response.Projects);
    // A page whose cursor is empty is labelled first, and any other page prints its cursor as the
    // server sent it.
    Console.WriteLine($"projects page {(page.Cursor == string.Empty ? "first" : page.Cursor)}: {string.Join(", ", response.Projects.Select(p => p.Name))}");
    page = response.NextPage.Value;
}

var topFolders = (await forge.GetTopFoldersAsync(new GetTopFoldersRequest { HubId = hubs[0].Id, ProjectId = projects[0].Id }, default)).Folders.ToList();
Console.WriteLine($"top folders of {projects[0].Name} (root {projects[0].RootFolderUrn}): {string.Join(", ", topFolders.Select(f => f.Name))}");

var contents = await forge.GetFolderContentsAsync(new GetFolderContentsRequest { ProjectId = projects[0].Id, FolderUrn = topFolders[0].UrnId }, default);
contents.Folders.ToList().ForEach(folder => Console.WriteLine($"  folder {folder.Name} ({folder.ObjectCount} entries)"));
// Version is read null-conditionally, so a tip without a version prints an empty version number,
// while a missing Tip would still throw.
contents.FolderItems.ToList().ForEach(item => Console.WriteLine($"  item {item.DisplayName}, tip version {item.Tip.Version?.VersionNumber}"));

var flags = provider.GetRequiredService<IFeatureFlagsClient>();
var flag = await flags.GetFeatureFlagAsync(new GetFeatureFlagRequest { FeatureFlagName = "new-viewer", UserId = "user-ada", DefaultResult = false }, default);
Console.WriteLine($"feature flag new-viewer for user-ada: {flag.IsEnabled}");
return 0;

/// <summary>
/// Prints each logged event map; GatewayLoggingHandler passes no formatter.
/// </summary>
internal class EventMapLogger : ILogger
{
    /// <summary>
    /// Scopes are not kept. Returning null is harmless, because a using statement skips disposing a
    /// null resource.
    /// </summary>
    public IDisposable BeginScope<TState>(TState state) where TState : notnull => null;

    /// <summary>
    /// Every level is enabled, so every event the handler writes reaches Log.
    /// </summary>
    public bool IsEnabled(LogLevel logLevel) => true;

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
    {
        // The state is read as key/value pairs and the formatter is not called, so a state of any
        // other shape prints only the level and any exception message. For example, pairs
        // method=GET and status=200 at Information level print "[Information] method=GET
        // status=200".
        var map = state as IEnumerable<KeyValuePair<string, object>> ?? [];
        Console.WriteLine($"[{logLevel}] {string.Join(" ", map.Select(e => $"{e.Key}={e.Value}"))}{(exception == null ? "" : " " + exception.Message)}");
    }
}
