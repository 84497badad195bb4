/*
 * The tests register each gateway client through dependency injection as a caller would, call it
 * against the local gateway that GatewayFixture starts once for the whole class, and check either
 * the typed response or what the gateway kept in its State. Because every test in the class shares
 * that one gateway, anything posted (analytics events, jobs) stays for the tests that follow, so
 * assertions read the last kept entry or the ids this test produced. Three small helpers sit under
 * the tests: TestSigner counts its signings and adds headers, CountingHandler counts requests that
 * pass a point in the pipeline, and ListLogger records every log call so its level, event map and
 * exception can be checked.
 */
using System.Net;
using Autodesk.Extensions;
using Autodesk.Gateway.Client.Analytics;
using Autodesk.Gateway.Client.Entities;
using Autodesk.Gateway.Client.Entities.Generic;
using Autodesk.Gateway.Client.Feature;
using Autodesk.Gateway.Client.Forge;
using Autodesk.Gateway.Client.Jobs;
using Autodesk.Gateway.Client.Logging;
using Autodesk.Gateway.Client.Management;
using Autodesk.Gateway.Client.Notification;
using Autodesk.Gateway.Client.Notification.Requests;
using Autodesk.Http;
using Autodesk.Http.Caching;
using Autodesk.Http.Pipeline;
using JsonApiSerializer.JsonApi;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using ManagementProject = Autodesk.Gateway.Client.Management.Project;

namespace Autodesk.Gateway.Client.Tests;

/// <summary>
/// One test a job of the library, each as a caller uses it, against the stand-in gateway and its
/// shipped data file.
/// </summary>
public class JobTests(GatewayFixture gateway) : IClassFixture<GatewayFixture>
{
    /// <summary>
    /// The hub, project, folder and item ids the assertions depend on; they must match entries the
    /// gateway serves, or the expected names and counts below no longer hold.
    /// </summary>
    private const string Hub = "b.hub-north";
    private const string Tower = "b.tower";
    private const string ModelsFolder = "urn:adsk.wipprod:fs.folder:co.tower-models";
    private const string ModelItem = "urn:adsk.wipprod:dm.lineage:tower-model";
    private const string NotesItem = "urn:adsk.wipprod:dm.lineage:tower-notes";

    /// <summary>
    /// The parse result is unwrapped at once, so every literal passed here is expected to be a
    /// valid urn.
    /// </summary>
    private static Urn ToUrn(string text) => Urn.TryFromString(text).Value;

    [Fact]
    public async Task BareRegistrationResolvesAnsweringClients()
    {
        Assert.NotEmpty((await gateway.Forge().GetHubsAsync(new GetHubsRequest(), default)).Hubs.Data);

        // The OAuth2 bare registration goes through Resolve directly, because Bare always
        // configures with ConfigureBareOptions.
        var analytics = gateway.Resolve<IAnalyticsClient, AnalyticsBareOptions>(
            s => s.AddOAuth2Analytics().ConfigureBareOAuth2Options<IAnalyticsClient, AnalyticsBareOptions>(),
            o => { o.RestClientOptions = gateway.Options(); o.Builder = new RestClientPipelineBuilder(); });
        await analytics.PostAnalyticsAsync(new PostAnalyticsRequest { AnalyticsData = new() { ["event"] = "bare-oauth2" } }, default);
        // The gateway keeps every posted event for the life of the fixture, so Last() picks this
        // test's event even after other tests have posted.
        Assert.Equal("bare-oauth2", (string)gateway.State.Analytics.Last()["event"]);
    }

    [Fact]
    public async Task TwoLeggedRegistrationResolvesAnsweringClients()
    {
        var flags = gateway.Resolve<IFeatureFlagsClient, FeatureFlagsTwoLeggedOptions>(
            s => s.AddOAuth2FeatureFlags().ConfigureOAuth2TwoLeggedClient<IFeatureFlagsClient, FeatureFlagsTwoLeggedOptions>(),
            o => o.RestClientOptions = gateway.Options());
        Assert.True((await flags.GetFeatureFlagAsync(new GetFeatureFlagRequest { FeatureFlagName = "fast-sync" }, default)).IsEnabled);

        // Retries = 0 turns retry off, which leaves the defaults without retry options.
        var management = gateway.Resolve<IManagementClient, ManagementTwoLeggedOptions>(
            s => s.AddManagement().ConfigureOAuth1TwoLeggedClient<IManagementClient, ManagementTwoLeggedOptions>(),
            o => { o.RestClientOptions = gateway.Options(); o.Retries = 0; });
        var created = await management.CreateProjectAsync(new CreateProjectRequest { Project = new ManagementProject { Name = "Pier" } }, default);
        Assert.Equal("Pier", created.Project.Name);
    }

