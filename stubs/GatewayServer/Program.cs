// Starts the stand-in gateway: dotnet run --project stubs/GatewayServer -- --urls http://127.0.0.1:5080 [--data file.json]
GatewayServer.Gateway.Create(args).Run();
