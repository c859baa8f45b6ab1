/*
 * Configures and runs the web host with interactive server components, the cloud services built
 * from the CloudData setting, static files and the App root.
 */
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Rhubarb_Web;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddRhubarbCloud(builder.Configuration["CloudData"]);

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
// Maps the node_modules folder to /lib, where the lib/bootstrap links in App point.
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Path.Combine(builder.Environment.ContentRootPath, "node_modules")),
    RequestPath = "/lib",
});
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(Rhubarb_Shared.Pages.Index).Assembly);
app.Run();
