/*
 * Renders a static loading cube of six face divs inside a container. The inline style resets the
 * container class's position, top, left and transform so the cube sits in normal flow, centred
 * horizontally with fixed top and bottom margins.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Rhubarb_Shared.Elements
{
    public class Loading : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0,
                "<div class='LoadingCube-container' style=\"position: initial; top: initial; left: initial; transform: initial; margin: auto; margin-top: 10px; margin-bottom: 50px;\">" +
                "<div class='cube'>" +
                "<div class='front'></div>" +
                "<div class='back'></div>" +
                "<div class='right'></div>" +
                "<div class='left'></div>" +
                "<div class='top'></div>" +
                "<div class='bottom'></div>" +
                "</div></div>");
        }
    }
}
