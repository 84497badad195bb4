// Stand-in for the gateway web services that the clients of src/ call: data management, analytics, feature flags,
// jobs, project management and notification channels. It is not the real service: it answers every route the
// clients' attributes name, computed from a JSON data file (gateway-data.json beside it unless --data names
// another) and from what was posted to it since it started, and writes one line per request to stdout.
//
// The data file holds:
//   hubs:        [{ id, name, region }]
//   projects:    [{ id, hubId, name, guid, rootFolder, projectFilesFolder, plansFolder }] (folder ids, or null)
//   folders:     [{ id, name, parent }]; a project's top folders are the children of its root folder
//   items:       [{ id, name, folder, tip, extension: { type } }]; tip is the id of the item's tip version
//   versions:    [{ id, item, name, versionNumber, mimeType, extension: { type, data } }]
//   permissions: { resource id: [ granted actions ] }
//   featureFlags: { flag name: { enabled, users: { user id: enabled } } }
//   channelConfiguration: { type, subscribeKey, cipherKey, presenceTimeout, heartbeatInterval }
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GatewayServer;

/// <summary>
/// Builds the stand-in gateway; Program runs it, tests start it in-process.
/// </summary>
public static class Gateway
{
    private const string JsonApi = "application/vnd.api+json";

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.ClearProviders();
        string dataFile = builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "gateway-data.json");
        var data = JsonSerializer.Deserialize<GatewayData>(File.ReadAllText(dataFile), JsonSerializerOptions.Web);
        var state = new GatewayState();
        builder.Services.AddSingleton(state);

        var app = builder.Build();
        app.Use(async (context, next) =>
        {
            await next();
            Console.WriteLine($"{context.Request.Method} {context.Request.Path}{context.Request.QueryString} {context.Response.StatusCode}");
        });

        MapDataManagement(app, data);
        MapServices(app, data, state);
        return app;
    }

    private static void MapDataManagement(WebApplication app, GatewayData data)
    {
        app.MapGet("dm/v1/hubs", () => Document(new JsonObject
        {
            ["data"] = new JsonArray(data.Hubs.Select(h => Resource("hubs", h.Id, new JsonObject { ["name"] = h.Name, ["region"] = h.Region })).ToArray())
        }));

        app.MapGet("dm/v1/hubs/{hubId}/projects", (string hubId, HttpRequest request) =>
            !data.Hubs.Any(h => h.Id == hubId) ? Results.NotFound() : Page(request, data.Projects.Where(p => p.HubId == hubId).ToList(), page => new JsonObject
            {
                ["data"] = new JsonArray(page.Select(p => Resource(
                    "projects", p.Id,
                    new JsonObject { ["name"] = p.Name, ["c4rProject"] = new JsonObject { ["id"] = p.Guid } },
                    new JsonObject { ["rootFolder"] = new JsonObject { ["data"] = Identifier("folders", p.RootFolder) } })).ToArray())
            }));

        app.MapGet("dm/v1/hubs/{hubId}/projects/{projectId}/topFolders", (string hubId, string projectId, HttpRequest request) =>
        {
            var project = data.Projects.FirstOrDefault(p => p.Id == projectId && p.HubId == hubId);
            if (project == null)
            {
                return Results.NotFound();
            }

            bool projectFilesOnly = Flag(request, "projectFilesOnly");
            var folders = data.Folders.Where(f => f.Parent == project.RootFolder && (!projectFilesOnly || f.Id == project.ProjectFilesFolder));
            return Results.Json(folders.Select(f =>
            {
                var folder = FolderAttributes(data, f);
                folder["id"] = f.Id;
                return folder;
            }));
        });

        app.MapGet("dm/v1/projects/{projectId}/folders/{folderUrn}/contents", (string folderUrn, HttpRequest request) =>
        {
            if (!data.Folders.Any(f => f.Id == folderUrn))
            {
                return Results.NotFound();
            }

            var contents = data.Folders.Where(f => f.Parent == folderUrn).Cast<object>()
                .Concat(data.Items.Where(i => i.Folder == folderUrn)).ToList();
            return Page(request, contents, page => new JsonObject
            {
                ["data"] = new JsonArray(page.Select(c => c is FolderData folder
                    ? Resource("folders", folder.Id, FolderAttributes(data, folder))
                    : ItemResource((ItemData)c, null)).ToArray()),
                ["included"] = new JsonArray(page.OfType<ItemData>().Select(i => VersionResource(data, i.Tip)).ToArray())
            });
        });

        app.MapGet("dm/v1/projects/{projectId}/items/{itemUrn}", (string itemUrn, HttpRequest request) =>
            ItemDocument(data, data.Items.FirstOrDefault(i => i.Id == itemUrn), Flag(request, "includePathInProject")));

        app.MapGet("dm/v1/projects/{projectId}/versions/{versionUrn}/item", (string versionUrn) =>
            ItemDocument(data, data.Items.FirstOrDefault(i => i.Id == data.Versions.FirstOrDefault(v => v.Id == versionUrn)?.Item), false));

        app.MapPost("dm/v1/projects/{projectId}/commands", async (HttpRequest request) =>
        {
            var command = (await JsonNode.ParseAsync(request.Body))?["data"];
            var extension = command?["attributes"]?["extension"];
            var required = extension?["data"]?["requiredActions"]?.AsArray().Select(a => (string)a).ToList() ?? new List<string>();
            var resources = command?["relationships"]?["resources"]?["data"]?.AsArray() ?? new JsonArray();

            var permissions = resources.Select(r => new JsonObject
            {
                ["type"] = (string)r["type"],
                ["id"] = (string)r["id"],
                ["permission"] = data.Permissions.TryGetValue((string)r["id"], out var granted) && required.All(granted.Contains)
            });
            return Document(new JsonObject
            {
                ["data"] = Resource("commands", Guid.NewGuid().ToString(), new JsonObject
                {
                    ["status"] = "committed",
                    ["extension"] = new JsonObject
                    {
                        ["type"] = (string)extension?["type"],
                        ["version"] = (string)extension?["version"],
                        ["data"] = new JsonObject
                        {
                            ["requiredActions"] = new JsonArray(required.Select(a => JsonValue.Create(a)).ToArray()),
                            ["permissions"] = new JsonArray(permissions.ToArray())
                        }
                    }
                })
            });
        });

        app.MapGet("dm/v1/projects/{projectId}/folders/{folderUrn}/relationToPlansFolder", (string projectId, string folderUrn) =>
        {
            var project = data.Projects.FirstOrDefault(p => p.Id == projectId);
            if (project == null || !data.Folders.Any(f => f.Id == folderUrn))
            {
                return Results.NotFound();
            }

            bool underPlans = project.PlansFolder != null && Ancestry(data, folderUrn).Any(f => f.Id == project.PlansFolder);
            return Results.Json(new { folderId = folderUrn, isPlansFolderOrDescendantOf = underPlans });
        });
    }

    private static void MapServices(WebApplication app, GatewayData data, GatewayState state)
    {
        var jobs = new List<JsonObject>();
        var channels = new Dictionary<string, string>();

        app.MapPost("analytics", async (HttpRequest request) =>
        {
            var analyticsEvent = await JsonNode.ParseAsync(request.Body);
            lock (state.Analytics)
            {
                state.Analytics.Add(analyticsEvent);
            }

            Console.WriteLine($"analytics event {analyticsEvent?.ToJsonString()}");
            return Results.NoContent();
        });

        app.MapGet("featureflags/{name}", (string name, HttpRequest request) =>
        {
            string user = request.Headers["x-ads-ctx-user"];
            bool enabled = data.FeatureFlags.TryGetValue(name, out var flag)
                ? (user != null && flag.Users != null && flag.Users.TryGetValue(user, out bool own) ? own : flag.Enabled)
                : Flag(request, "defaultResult");
            return Results.Json(new { isEnabled = enabled });
        });

        async Task<IResult> PostJob(HttpRequest request, string publishType)
        {
            var attributes = (await JsonNode.ParseAsync(request.Body))?["data"]?["attributes"];
            var job = Resource("jobs", Guid.NewGuid().ToString(), new JsonObject
            {
                ["projectId"] = (string)attributes?["projectId"],
                ["lineageUrn"] = (string)attributes?["lineageUrn"],
                ["status"] = "queued",
                ["publishType"] = publishType
            });
            lock (jobs)
            {
                jobs.Add(job);
                return Document(new JsonObject { ["data"] = job.DeepClone() });
            }
        }

        app.MapPost("v1/jobs", (HttpRequest request) => PostJob(request, null));
        app.MapPost("v1/jobs/{publishType}", (string publishType, HttpRequest request) => PostJob(request, publishType));

        app.MapGet("v1/jobs", (HttpRequest request) =>
        {
            bool Matches(string value, string wanted) => string.IsNullOrEmpty(wanted) || value == wanted;
            lock (jobs)
            {
                var found = jobs.Where(j => Matches((string)j["id"], request.Query["jobId"])
                    && Matches((string)j["attributes"]["projectId"], request.Query["projectId"])
                    && Matches((string)j["attributes"]["lineageUrn"], request.Query["lineageUrn"]));
                return Document(new JsonObject { ["data"] = new JsonArray(found.Select(j => j.DeepClone()).ToArray()) });
            }
        });

        app.MapPost("management/projects", async (HttpRequest request) =>
        {
            var project = (await JsonNode.ParseAsync(request.Body, new JsonNodeOptions { PropertyNameCaseInsensitive = true })).AsObject();
            if (!Guid.TryParse((string)project["id"], out Guid id) || id == Guid.Empty)
            {
                id = Guid.NewGuid();
                project["id"] = id.ToString();
            }

            return Results.Text(project.ToJsonString(), "application/json");
        });

        IResult Channel(string key, string modelId, HttpRequest request)
        {
            string channelId;
            lock (channels)
            {
                if (!channels.TryGetValue(key, out channelId))
                {
                    if (Flag(request, "skipChannelCreation"))
                    {
                        return Results.NotFound();
                    }

                    channels[key] = channelId = Guid.NewGuid().ToString("N");
                }
            }

            return Document(new JsonObject { ["data"] = Resource("channels", modelId, new JsonObject { ["channelId"] = channelId }) });
        }

        app.MapGet("channel/v1/config", (HttpRequest request) =>
        {
            var attributes = data.ChannelConfiguration.DeepClone().AsObject();
            attributes.Remove("type");
            return Results.Json(new JsonObject
            {
                ["data"] = new JsonObject { ["type"] = (string)data.ChannelConfiguration["type"], ["attributes"] = attributes },
                ["links"] = new JsonObject { ["self"] = $"{request.Scheme}://{request.Host}{request.PathBase}{request.Path}" }
            });
        });
        app.MapGet("channel/v1/{modelId}", (string modelId, HttpRequest request) => Channel(modelId, modelId, request));
        app.MapGet("channel/v1/{projectId}/{modelId}", (string projectId, string modelId, HttpRequest request) =>
            Channel(projectId + "/" + modelId, modelId, request));
    }

    /// <summary>
    /// One page: a first page by page[size], a later one by page[cursor] ("offset-size") alone;
    /// without either, everything. The next link is written as an object, the previous as a string.
    /// </summary>
    private static IResult Page<T>(HttpRequest request, List<T> all, Func<List<T>, JsonObject> document)
    {
        int offset = 0;
        int size = Math.Max(all.Count, 1);
        string cursor = request.Query["page[cursor]"];
        string[] position = cursor?.Split('-') ?? [];

        if (!string.IsNullOrEmpty(cursor)
            && (position.Length != 2 || !int.TryParse(position[0], out offset) || !int.TryParse(position[1], out size)))
        {
            return Results.BadRequest();
        }

        if (string.IsNullOrEmpty(cursor) && !string.IsNullOrEmpty(request.Query["page[size]"])
            && !int.TryParse(request.Query["page[size]"], out size))
        {
            return Results.BadRequest();
        }

        if (size <= 0 || offset < 0)
        {
            return Results.BadRequest();
        }

        var result = document(all.Skip(offset).Take(size).ToList());
        string Link(int start) => $"{request.Scheme}://{request.Host}{request.PathBase}{request.Path}?page%5Bcursor%5D={start}-{size}";
        var links = new JsonObject();
        if (offset + size < all.Count)
        {
            links["next"] = new JsonObject { ["href"] = Link(offset + size) };
        }

        if (offset > 0)
        {
            links["prev"] = Link(Math.Max(0, offset - size));
        }

        result["links"] = links;
        return Document(result);
    }

    private static IResult ItemDocument(GatewayData data, ItemData item, bool includePathInProject)
    {
        if (item == null)
        {
            return Results.NotFound();
        }

        string path = string.Join("/", Ancestry(data, item.Folder).Where(f => f.Parent != null).Reverse().Select(f => f.Name));
        return Document(new JsonObject
        {
            ["data"] = ItemResource(item, includePathInProject ? path : null),
            ["included"] = new JsonArray(VersionResource(data, item.Tip))
        });
    }

    private static JsonObject ItemResource(ItemData item, string pathInProject)
    {
        var attributes = new JsonObject { ["displayName"] = item.Name, ["extension"] = item.Extension?.DeepClone() };
        if (pathInProject != null)
        {
            attributes["pathInProject"] = pathInProject;
        }

        return Resource("items", item.Id, attributes, new JsonObject { ["tip"] = new JsonObject { ["data"] = Identifier("versions", item.Tip) } });
    }

    private static JsonObject VersionResource(GatewayData data, string versionId)
    {
        var version = data.Versions.First(v => v.Id == versionId);
        return Resource("versions", version.Id, new JsonObject
        {
            ["name"] = version.Name,
            ["displayName"] = version.Name,
            ["versionNumber"] = version.VersionNumber,
            ["mimeType"] = version.MimeType,
            ["extension"] = version.Extension?.DeepClone()
        });
    }

    private static JsonObject FolderAttributes(GatewayData data, FolderData folder)
    {
        return new JsonObject
        {
            ["name"] = folder.Name,
            ["displayName"] = folder.Name,
            ["objectCount"] = data.Folders.Count(f => f.Parent == folder.Id) + data.Items.Count(i => i.Folder == folder.Id)
        };
    }

    /// <summary>
    /// The folder, then its parent, up to the project's root folder.
    /// </summary>
    private static IEnumerable<FolderData> Ancestry(GatewayData data, string folderId)
    {
        for (var folder = data.Folders.FirstOrDefault(f => f.Id == folderId); folder != null; folder = data.Folders.FirstOrDefault(f => f.Id == folder.Parent))
        {
            yield return folder;
        }
    }

    private static bool Flag(HttpRequest request, string name)
    {
        return bool.TryParse(request.Query[name], out bool value) && value;
    }

    private static JsonObject Identifier(string type, string id)
    {
        return new JsonObject { ["type"] = type, ["id"] = id };
    }

    private static JsonObject Resource(string type, string id, JsonObject attributes, JsonObject relationships = null)
    {
        var resource = Identifier(type, id);
        resource["attributes"] = attributes;
        if (relationships != null)
        {
            resource["relationships"] = relationships;
        }

        return resource;
    }

    private static IResult Document(JsonObject document)
    {
        return Results.Text(document.ToJsonString(), JsonApi);
    }
}

/// <summary>
/// What the gateway was sent that tests look at: the analytics events, in order.
/// </summary>
public class GatewayState
{
    public List<JsonNode> Analytics { get; } = new();
}

public record GatewayData(
    List<HubData> Hubs,
    List<ProjectData> Projects,
    List<FolderData> Folders,
    List<ItemData> Items,
    List<VersionData> Versions,
    Dictionary<string, string[]> Permissions,
    Dictionary<string, FlagData> FeatureFlags,
    JsonObject ChannelConfiguration);

public record HubData(string Id, string Name, string Region);

public record ProjectData(string Id, string HubId, string Name, string Guid, string RootFolder, string ProjectFilesFolder, string PlansFolder);

public record FolderData(string Id, string Name, string Parent);

public record ItemData(string Id, string Name, string Folder, string Tip, JsonObject Extension);

public record VersionData(string Id, string Item, string Name, int VersionNumber, string MimeType, JsonObject Extension);

public record FlagData(bool Enabled, Dictionary<string, bool> Users);
