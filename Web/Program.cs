using RackPeek.Domain;
using RackPeek.Domain.Persistence;
using Shared.Rcl;
using Web.Components;

var builder = WebApplication.CreateBuilder(args);
// Serves the framework's and src's static files (blazor.web.js) from a build as well as from a
// publish.
builder.WebHost.UseStaticWebAssets();

// The folder that holds config/config.yaml: --DataFolder or the DataFolder environment variable,
// else the content root.
var dataFolder = builder.Configuration["DataFolder"] ?? builder.Environment.ContentRootPath;
builder.Services.AddDomainServices(dataFolder);
builder.Services.AddCommands();
builder.Services.AddScoped<IConsoleEmulator, ConsoleEmulator>();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();

var app = builder.Build();

var store = app.Services.GetRequiredService<ITextFileStore>();
if (!await store.ExistsAsync(DomainServiceCollectionExtensions.ConfigPath))
    await store.WriteAllTextAsync(DomainServiceCollectionExtensions.ConfigPath, "resources: []\n");

app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(Cli).Assembly);

app.Run();
