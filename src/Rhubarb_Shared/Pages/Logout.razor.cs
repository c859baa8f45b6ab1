/*
 * Signs the user out when /LogOut opens by awaiting client.LogOut during initialisation; it
 * renders nothing and does not navigate.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using RhubarbCloudClient;

namespace Rhubarb_Shared.Pages;

[Route("/LogOut")]
public class LogOut : ComponentBase
{
    [Inject] NavigationManager nav { get; set; }
    [Inject] RhubarbAPIClient client { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        await client.LogOut();
    }
}
