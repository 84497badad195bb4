using Autodesk.Gateway.Client;
using Autodesk.Gateway.Client.Forge;
using Autodesk.Gateway.Client.Shared;
using Autodesk.Http;
using Autodesk.Http.Pipeline;
using GatewayServer;
using StandInGateway = GatewayServer.Gateway;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Gateway.Client.Tests;

/// <summary>
/// One stand-in gateway on 127.0.0.1 and a free port for a whole test class, and the way a caller
/// registers, configures and resolves a client against it.
/// </summary>
public sealed class GatewayFixture : IAsyncLifetime
{
    private WebApplication _gateway;

    public Uri BaseAddress { get; private set; }

    public GatewayState State => _gateway.Services.GetRequiredService<GatewayState>();

    public async Task InitializeAsync()
    {
        _gateway = StandInGateway.Create(["--urls", "http://127.0.0.1:0"]);
        await _gateway.StartAsync();
        BaseAddress = new Uri(_gateway.Urls.Single());
    }

    public async Task DisposeAsync() => await _gateway.DisposeAsync();

    public RestClientOptions Options(RestClientAuthorization authorization = null) =>
        new() { BaseAddress = BaseAddress, Authorization = authorization };

    /// <summary>
    /// Registers with <paramref name="register"/>, sets the options object of type TOptions,
    /// then resolves TClient from the container.
    /// </summary>
    public TClient Resolve<TClient, TOptions>(Action<IServiceCollection> register, Action<TOptions> configure)
        where TOptions : class
    {
        var services = new ServiceCollection();
        register(services);
        services.Configure(configure);
        return services.BuildServiceProvider().GetRequiredService<TClient>();
    }

    /// <summary>
    /// A client registered bare (Add* + ConfigureBareOptions) over the given pipeline.
    /// </summary>
    public TClient Bare<TClient, TOptions>(Func<IServiceCollection, IServiceCollection> add, RestClientPipelineBuilder builder = null)
        where TClient : class
        where TOptions : BareOptions, new() =>
        Resolve<TClient, TOptions>(
            s => add(s).ConfigureBareOptions<TClient, TOptions>(),
            o => { o.RestClientOptions = Options(); o.Builder = builder ?? new RestClientPipelineBuilder(); });

    public IForgeDmClient Forge(RestClientPipelineBuilder builder = null) =>
        Bare<IForgeDmClient, ForgeDmBareOptions>(s => s.AddForge(), builder);
}
