/*
 * Renders a static "CreateDM" heading and nothing else; it takes no parameters and keeps no state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Rhubarb_Shared.Elements
{
    public class CreateDM : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>CreateDM</h3>");
        }
    }
}