    [Fact]
    public async Task ThreeLeggedRegistrationSignsWithCredentialsOrTheCallersSigner()
    {
        // A local function, so both resolves below share the registration and differ only in
        // whether Credentials is set.
        static void OAuth1(IServiceCollection s) => s.AddAnalytics().ConfigureOAuth1ThreeLeggedClient<IAnalyticsClient, AnalyticsThreeLeggedOptions>();
        var authorization = new RestClientAuthorization();
        var credentials = new Credentials { Token = "user-token" };
        var analytics = gateway.Resolve<IAnalyticsClient, AnalyticsThreeLeggedOptions>(
            OAuth1, o => { o.RestClientOptions = gateway.Options(authorization); o.Credentials = credentials; });
        await analytics.PostAnalyticsAsync(new PostAnalyticsRequest { AnalyticsData = new() { ["event"] = "three-legged" } }, default);
        // The credentials given in the three-legged options end up on the very authorization
        // object passed in the client options, checked by reference.
        Assert.Same(credentials, authorization.Credentials);
        // With neither Credentials nor a custom signer, resolving the client itself throws, before
        // any request is sent.
        Assert.Throws<ArgumentNullException>(() => gateway.Resolve<IAnalyticsClient, AnalyticsThreeLeggedOptions>(
            OAuth1, o => o.RestClientOptions = gateway.Options(new RestClientAuthorization())));

        var signer = new TestSigner();
        // The signer factory ignores its argument and hands back the same TestSigner, so its
        // counter shows how often this client signed.
        var jobs = gateway.Resolve<IJobsClient, JobsThreeLeggedOptions>(
            s => s.AddOAuth2ClientFactory<IJobsClient, JobsClientFactory>()
                .ConfigureOAuth2ThreeLeggedClient<IJobsClient, JobsThreeLeggedOptions>(_ => signer),
            o => o.RestClientOptions = gateway.Options(new RestClientAuthorization()));
        await jobs.GetJobAsync(new GetJobRequest(), default);
        // One request, one signing.
        Assert.Equal(1, signer.Signed);
    }

    [Fact]
    public async Task GetHubsGivesNamesAndRegions()
    {
        var hubs = (await gateway.Forge().GetHubsAsync(new GetHubsRequest(), default)).Hubs.Data;
        // Packing Id, Name and Region into one string per hub lets a single assertion check all
        // three fields and the order the hubs come back in.
        Assert.Equal(["b.hub-north North Office US", "b.hub-south South Office EMEA"], hubs.Select(h => $"{h.Id} {h.Name} {h.Region}"));
    }

    [Fact]
    public async Task GetProjectsPagesThroughEveryProjectAndBack()
    {
        var forge = gateway.Forge();
        var pages = new List<GetProjectsResponse>();
        // The loop ends when the last response's NextPage.Value is null; with three projects and a
        // page size of 2 that takes two requests, the first holding Tower and Bridge, the second
        // Harbour.
        var page = PageParams.CreateFirstPage(2);
        while (page != null)
        {
            pages.Add(await forge.GetProjectsAsync(new GetProjectsRequest { HubId = Hub, PageParams = page }, default));
            page = pages[^1].NextPage.Value;
        }

        var projects = pages.SelectMany(p => p.Projects).ToList();
        Assert.Equal(["Tower", "Bridge", "Harbour"], projects.Select(p => p.Name));
        Assert.Equal("urn:adsk.wipprod:fs.folder:co.tower-root", projects[0].RootFolderUrn.ToString());
        Assert.Equal(Guid.Parse("6f1c2a4e-93b1-4c55-8f0a-1d2e3f405162"), projects[0].Guid);
        Assert.True(pages[0].PreviousPage.HasNoValue);

        // Following the second page's PreviousPage must lead back to the first page's two
        // projects.
        var back = await forge.GetProjectsAsync(new GetProjectsRequest { HubId = Hub, PageParams = pages[1].PreviousPage.Value }, default);
        Assert.Equal(["b.tower", "b.bridge"], back.Projects.Select(p => p.Id));
        // A response without a document gives null Projects instead of throwing.
        Assert.Null(new GetProjectsResponse { Document = null }.Projects);
    }

