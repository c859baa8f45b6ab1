using Microsoft.Extensions.DependencyInjection;
using RhubarbCloudClient;

namespace Rhubarb_Web
{
    public static class RhubarbServices
    {
        // The services that the pages inject: one stand-in cloud server for the program, one client per browser connection.
        public static IServiceCollection AddRhubarbCloud(this IServiceCollection services, string cloudData)
        {
            services.AddSingleton<Localisation>();
            services.AddSingleton(CloudServer.FromFile(cloudData));
            services.AddScoped<RhubarbAPIClient>();
            return services;
        }
    }
}
