// Stand-in for the store platform's web API (under /web_api/) and the media hosting service
// (under /media/), which can't be had here. Start:
//   dotnet run --project stubs/StoreApi -- --urls http://127.0.0.1:5080 --store stubs/StoreApi/store.json
StoreApi.StoreApiServer.Create(args).Run();