    [Fact]
    public async Task GetItemGivesTipVersionPathAndC4RModel()
    {
        var forge = gateway.Forge();
        // IncludePathInProject fills PathInProject; the model request below leaves it out, and its
        // path has no value.
        var notes = (await forge.GetItemAsync(new GetItemRequest { ProjectId = Tower, ItemId = ToUrn(NotesItem), IncludePathInProject = true }, default)).Item;
        Assert.Equal(("Notes.pdf", 1, "Project Files/Models"), (notes.DisplayName, notes.Tip.Version.VersionNumber, notes.PathInProject.Value));

        // For the model lineage GetItem gives the C4RModelItem subtype, so its model and project
        // guids and model version are readable.
        var model = Assert.IsType<C4RModelItem>((await forge.GetItemAsync(new GetItemRequest { ProjectId = Tower, ItemId = ToUrn(ModelItem) }, default)).Item);
        Assert.Equal(Guid.Parse("8d2f4c1a-6b3e-4f59-a7c8-9e0d1f2a3b4c"), model.ModelGuid);
        Assert.Equal(Guid.Parse("6f1c2a4e-93b1-4c55-8f0a-1d2e3f405162"), model.ProjectGuid);
        Assert.Equal((12, "Tower.rvt", 3), (model.ModelVersion, model.DisplayName, model.Tip.Version.VersionNumber));
        Assert.True(model.PathInProject.HasNoValue);

        var missing = new GetItemRequest { ProjectId = Tower, ItemId = ToUrn("urn:adsk.wipprod:dm.lineage:missing") };
        // An unknown lineage surfaces as an HttpRequestException carrying 404, not as an empty
        // item.
        var error = await Assert.ThrowsAnyAsync<HttpRequestException>(() => forge.GetItemAsync(missing, default));
        Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
    }

    [Fact]
    public async Task GetVersionItemGivesTheItemOwningTheVersion()
    {
        // The version urn names version 2, and the item that comes back has that version as its
        // tip.
        var request = new GetVersionItemRequest { ProjectId = Tower, VersionId = ToUrn("urn:adsk.wipprod:fs.file:vf.tower-site?version=2") };
        var item = (await gateway.Forge().GetVersionItemAsync(request, default)).Item;
        Assert.Equal(("urn:adsk.wipprod:dm.lineage:tower-site", "Site.dwg", 2), (item.Id, item.DisplayName, item.Tip.Version.VersionNumber));
    }

    [Fact]
    public async Task GetTopFoldersGivesTopFoldersOrTheProjectFilesFolder()
    {
        var forge = gateway.Forge();
        var all = await forge.GetTopFoldersAsync(new GetTopFoldersRequest { HubId = Hub, ProjectId = Tower }, default);
        Assert.Equal(["Project Files", "Plans"], all.Folders.Select(f => f.Name));

        // With ProjectFilesOnly set only one folder comes back, where the unfiltered call above
        // gave two.
        var projectFiles = await forge.GetTopFoldersAsync(new GetTopFoldersRequest { HubId = Hub, ProjectId = Tower, ProjectFilesOnly = true }, default);
        Assert.Equal("urn:adsk.wipprod:fs.folder:co.tower-files", projectFiles.Folders.Single().UrnId.ToString());
    }

    [Fact]
    public async Task GetFolderContentsPagesThroughFoldersItemsAndVersions()
    {
        var forge = gateway.Forge();
        // A page size of 4 covers folders and items together: Archive, Exports, Tower.rvt and
        // Notes.pdf fill the first page and leave Site.dwg for the second; the two versions are
        // not among the four.
        var request = new GetFolderContentsRequest { ProjectId = Tower, FolderUrn = ToUrn(ModelsFolder), PageParams = PageParams.CreateFirstPage(4) };
        var first = await forge.GetFolderContentsAsync(request, default);
        Assert.Equal(["Archive", "Exports"], first.Folders.Select(f => f.Name));
        Assert.Equal(["Tower.rvt", "Notes.pdf"], first.FolderItems.Select(i => i.DisplayName));
        Assert.Equal(Guid.Parse("8d2f4c1a-6b3e-4f59-a7c8-9e0d1f2a3b4c"), Assert.IsType<C4RModelItem>(first.FolderItems.First()).ModelGuid);
        Assert.Equal([3, 1], first.FolderItems.Select(i => i.Tip.Version.VersionNumber));
        Assert.Equal(2, first.Versions.Count());

        // The same request object is reused with only its page changed, so project and folder stay
        // the same.
        request.PageParams = first.NextPage.Value;
        var last = await forge.GetFolderContentsAsync(request, default);
        Assert.Equal("Site.dwg", last.FolderItems.Single().DisplayName);
        Assert.Empty(last.Folders);
        Assert.True(last.NextPage.HasNoValue);
        // As with projects, a response without a document gives null rather than throwing.
        Assert.Null(new GetFolderContentsResponse { Document = null }.FolderItems);
    }

