/*
 * Wraps caller-supplied child content in a "tooltip-wrapper" div. A span holding the Text
 * parameter comes first and the child content after it, so the wrapper's CSS decides how the text
 * is shown.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Rhubarb_Shared.Elements
{
    public class ToolTip : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }
        [Parameter]
        public string Text { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "tooltip-wrapper");
            builder.OpenElement(2, "span");
            builder.AddContent(3, Text);
            builder.CloseElement();
            builder.AddContent(4, ChildContent);
            builder.CloseElement();
        }
    }
}
