// Stand-in for the app's REST backend (user, org, admin, product, form, invoice services), written for local runs and tests.
// Start: dotnet run --project stubs/ApiServer -- --urls http://127.0.0.1:5080
EventCheckIn.ApiServer.ApiServerApp.Create(args).Run();