    [Fact]
    public async Task CheckPermissionsGrantsOnlyWhereEveryActionIsGranted()
    {
        // Both items are asked for View and Create together; the notes item is refused because it
        // lacks at least one of them.
        var response = await gateway.Forge().CheckPermissionsAsync(PermissionRequest([ForgeDmActions.View, ForgeDmActions.Create], ModelItem, NotesItem), default);
        // The per-resource results sit deep in the response document, under the extension's own
        // data.
        var permissions = response.PermissionsData.Data.Extension.Data.Permissions;
        Assert.Equal([(ModelItem, true), (NotesItem, false)], permissions.Select(p => (p.Id, p.HasPermission)));
    }

    [Fact]
    public async Task RelationToPlansFolderFollowsTheFolderParents()
    {
        var forge = gateway.Forge();
        async Task<bool> UnderPlans(string folder) => (await forge.GetRelationToPlansFolderAsync(
            new GetRelationToPlansFolderRequest { ProjectId = Tower, FolderUrn = ToUrn(folder) }, default)).IsPlansFolderOrDescendantOf;
        // The sheets folder counts as under Plans because the check walks up its parents, while
        // the models folder is not.
        Assert.True(await UnderPlans("urn:adsk.wipprod:fs.folder:co.tower-sheets"));
        Assert.False(await UnderPlans(ModelsFolder));
    }

    [Fact]
    public async Task PostAnalyticsPostsAnEventTheGatewayKeeps()
    {
        var analytics = gateway.Bare<IAnalyticsClient, AnalyticsBareOptions>(s => s.AddAnalytics());
        await analytics.PostAnalyticsAsync(new PostAnalyticsRequest { AnalyticsData = new() { ["action"] = "open", ["count"] = 2 } }, default);
        var kept = gateway.State.Analytics.Last();
        Assert.Equal(("open", 2), ((string)kept["action"], (int)kept["count"]));
    }

    [Fact]
    public async Task GetFeatureFlagReadsUserFlagOrDefaultThroughTheCache()
    {
        // The caching handler is added ahead of the counter, so an answer served from the cache
        // never reaches the counter and Calls counts only requests that got past the cache.
        var counter = new CountingHandler();
        var flags = gateway.Bare<IFeatureFlagsClient, FeatureFlagsBareOptions>(
            s => s.AddFeatureFlags(),
            new RestClientPipelineBuilder().Add(new RestClientCachingHandler(new FeatureFlagsKeyGenerator())).Add(counter));
        async Task<bool> Flag(string name, string user, bool? defaultResult = null) => (await flags.GetFeatureFlagAsync(
            new GetFeatureFlagRequest { FeatureFlagName = name, UserId = user, DefaultResult = defaultResult }, default)).IsEnabled;

        Assert.True(await Flag("new-viewer", "user-ada"));
        Assert.True(await Flag("new-viewer", "user-ada"));
        // The repeated name and user pair was answered from the cache: still one call.
        Assert.Equal(1, counter.Calls);
        // A different user makes a different key and a second real request.
        Assert.False(await Flag("new-viewer", "user-bob"));
        Assert.Equal(2, counter.Calls);
        Assert.True(await Flag("unknown", "user-ada", true));
        // Same name and user as the line before but without a default, and the answer is false, so
        // the earlier answer was not reused here.
        Assert.False(await Flag("unknown", "user-ada"));
    }

