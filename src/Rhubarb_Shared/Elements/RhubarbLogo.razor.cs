/*
 * Renders the Rhubarb SVG logo as a 136-pixel square image. It reuses the loading-cube container
 * class but resets position, top, left and transform inline so the image sits centred in normal
 * flow.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Rhubarb_Shared.Elements
{
    public class RhubarbLogo : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0,
                "<img class='LoadingCube-container' style=\"width:136px; height:136px; position: initial; top: initial; left: initial; transform: initial; margin: auto;\" src=\"/_content/Rhubarb_Shared/Rhubarb.svg\">");
        }
    }
}
