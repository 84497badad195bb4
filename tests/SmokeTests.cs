using Autodesk.Gateway.Client.Entities;

namespace Autodesk.Gateway.Client.Tests;

public class SmokeTests(GatewayFixture gateway) : IClassFixture<GatewayFixture>
{
    [Fact]
    public async Task Hubs()
    {
        var hubs = await gateway.Forge().GetHubsAsync(new GetHubsRequest(), default);
        Assert.Equal(["North Office", "South Office"], hubs.Hubs.Data.Select(h => h.Name));
    }
}
