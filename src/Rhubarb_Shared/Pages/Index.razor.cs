/*
 * Serves the root URL as a page that only shows a loading screen and forwards the visitor
 * elsewhere. After each render it subscribes a login handler that goes to "/Client/@me", goes
 * there at once if already logged in, and goes to "/login" whenever the client reports being
 * online.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Rhubarb_Shared.Elements;
using RhubarbCloudClient.Model;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;

namespace Rhubarb_Shared.Pages
{
    [Route("/")]
    public class Index : ComponentBase
    {
        [Inject]
        private NavigationManager nav { get; set; }
        [Inject]
        private RhubarbCloudClient.Localisation loc { get; set; }
        [Inject]
        private RhubarbCloudClient.RhubarbAPIClient client { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<LoadingScreen>(0);
            builder.CloseComponent();
        }

        /// <summary>
        /// Both checks run independently, so when IsLogin and IsOnline both hold, two navigations
        /// are issued and "/login" is requested last.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            this.client.OnLogin += (PrivateUser user) => this.nav.NavigateTo("/Client/@me");
            if (this.client.IsLogin) this.nav.NavigateTo("/Client/@me");
            if( this.client.IsOnline) this.nav.NavigateTo("/login");
        }
    }
}
