/*
 * Builds the root HTML document: a head with the stylesheets and a HeadOutlet, then a body holding
 * the Routes component and the Blazor script. Routes runs in interactive server mode without
 * prerendering, so page content arrives only once the live connection is up. The stylesheet links
 * under lib resolve to the node_modules folder that Program serves at /lib.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Rhubarb_Web
{
    public class App : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<!DOCTYPE html>");
            builder.OpenElement(1, "html");
            builder.AddAttribute(2, "lang", "en");
            builder.OpenElement(3, "head");
            builder.AddMarkupContent(4,
                "<meta charset=\"utf-8\"><meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\"><base href=\"/\">" +
                "<link rel=\"stylesheet\" href=\"lib/bootstrap/dist/css/bootstrap.min.css\">" +
                "<link rel=\"stylesheet\" href=\"lib/bootstrap-icons/font/bootstrap-icons.min.css\">");
            builder.OpenComponent<HeadOutlet>(5);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(6, "body");
            builder.OpenComponent<Routes>(7);
            // This must sit between OpenComponent and CloseComponent so that the render mode
            // applies to Routes.
            builder.AddComponentRenderMode(new InteractiveServerRenderMode(prerender: false));
            builder.CloseComponent();
            builder.AddMarkupContent(8, "<script src=\"_framework/blazor.web.js\"></script>");
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
