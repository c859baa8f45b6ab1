/*
 * Renders a fixed level-three heading as the component's whole markup, with no parameters or
 * state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Rhubarb_Shared.Elements
{
    public class UserStorage : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>UserStorage</h3>");
        }
    }
}
