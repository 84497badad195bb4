/*
 * Unit tests pin down rules of the client's types without calling any gateway. They cover how
 * version ids reduce to URN ids and how page parameters are built and parsed from query strings
 * and document links. They also cover how an item gets its tip version, how model GUID strings are
 * read, how feature-flag cache keys are formed and how a permission check is serialized. Each test
 * builds its inputs directly, and the private Context record hands a request to the key generator.
 */
using Autodesk.Gateway.Client.Entities;
using Autodesk.Gateway.Client.Entities.Generic;
using Autodesk.Gateway.Client.Feature;
using Autodesk.Http;
using JsonApiSerializer;
using JsonApiSerializer.JsonApi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Version = Autodesk.Gateway.Client.Entities.Generic.Version;

namespace Autodesk.Gateway.Client.Tests;

/// <summary>
/// The rules of the first commit's code that the jobs rest on, without a gateway.
/// </summary>
public class RuleTests
{
    [Fact]
    public void UrnEntityIdDropsTheQueryAndKeepsTheUrnIdOfAnUnparsableId()
    {
        // The "?version=2" query is cut off, so UrnId keeps only the URN part.
        var version = new Version { Id = "urn:adsk.wipprod:fs.file:vf.abc?version=2" };
        Assert.Equal("urn:adsk.wipprod:fs.file:vf.abc", version.UrnId.ToString());

        // An id that does not parse changes Id but leaves UrnId at the last URN it parsed.
        version.Id = "not a urn";
        Assert.Equal(("not a urn", "urn:adsk.wipprod:fs.file:vf.abc"), (version.Id, version.UrnId.ToString()));
    }

    [Fact]
    public void PageParamsFirstAndLaterPages()
    {
        var first = PageParams.CreateFirstPage(5);
        // A first page carries a size and an empty cursor, while a later page carries only a
        // cursor.
        Assert.Equal(((int?)5, ""), (first.Size, first.Cursor));
        var later = PageParams.CreateNonFirstPage("c1");
        Assert.Equal(((int?)null, "c1"), (later.Size, later.Cursor));

        // A size of zero and an empty cursor are both rejected.
        Assert.Throws<ArgumentOutOfRangeException>(() => PageParams.CreateFirstPage(0));
        Assert.Throws<ArgumentException>(() => PageParams.CreateNonFirstPage(""));
    }

    [Fact]
    public void PageParamsFromQueryStringPrefersTheCursor()
    {
        // Brackets are accepted both literally and percent-encoded.
        Assert.Equal("c1", PageParams.FromQueryString("?page[cursor]=c1").Value.Cursor);
        Assert.Equal(50, PageParams.FromQueryString("?page%5Bsize%5D=50").Value.Size);
        // When size and cursor are both present, only the cursor survives and Size becomes null.
        var both = PageParams.FromQueryString("?page%5Bsize%5D=50&page%5Bcursor%5D=c2").Value;
        Assert.Equal(((int?)null, "c2"), (both.Size, both.Cursor));

        // A missing page key, a non-numeric size or an empty query gives no value.
        Assert.True(PageParams.FromQueryString("?other=1").HasNoValue);
        Assert.True(PageParams.FromQueryString("?page[size]=many").HasNoValue);
        Assert.True(PageParams.FromQueryString("").HasNoValue);
        // A size of zero throws instead of giving no value, so the same range check as
        // CreateFirstPage applies.
        Assert.Throws<ArgumentOutOfRangeException>(() => PageParams.FromQueryString("?page[size]=0"));
    }

    [Fact]
    public void PageParamsFromDocumentLinksNeedsAPresentNonEmptyLink()
    {
        // "next" holds a usable cursor, "prev" is empty, and "first" is absent.
        var links = new Links { ["next"] = new Link { Href = "http://127.0.0.1/x?page%5Bcursor%5D=c3" }, ["prev"] = new Link { Href = "" } };
        Assert.Equal("c3", PageParams.FromDocumentLinks(links, "next").Value.Cursor);
        Assert.True(PageParams.FromDocumentLinks(links, "prev").HasNoValue);
        Assert.True(PageParams.FromDocumentLinks(links, "first").HasNoValue);
    }

