// Starts the server stand-in: dotnet run --project stubs/WelmerioServer -- PORT [DATA_FILE]
var port = args.Length > 0 ? args[0] : "5080";
var app = Welmerio.Server.WelmerioServer.Create($"http://127.0.0.1:{port}", args.Length > 1 ? args[1] : null);
app.Run();
