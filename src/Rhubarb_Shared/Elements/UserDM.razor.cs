/*
 * Renders a "Message" heading followed by the TargetDM parameter as plain text. It has no other
 * behaviour or state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Rhubarb_Shared.Elements
{
    public class UserDM : ComponentBase
    {
        [Parameter]
        public string TargetDM { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>Message</h3>\r\n");
            builder.AddContent(1, TargetDM);
        }
    }
}