    [Fact]
    public async Task JobsArePostedAndLookedUp()
    {
        var jobs = gateway.Bare<IJobsClient, JobsBareOptions>(s => s.AddOAuth1ClientFactory<IJobsClient, JobsClientFactory>());
        // The response data is a list of jobs; Single asserts that posting gave exactly one.
        var posted = (await jobs.PostJobAsync(new PostJobRequest { Document = new() { Data = new() { ProjectId = Tower, LineageUrn = ModelItem } } }, default)).Jobs.Data.Single();
        var byType = new PostJobByPublishTypeRequest { PublishType = PublishType.WithLinks, Document = new() { Data = new() { ProjectId = Tower, LineageUrn = NotesItem } } };
        var withLinks = (await jobs.PostJobByPublishTypeAsync(byType, default)).Jobs.Data.Single();
        Assert.Equal(("queued", NotesItem, Tower), (withLinks.Status, withLinks.LineageUrn, withLinks.ProjectId));

        var found = await jobs.GetJobAsync(new GetJobRequest { ProjectId = Tower, LineageUrn = ModelItem, JobId = posted.Id }, default);
        Assert.Equal(posted.Id, found.Jobs.Data.Single().Id);
        // With only ProjectId set, GetJob lists the project's jobs in the order they were posted;
        // this holds only while no other test in the class posts jobs for this project to the
        // shared gateway.
        Assert.Equal([posted.Id, withLinks.Id], (await jobs.GetJobAsync(new GetJobRequest { ProjectId = Tower }, default)).Jobs.Data.Select(j => j.Id));
    }

    [Fact]
    public async Task CreateProjectGivesTheProjectBackWithANewId()
    {
        var management = gateway.Bare<IManagementClient, ManagementBareOptions>(s => s.AddManagement());
        var project = new ManagementProject
        {
            Name = "Depot",
            Version = ProjectVersion.V7,
            ExternalServices = [new ExternalService { Id = "svc-1", Name = "Docs", Data = new() { ["region"] = "US" } }]
        };
        var created = (await management.CreateProjectAsync(new CreateProjectRequest { Project = project }, default)).Project;
        // The gateway assigns a fresh, non-empty id to the created project.
        Assert.NotEqual(Guid.Empty, created.Id);
        Assert.Equal(("Depot", ProjectVersion.V7), (created.Name, created.Version));
        // External services and their free-form data map make the round trip intact.
        Assert.Equal(("svc-1", "US"), (created.ExternalServices.Single().Id, created.ExternalServices.Single().Data["region"]));
    }

    [Fact]
    public async Task NotificationGivesStableChannelsAndTheConfiguration()
    {
        var notification = gateway.Resolve<INotificationClient, NotificationTwoLeggedOptions>(
            s => s.AddOAuth2Notification().ConfigureOAuth2TwoLeggedClient<INotificationClient, NotificationTwoLeggedOptions>(),
            o => o.RestClientOptions = gateway.Options());
        // Fresh guids keep these channels apart from any channel made earlier on the shared
        // gateway.
        Guid model = Guid.NewGuid(), project = Guid.NewGuid();

        var v1 = await notification.GetChannelAsync(new GetChannelRequest { ModelId = model }, default);
        // The first-version channel's Id is the model id written as a string.
        Assert.Equal(model.ToString(), v1.Id);
        // Asking again with SkipChannelCreation gives the channel that already exists.
        Assert.Equal(v1.ChannelId, (await notification.GetChannelAsync(new GetChannelRequest { ModelId = model, SkipChannelCreation = true }, default)).ChannelId);
        var v2 = await notification.GetChannelV2Async(new GetChannelRequestV2(project, model), default);
        // The second-version channel for the same model is a different one.
        Assert.NotEqual(v1.ChannelId, v2.ChannelId);
        // Adding a VersionUrn does not change which second-version channel comes back.
        Assert.Equal(v2.ChannelId, (await notification.GetChannelV2Async(new GetChannelRequestV2(project, model) { VersionUrn = "urn:v" }, default)).ChannelId);
        // SkipChannelCreation for a model that has no channel yet ends in an HTTP error instead of
        // a new channel.
        await Assert.ThrowsAnyAsync<HttpRequestException>(() => notification.GetChannelAsync(new GetChannelRequest { ModelId = Guid.NewGuid(), SkipChannelCreation = true }, default));

        var config = await notification.GetChannelConfigurationAsync(new GetChannelConfigurationRequest(), default);
        Assert.Equal(("sub-c-5f2e", "cipher-71ab", 300, 120), (config.SubscribeKey, config.CipherKey, config.PresenceTimeout, config.HeartbeatInterval));
    }