    [Fact]
    public void UpdateItemLeavesTheItemWithoutVersionsTipOrC4RData()
    {
        var tip = new Tip { Id = "urn:ex:fs.file:vf.a?version=1" };
        var item = new Item { Tip = tip, Extension = new Extension { Type = C4RModelItem.C4RModelExtensionType } };
        var version = new Version { Id = "urn:ex:fs.file:vf.a?version=1", Extension = new JObject { ["type"] = "versions:x" } };

        // A null or empty version list returns the same item and leaves the tip's Version unset.
        Assert.Same(item, EntitiesHelpers.UpdateItem(item, null));
        Assert.Same(item, EntitiesHelpers.UpdateItem(item, []));
        Assert.Null(tip.Version);

        // An item with no tip is returned unchanged.
        var noTip = new Item { Extension = item.Extension };
        Assert.Same(noTip, EntitiesHelpers.UpdateItem(noTip, [version]));

        // A version with the tip's id is attached to the tip.
        Assert.Same(item, EntitiesHelpers.UpdateItem(item, [version]));
        Assert.Same(version, tip.Version);
    }

    [Fact]
    public void C4RModelGuidsArePlainOrGuidPrefixedElseEmpty()
    {
        var guid = Guid.NewGuid();
        // The model GUID is plain, and the project GUID has a "GUID" prefix before the same value.
        var item = new C4RModelItem { ModelGuidString = guid.ToString(), ProjectGuidString = "GUID" + guid };
        Assert.Equal((guid, guid), (item.ModelGuid, item.ProjectGuid));

        // Strings that do not parse, including an empty one, read as Guid.Empty.
        item.ModelGuidString = "GUID-not-a-guid";
        item.ProjectGuidString = "";
        Assert.Equal((Guid.Empty, Guid.Empty), (item.ModelGuid, item.ProjectGuid));
    }

    [Fact]
    public void FeatureFlagsKeyGeneratorJoinsUserKindFlagAndDefault()
    {
        // Each request is wrapped in Context so GenerateKey can reach it through RequestContext.
        static string Key(RestRequest request) => new FeatureFlagsKeyGenerator().GenerateKey(new Context(request));

        var full = new GetFeatureFlagRequest { UserId = "u1", LdTestingKindId = "k1", FeatureFlagName = "flag", DefaultResult = true };
        // The key joins the type name, user, kind, flag and default with hyphens.
        Assert.Equal("GetFeatureFlagRequest-u1-k1-flag-True", Key(full));
        // A missing user becomes "global", a missing kind becomes "no-kind", and an unset default
        // leaves the last segment empty.
        Assert.Equal("GetFeatureFlagRequest-global-no-kind-flag-", Key(new GetFeatureFlagRequest { FeatureFlagName = "flag" }));
        // Requests other than feature-flag requests get an empty key.
        Assert.Equal("", Key(new GetHubsRequest()));
    }

    [Fact]
    public void CheckPermissionRequestIsWrittenAsACommandDocument()
    {
        var request = JobTests.PermissionRequest(["view"], "urn:adsk.wipprod:dm.lineage:a");
        // The serialized text is parsed back so the comparison depends on structure, not
        // formatting.
        var written = JObject.Parse(JsonConvert.SerializeObject(request.Document, new JsonApiSerializerSettings()));

        var expected = JObject.Parse("""
            {"data":{"type":"commands",
              "attributes":{"extension":{"type":"commands:autodesk.core:CheckPermission","version":"1.0","data":{"requiredActions":["view"]}}},
              "relationships":{"resources":{"data":[{"id":"urn:adsk.wipprod:dm.lineage:a","type":"items"}]}}}}
            """);
        // DeepEquals ignores property order, and the written JSON serves as the failure message.
        Assert.True(JToken.DeepEquals(expected, written), written.ToString());
    }

    /// <summary>
    /// Only a request is supplied, and these tests give no response context.
    /// </summary>
    private sealed record Context(RestRequest Request) : IRestClientContext
    {
        public RequestContext RequestContext => new() { Request = Request };

        public ResponseContext ResponseContext => null;
    }
}
