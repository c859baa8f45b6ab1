/*
 * Renders a full loading screen: a spinning-cube container with a "Did You Know" caption and a
 * localised random fact, plus a footer bar of outside links. The fact is picked once during
 * initialisation and again five seconds after every render. Because each new pick calls
 * StateHasChanged, which triggers another render and so another OnAfterRenderAsync, the fact keeps
 * rotating every five seconds while the component is shown.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using RhubarbCloudClient;
using System;
using System.Threading.Tasks;

namespace Rhubarb_Shared.Elements
{
    public class LoadingScreen : ComponentBase
    {
        /// <summary>
        /// Starting value that the first UpdateText call compares against; it is replaced during
        /// OnInitialized before the first render.
        /// </summary>
        private string randomText = "Rhubarb has random LoadingFacts";

        [Inject]
        private NavigationManager nav { get; set; }
        [Inject]
        private Localisation loc { get; set; }
        [Inject]
        private RhubarbAPIClient client { get; set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            UpdateText();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            // The five-second wait runs after every render, not just the first, so each UpdateText
            // here restarts the cycle.
            await Task.Delay(5000);
            UpdateText();
        }

        /// <summary>
        /// Picks a new fact from RhubarbLoadingFacts using the injected localisation and recurses
        /// whenever the pick equals the previous text. Two consecutive displays therefore never
        /// show the same fact. StateHasChanged only runs once a different fact is found.
        /// </summary>
        public void UpdateText() {
            var Old = randomText;
            randomText = RhubarbLoadingFacts.GetRandomFact(loc);
            if (randomText == Old) {
                UpdateText();
                return;
            }
            Console.WriteLine(randomText);
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "LoadingCube-container");
            builder.AddMarkupContent(2,
                "<div class='cube'>" +
                "<div class='front'></div>" +
                "<div class='back'></div>" +
                "<div class='right'></div>" +
                "<div class='left'></div>" +
                "<div class='top'></div>" +
                "<div class='bottom'></div>" +
                "</div>");
            builder.AddMarkupContent(3, "<h6>Did You Know</h6>");
            builder.OpenElement(4, "p");
            // The cast to MarkupString makes the fact text render as raw HTML rather than as
            // encoded text.
            builder.AddContent(5, (MarkupString)randomText);
            builder.AddMarkupContent(6, ".");
            builder.CloseElement();
            builder.CloseElement();
            // Footer nav fixed to the bottom of the page, outside the cube container, with status,
            // website and Discord links.
            builder.AddMarkupContent(7,
                "<ul class=\"nav justify-content-center fixed-bottom\" style=\"margin-bottom:50px\">" +
                "<li class=\"nav-item\"><a class=\"nav-link\" href=\"https://status.vrplatform.example/\"><i class=\"bi bi-activity\"></i><text>&nbsp;</text>Server Status</a></li>" +
                "<li class=\"nav-item\"><a class=\"nav-link\" href=\"https://vrplatform.example/\"><i class=\"bi bi-globe\"></i><text>&nbsp;</text>Website</a></li>" +
                "<li class=\"nav-item\"><a class=\"nav-link\" href=\"https://discord.com/invite/INVITE_CODE/\"><i class=\"bi bi-discord\"></i><text>&nbsp;</text>Discord</a></li>" +
                "</ul>");
        }
    }
}