    [Fact]
    public async Task LoggingHandlerLogsDebugOnSuccessAndErrorThenRethrowsOnFailure()
    {
        var logger = new ListLogger();
        // Resolve is used directly because the options carry both a custom signer and a pipeline
        // holding the logging handler.
        var forge = gateway.Resolve<IForgeDmClient, ForgeDmBareOptions>(
            s => s.AddForge().ConfigureBareOptions<IForgeDmClient, ForgeDmBareOptions>(),
            o =>
            {
                o.RestClientOptions = gateway.Options(new RestClientAuthorization { CustomSigner = new TestSigner() });
                o.Builder = new RestClientPipelineBuilder().Add(new GatewayLoggingHandler(logger));
            });

        await forge.GetProjectsAsync(new GetProjectsRequest { HubId = Hub, PageParams = PageParams.CreateFirstPage(2) }, default);
        // A successful call leaves exactly one entry, at Debug level.
        var (level, success, _) = logger.Entries.Single();
        Assert.Equal(LogLevel.Debug, level);
        Assert.Equal("GET", success[HttpLoggingFields.Method]);
        // The first page sends page[size]=2 and an empty page[cursor], percent-encoded;
        // BaseAddress already ends with a slash, so the path follows it directly.
        Assert.Equal($"{gateway.BaseAddress}dm/v1/hubs/{Hub}/projects?page%5Bsize%5D=2&page%5Bcursor%5D=", success[HttpLoggingFields.Url].ToString());
        // The signer's delay makes the measured duration above zero.
        Assert.True((long)success[HttpLoggingFields.Duration] > 0);
        Assert.Equal(HttpStatusCode.OK, success[HttpLoggingFields.ResponseCode]);
        // Only the trace header appears in the logged request headers, though the signer also adds
        // Authorization and x-ads-gateway-secret.
        Assert.Equal("{x-ads-trace=trace-1}", success[HttpLoggingFields.RequestHeaders]);

        var missing = new GetItemRequest { ProjectId = Tower, ItemId = ToUrn("urn:adsk.wipprod:dm.lineage:missing") };
        // On failure the handler logs at Error with the very exception the caller receives, so it
        // is rethrown, not wrapped.
        var thrown = await Assert.ThrowsAnyAsync<HttpRequestException>(() => forge.GetItemAsync(missing, default));
        var (errorLevel, failure, logged) = logger.Entries.Last();
        Assert.Equal((LogLevel.Error, thrown), (errorLevel, logged));
        Assert.Equal(HttpStatusCode.NotFound, failure[HttpLoggingFields.ResponseCode]);
    }

    /// <summary>
    /// Builds a permission check for the tower project: the given actions go into the extension,
    /// and each item id becomes a resource of the items type.
    /// </summary>
    internal static CheckPermissionRequest PermissionRequest(string[] actions, params string[] items) => new()
    {
        ProjectId = Tower,
        Document = new DocumentRoot<CheckPermissionAttributes>
        {
            Data = new CheckPermissionAttributes
            {
                Extension = new CheckPermissionExtension { ActionData = new PermissionCommandData { RequiredActions = actions } },
                Resources = items.Select(i => new Resource { Id = i, Type = ForgeDmEntityTypes.Items }).ToList()
            }
        }
    };

    /// <summary>
    /// A caller's signer: adds a token, a secret and a trace header, and takes a little time.
    /// </summary>
    private sealed class TestSigner : IRestRequestSigner
    {
        public const int DelayMilliseconds = 20;

        public int Signed { get; private set; }

        public async Task SignAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Counted on every call, before the headers are added.
            Signed++;
            request.Headers.TryAddWithoutValidation("Authorization", "Bearer user-token");
            request.Headers.TryAddWithoutValidation("x-ads-gateway-secret", "secret");
            request.Headers.TryAddWithoutValidation("x-ads-trace", "trace-1");
            // The token is passed on, so cancelling the request ends the wait with an exception;
            // the delay also keeps the logged duration above zero.
            await Task.Delay(DelayMilliseconds, cancellationToken);
        }
    }

    private sealed class CountingHandler : RestClientPipelineDelegatingHandler
    {
        public int Calls { get; private set; }

        public override Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            Calls++;
            // The call goes on down the pipeline after counting, so the request is still sent.
            return base.InvokeAsync(context, cancellationToken);
        }
    }

    private sealed class ListLogger : ILogger
    {
        public List<(LogLevel Level, Dictionary<string, object> Event, Exception Exception)> Entries { get; } = [];

        /// <summary>
        /// No scope is kept; BeginScope gives null.
        /// </summary>
        public IDisposable BeginScope<TState>(TState state) where TState : notnull => null;

        /// <summary>
        /// Every level is enabled, so no entry is filtered out before Log.
        /// </summary>
        public bool IsEnabled(LogLevel logLevel) => true;

        /// <summary>
        /// A state that is not a string-to-object dictionary is recorded with a null event map.
        /// </summary>
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter) =>
            Entries.Add((logLevel, state as Dictionary<string, object>, exception));
    }
}
